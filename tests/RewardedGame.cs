/// <summary>
/// Test code alone: starts the example game with the SDK stand-in switched to deliver rewarded ads,
/// so that the reward branches can be played.
/// </summary>
public static class RewardedGame
{
    public static void Main()
    {
        TJAds.DeliverRewards = true;
        Program.Main();
    }
}
