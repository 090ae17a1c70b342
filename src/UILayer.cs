/// <summary>
/// UI层级, also the panels' sorting order; Top + index stays below SystemTip.
/// </summary>
public enum UILayer
{
    None = 0,
    Bottom = 100,
    Normal = 200,
    Top = 300,
    SystemTip = 400,
}
