/// <summary>
/// 游戏类型: with ads, with or without payment.
/// </summary>
public enum GameType
{
    hasADhasPay,
    hasADnoPay,
}
