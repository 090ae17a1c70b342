/*
 * Plays the example game in a child process through GameRun and checks what it printed and the
 * saved-data file it left. Room enters one level with all ten levels unlocked and no coins, plays
 * the given commands and ends with show UI, the listing that AssertWon and AssertFailed read.
 * Several tests start a second run on the first run's saved-data path to check what the game kept
 * between starts. Each room test plays both a winning and a losing line of play.
 */
using System.Linq;
using Xunit;

/// <summary>One test for each thing the player does, each played as the README starts the game.</summary>
public class PlayTests
{
    /// <summary>
    /// The number is the level button's index. Room(0) plays Room1_1 and Room(5) plays Room1_5, as
    /// the Rooms listings below show. Index 4 is the button that only gives the opens-later tip.
    /// </summary>
    static GameRun Room(int level, params string[] commands)
    {
        return GameRun.Play(GameRun.Enter(level).Concat(commands).Append("show UI"), GameRun.Unlocked(0));
    }

    /// <summary>
    /// Reads only the final show UI listing: the success panel must be active and the fail panel
    /// must not be. A run that ended with both panels up, or with neither, fails here.
    /// </summary>
    static void AssertWon(GameRun run)
    {
        Assert.Contains("SuccessPanel", run.Shown("show UI"));
        Assert.DoesNotContain("FailPanel", run.Shown("show UI"));
    }

    /// <summary>
    /// The mirror check for a lost room; a room that has neither won nor lost by its last wait
    /// fails this too.
    /// </summary>
    static void AssertFailed(GameRun run)
    {
        Assert.Contains("FailPanel", run.Shown("show UI"));
        Assert.DoesNotContain("SuccessPanel", run.Shown("show UI"));
    }

    [Fact]
    public void Start_ShowsTheTitleWithCoinsMusicAndTheBannerRequest()
    {
        var run = GameRun.Play("show UI");
        // Names come in the order the show command printed them, so this pins both the title
        // screen's active objects and their order. With no saved data written, the coin label
        // reads 0, and the music line is the very first thing printed, ahead of any command echo.
        Assert.Equal(new[] { "UI", "UICamera", "TitlePanel", "coinUnit", "StartBtn", "Title", "titleRoot" }, run.Shown("show UI"));
        Assert.Contains("coinUnit: 0\n", run.Output);
        Assert.StartsWith("sound: BGM\n", run.Output);
        Assert.Contains("ad: no banner ad shown", run.Output);
    }

    [Fact]
    public void BackKey_EndsTheGame()
    {
        // No echo of show means the game stopped reading commands once Escape was handled. Play
        // still requires the process to end within its wait and print no error.
        var run = GameRun.Play("key Escape", "show");
        Assert.Contains("> key Escape", run.Output);
        Assert.DoesNotContain("> show", run.Output);
    }

    [Fact]
    public void SignIn_FirstDayGivesTwentyCoinsOnceADay()
    {
        // Without reward delivery, the ad sign-in only raises the no-ad tip. The plain claim then
        // adds day one's 20 coins, and closing the panel drops it from the UICamera listing.
        var first = GameRun.Play("click TitlePanel OpenSign", "wait 0.5", "click SignInPanel ADSignIn", "wait 0.3", "show tipText",
            "click Open SignIn", "wait 1", "show UI", "click SignInPanel CloseSign", "wait 0.5", "show UICamera");
        Assert.Contains("tipText: 暂无广告，稍后尝试", first.After("show tipText"));
        Assert.Contains("analytics: Event n_signin claim=1", first.After("click Open SignIn"));
        // Two coin labels in the final listing must both read 20.
        Assert.Equal(2, first.After("show UI").Split('\n').Count(l => l.Trim() == "coinUnit: 20"));
        Assert.Contains("HasGet", first.Shown("show UI"));
        Assert.DoesNotContain("SignInPanel", first.Shown("show UICamera"));

        // A second start on the same saved data, on the same day, finds the claim button gone and
        // the day marked as got.
        var again = GameRun.Play(new[] { "click TitlePanel OpenSign", "wait 0.5", "show SignInPanel" }, prefsPath: first.PrefsPath);
        Assert.DoesNotContain("Open", again.Shown("show SignInPanel"));
        Assert.Contains("HasGet", again.Shown("show SignInPanel"));
    }

    [Fact]
    public void Redeem_EachKindOfCodeOnce()
    {
        // Starting from no coins, AXHZ1 and BXHZ9 are accepted. AXHZ2 is refused with the
        // one-per-kind tip, and XHZ1 with the wrong-code tip.
        var run = GameRun.Play("click TitlePanel OpenReedom", "wait 0.5", "type reedomInputField AXHZ1", "click ReedomPanel Commit",
            "type reedomInputField BXHZ9", "click ReedomPanel Commit", "wait 1", "show UI",
            "type reedomInputField AXHZ2", "click ReedomPanel Commit", "wait 0.5", "show tipText", "click SystemTipPanel ClosePanel", "wait 0.5",
            "type reedomInputField XHZ1", "click ReedomPanel Commit", "wait 0.5", "show SystemTipPanel");
        // Worked number: 0 plus the two accepted codes gives 400, shown on two coin labels. The
        // saved total is still 400 after the two refusals, so they added nothing.
        Assert.Equal(2, run.After("show UI").Split('\n').Count(l => l.Trim() == "coinUnit: 400"));
        Assert.Contains("tipText: 同种类型的兑换码只能使用一次哦～", run.After("show tipText"));
        Assert.Contains("tipText: 兑换码错误!!!", run.After("show SystemTipPanel"));
        Assert.Equal(400, run.Pref("XHZCoin"));
    }

    [Fact]
    public void Settings_SwitchMusicSoundAndVibrationAndKeepThem()
    {
        // The first run turns music off, turns sound off, and clicks vibration twice.
        var run = GameRun.Play("click TitlePanel OpenSetting", "wait 0.5", "click SettingPanel ChangeMusic", "show SettingPanel",
            "click SettingPanel ChangeSound", "click SettingPanel ChangeVibrate", "click SettingPanel ChangeVibrate");
        // Turning music off prints no BGM line. Turning sound off prints no sound line at all, not
        // even a click.
        Assert.DoesNotContain("sound: BGM", run.After("click SettingPanel ChangeMusic"));
        Assert.Contains("MusicOff", run.Shown("show SettingPanel"));
        Assert.DoesNotContain("MusicOn", run.Shown("show SettingPanel"));
        Assert.DoesNotContain("sound:", run.After("click SettingPanel ChangeSound"));
        // After reads only the second ChangeVibrate click, whose whole output must be one 20 ms
        // vibration; the first click's output is not checked.
        Assert.Equal("vibrate: 20 ms\n", run.After("click SettingPanel ChangeVibrate"));

        // The second start reuses the saved data. Sound is still off, so no jump sound is printed
        // anywhere, and the music switch now turns music back on.
        var next = GameRun.Play(new[] { "click TitlePanel OpenSetting", "wait 0.5", "show SettingPanel", "click SettingPanel ChangeMusic" }, prefsPath: run.PrefsPath);
        Assert.Contains("SoundOff", next.Shown("show SettingPanel"));
        Assert.DoesNotContain("sound: ClickJump", next.Output);
        // 33 is the length of the echo "> click SettingPanel ChangeMusic\n". The substring is
        // therefore everything printed after the last command, and it must be exactly the BGM
        // line.
        Assert.Equal("sound: BGM\n", next.Output.Substring(next.Output.IndexOf("> click SettingPanel ChangeMusic\n") + 33));
    }

    [Fact]
    public void Help_OpensAndCloses()
    {
        // Help opens over the title, as the UICamera listing shows, and is gone from the full
        // listing once closed.
        var run = GameRun.Play("click TitlePanel OpenHelp", "wait 0.5", "show UICamera", "click HelpPanel ClosePanel", "wait 0.5", "show UI");
        Assert.Contains("HelpPanel", run.Shown("show UICamera"));
        Assert.DoesNotContain("HelpPanel", run.Shown("show UI"));
    }

    [Fact]
    public void LevelSelect_PagesCountsLocksAndBack()
    {
        // The first SelectLevelPanel listing is read with first: true, because the panel is listed
        // again at the end.
        var run = GameRun.Play("click TitlePanel OpenSelectLevel", "wait 0.5", "show SelectLevelPanel", "show Level4", "show Level5",
            "click SelectLevelPanel NextPage", "wait 0.5", "show pageText", "click SelectLevelPanel BeforePage", "wait 0.5", "show leftBtn",
            "click SelectLevelPanel NextPage", "wait 0.5", "click SelectLevelPanel ClosePanel", "wait 0.5", "show UI",
            "click TitlePanel OpenSelectLevel", "wait 0.5", "show SelectLevelPanel");
        var first = run.After("show SelectLevelPanel", first: true);
        Assert.Contains("pageText: 第 1 页", first);
        Assert.Equal(10, first.Split('\n').Count(l => l.Trim() == "playTimes: 已游玩0次"));
        // Page 1 shows ten zero-play labels. With no saved data, Level4 has no lock image and
        // Level5 has one.
        Assert.DoesNotContain("unLockImage", run.Shown("show Level4"));
        Assert.Contains("unLockImage", run.Shown("show Level5"));
        Assert.Equal("pageText: 第 2 页\n", run.After("show pageText"));
        // Back on page 1 the left page button is hidden, so its show prints the no-active-object
        // line.
        Assert.Contains("no active object: leftBtn", run.After("show leftBtn"));
        Assert.DoesNotContain("SelectLevelPanel", run.Shown("show UI"));
        Assert.Contains("titleRoot", run.Shown("show UI"));
        // After closing on page 2 and reopening, the panel still shows page 2.
        Assert.Contains("pageText: 第 2 页", run.After("show SelectLevelPanel"));
    }

    [Fact]
    public void EnterLevel_ShowsTheRoomAndCountsThePlay()
    {
        // Level4 gives the opens-later tip instead of a room. Level0 hides every panel, leaving
        // only UI and UICamera. Its room is the second name under Rooms, because the first name is
        // always the shown object itself.
        var run = GameRun.Play("click TitlePanel OpenSelectLevel", "wait 0.5", "click Level4", "wait 0.5", "show tipText",
            "click SystemTipPanel ClosePanel", "wait 0.5", "click Level0", "wait 1", "show UI", "show Rooms");
        Assert.Contains("tipText: 本关稍后开放", run.After("show tipText"));
        Assert.Equal(new[] { "UI", "UICamera" }, run.Shown("show UI"));
        Assert.Equal("Room1_1", run.Shown("show Rooms")[1]);
        Assert.Contains("analytics: LevelStart level0", run.Output);
        Assert.Equal(1, run.Pref("HavePlay0"));
    }

    [Fact]
    public void Unlock_NeedsTwoHundredCoinsOrAnAd()
    {
        // With no coins, the coin unlock gives the not-enough tip. Without reward delivery, the ad
        // unlock gives the no-ad tip and closes the unlock panel.
        var poor = GameRun.Play("click TitlePanel OpenSelectLevel", "wait 0.5", "click Level5", "wait 0.5", "click UnlockLevelPanel UnLockByCoin",
            "wait 0.5", "show tipText", "click SystemTipPanel ClosePanel", "wait 0.5", "click Level5", "wait 0.5", "click UnlockLevelPanel UnLockByAD",
            "wait 0.5", "show UICamera");
        Assert.Contains("tipText: 金币不足，重玩已经通关的关卡也可以获得金币", poor.After("show tipText"));
        Assert.Contains("tipText: 暂无广告，稍后尝试", poor.After("show UICamera"));
        Assert.DoesNotContain("UnlockLevelPanel", poor.Shown("show UICamera"));

        // Only XHZCoin is saved here, so Level5 starts locked. Two coin-unlock clicks charge only
        // once: 400 − 200 = 200 is saved. Level5 then loses its lock image, stores
        // LevelUnlockState5 as 1 and opens Room1_5.
        var rich = GameRun.Play(new[] { "click TitlePanel OpenSelectLevel", "wait 0.5", "click Level5", "wait 0.5", "click UnlockLevelPanel UnLockByCoin",
            "click UnlockLevelPanel UnLockByCoin", "click UnlockLevelPanel ClosePanel", "wait 1.5", "show Level5", "click Level5", "wait 1", "show Rooms" }, new { XHZCoin = 400 });
        Assert.DoesNotContain("unLockImage", rich.Shown("show Level5"));
        Assert.Equal("Room1_5", rich.Shown("show Rooms")[1]);
        Assert.Equal(200, rich.Pref("XHZCoin"));
        Assert.Equal(1, rich.Pref("LevelUnlockState5"));
    }

    [Fact]
    public void Items_JoinTheBarAfterTheTipAndAreUsedOnTheirTarget()
    {
        // Getting the umbrella raises TipPanel. While the tip is up, the bar's root has no active
        // child, so each show prints only its own name. The clone appears in DragItemRoot only
        // after the tip closes.
        var run = Room(0, "click UmberllaInScene GetUmbertlla", "show TipPanel", "show root", "click TipPanel ClosePanel", "show DragItemRoot",
            "drag Umberlla -", "wait 1.1", "show Text", "drag Umberlla Kid", "show DragItemRoot");
        Assert.Equal("TipPanel\n", run.After("show TipPanel"));
        Assert.Equal("root\n", run.After("show root"));
        Assert.Contains("Umberlla(Clone)", run.Shown("show DragItemRoot", first: true));
        // Dropped with target -, the umbrella plays the wrong sound, and after 1.1 s Text shows a
        // joke. Assert.Contains with a predicate passes if any joke matches the whole printed
        // line. The fresh TextManager is made only to read its joke list.
        Assert.Contains("sound: wrong", run.After("drag Umberlla -"));
        Assert.Contains(new TextManager().jokeString, joke => run.After("show Text") == "Text: " + joke + "\n");
        Assert.Contains("sound: 1_OpenUmberlla", run.After("drag Umberlla Kid"));
        // Used on the kid, the umbrella plays its open sound and leaves the bar, so the listing
        // holds only DragItemRoot and its empty root.
        Assert.Equal("DragItemRoot\n  root\n", run.After("show DragItemRoot"));
    }

    [Fact]
    public void LevelWon_CoinsShrinkWithEachWinAndBackReturnsToTheLevelSelect()
    {
        // The same four commands win Room1_10 twice, with a Restart between. The first win shows
        // +30 and the second +20, so the saved coins are 30 + 20 = 50.
        string[] win = { "click btnYJS GetYJS", "click TipPanel ClosePanel", "drag dragItembtnYJS Seat", "wait 2" };
        var run = GameRun.Play(GameRun.Enter(9).Concat(win).Append("show coinText").Append("click SuccessPanel Restart").Append("wait 1")
            .Concat(win).Append("show SuccessPanel").Append("click SuccessPanel Back").Append("wait 1.5").Append("show UICamera"), GameRun.Unlocked(0));
        Assert.Equal("coinText: +30\n", run.After("show coinText"));
        Assert.Contains("coinText: +20", run.After("show SuccessPanel"));
        // The "00:0" prefix only checks that the best time is under ten seconds.
        Assert.Contains("hightestTime: 00:0", run.After("show SuccessPanel"));
        // Back from the success panel lands on the level select, not the title.
        Assert.Contains("SelectLevelPanel", run.Shown("show UICamera"));
        Assert.DoesNotContain("titleRoot", run.Shown("show UICamera"));
        Assert.Equal(50, run.Pref("XHZCoin"));
        Assert.Contains("analytics: LevelFinish level9", run.Output);
    }

    [Fact]
    public void LevelFailed_ShowsTheTimeAndOffersRestartBackAndHints()
    {
        // Ringing the bell in Room1_2 loses after 2.5 s, in under ten seconds. With no coins, both
        // hint buttons end in tips: first not enough coins, then no ad. Back after a second loss
        // returns to the level select.
        var run = GameRun.Play(GameRun.Enter(1).Concat(new[] { "click bell OnClickBell", "wait 2.5", "show FailPanel",
            "click FailPanel CoinTipBtn", "wait 0.5", "show SystemTipPanel", "click SystemTipPanel ClosePanel", "wait 0.5",
            "click FailPanel ADBtn", "wait 0.5", "show SystemTipPanel", "click SystemTipPanel ClosePanel", "wait 0.5",
            "click FailPanel Restart", "wait 1", "show UICamera", "click door", "click blackEraser OnClickBlackEraser", "wait 2.5",
            "click FailPanel Back", "wait 1.5", "show UI" }), GameRun.Unlocked(0));
        Assert.Contains("currentTime: 00:0", run.After("show FailPanel"));
        Assert.Contains("analytics: LevelFail level1", run.Output);
        Assert.Contains("tipText: 金币不足，重玩已经通关的关卡也可以获得金币", run.After("show SystemTipPanel", first: true));
        Assert.Contains("tipText: 暂无广告，稍后尝试", run.After("show SystemTipPanel"));
        // Only UICamera itself is listed after Restart, so no panel survives it, and the door must
        // then accept a click.
        Assert.Equal(new[] { "UICamera" }, run.Shown("show UICamera"));
        Assert.DoesNotContain("door is not interactable", run.After("click door"));
        Assert.Contains("SelectLevelPanel", run.Shown("show UI"));
    }

    [Fact]
    public void LevelHints_CostOneHundredCoinsEach()
    {
        // With 200 coins, the coin hint button opens LevelTipPanel showing the first hint and 100
        // coins left. UnLockByCoin spends the other 100 for the second hint: 200 − 100 − 100 = 0
        // is saved, with LevelTip1 saved as 2. The ad button then only gives the no-ad tip.
        var run = GameRun.Play(GameRun.Enter(1).Concat(new[] { "click bell OnClickBell", "wait 2.5", "click FailPanel CoinTipBtn", "wait 0.5",
            "show LevelTipPanel", "click LevelTipPanel UnLockByCoin", "show tips[1]", "click LevelTipPanel UnLockByAD", "wait 0.5", "show SystemTipPanel" }),
            GameRun.Unlocked(200));
        Assert.Contains("tips[0]: 提示1:把大兔子拿出来", run.After("show LevelTipPanel"));
        Assert.DoesNotContain("tips[1]", run.After("show LevelTipPanel"));
        Assert.Contains("coinUnit: 100", run.After("show LevelTipPanel"));
        Assert.Equal("tips[1]: 提示2:把大兔子放到它的位置上\n", run.After("show tips[1]"));
        Assert.Contains("tipText: 暂无广告，稍后尝试", run.After("show SystemTipPanel"));
        Assert.Equal(0, run.Pref("XHZCoin"));
        Assert.Equal(2, run.Pref("LevelTip1"));
    }

    [Fact]
    public void Room1_1_TheUmbrellaKeepsTheChildDry()
    {
        // With the umbrella over the kid, the room is won within nine seconds, after the rain and
        // rainbow sounds. Doing nothing for the same nine seconds loses it.
        var won = Room(0, "click UmberllaInScene GetUmbertlla", "click TipPanel ClosePanel", "drag Umberlla Kid", "wait 9");
        AssertWon(won);
        Assert.Contains("sound: 1_Rain\n", won.Output);
        Assert.Contains("sound: 1_Rainbow\n", won.Output);
        AssertFailed(Room(0, "wait 9"));
    }

    [Fact]
    public void Room1_2_TheRabbitWinsTheBellAndEraserLose()
    {
        // The box toggles between its open and closed objects, and each show prints only the one
        // that is up. Placing the big rabbit wins, while the bell or the black eraser loses within
        // 2.5 s.
        var won = Room(1, "click boxclose OpenBox", "show boxopen", "click boxopen CloseBox", "show boxclose",
            "click BigRabbitOri GetBigRabbit", "click TipPanel ClosePanel", "drag bigRabbit RabbitPlace", "wait 2.5");
        Assert.Equal("boxopen\n", won.After("show boxopen"));
        Assert.Equal("boxclose\n", won.After("show boxclose"));
        AssertWon(won);
        AssertFailed(Room(1, "click bell OnClickBell", "wait 2.5"));
        AssertFailed(Room(1, "click blackEraser OnClickBlackEraser", "wait 2.5"));
    }

    [Fact]
    public void Room1_3_TurnTheHotDumplingAway()
    {
        // The magnifier on the dumpling, followed by the right-arrow click with the argument true,
        // must come before eating to win. Eating straight away loses.
        AssertWon(Room(2, "click magnifier GetMagnifierItem", "click TipPanel ClosePanel", "drag magnifierItem Dumpling",
            "click rightArr SyncRiceDumplingPos true", "wait 1", "click eat Eat", "wait 5"));
        AssertFailed(Room(2, "wait 1", "click eat Eat", "wait 5"));
    }

    [Fact]
    public void Room1_4_OnlyTheEnemysGunWins()
    {
        // Only the gun from GunBtn wins on the enemy; the gun from the boxes loses. Doing nothing
        // for 8.5 s prints a line in Text, and the loss follows two seconds later.
        AssertWon(Room(3, "click GunBtn OpenGetEnemyGun", "click TipPanel ClosePanel", "drag gun2 Enemy", "wait 3"));
        AssertFailed(Room(3, "click box1[0] OpenBox 1", "click box1[1] OpenGet 1", "click TipPanel ClosePanel", "drag qiang Enemy", "wait 4"));
        var waited = Room(3, "wait 8.5", "show Text", "wait 2");
        Assert.Equal("Text: 犹豫，就会败北！\n", waited.After("show Text"));
        AssertFailed(waited);
    }

    [Fact]
    public void Room1_5_TheMopWinsTheBallLoses()
    {
        // The mop on the floor wins after 14 s. Hitting the first left kid, or clicking the ball,
        // loses.
        AssertWon(Room(5, "click MainStick GetMopItem", "click TipPanel ClosePanel", "drag dragItemMop Floor", "wait 14"));
        AssertFailed(Room(5, "click LeftKid[0] HitKid 0", "wait 6"));
        AssertFailed(Room(5, "click ball ClickBall", "wait 8"));
    }

    [Fact]
    public void Room1_7_OnlyTheFullRedPacketPleasesTheGuest()
    {
        // Dragged to the guest while the door is shut, the full packet stays in the bar, with its
        // clone still under root. Once the door is open, the same drag wins. The empty packet
        // instead draws the guest's complaint and loses.
        var won = Room(6, "click btnPakcage_GXFC GetRedPakcage_GXFC", "click TipPanel ClosePanel", "drag dragItemPakcage_GXFC Guest",
            "show root", "click doorClose OpenDoor", "wait 2", "drag dragItemPakcage_GXFC Guest", "wait 4");
        Assert.Contains("dragItemPakcage_GXFC(Clone)", won.Shown("show root"));
        AssertWon(won);
        var empty = Room(6, "click doorClose OpenDoor", "wait 2", "click btnPakcage_DJDL GetRedPakcage_DJDL", "click TipPanel ClosePanel",
            "drag dragItemPakcage_DJDL Guest", "wait 2.2", "show Text", "wait 2");
        Assert.Equal("Text: 居然拿空的来糊弄我！\n", empty.After("show Text"));
        AssertFailed(empty);
    }

    [Fact]
    public void Room1_8_TheGameboyGiftWins()
    {
        // The win needs the box clicks, the cake and fork given to Didi, the gameboy stick given,
        // and then the joystick down, O, O. Cake to the kid, a click on the gift, or the joystick
        // used without the stick each lose.
        AssertWon(Room(7, "click boxClose ChangeBox", "click boxOpenWithItem ChangeBox", "click TipPanel ClosePanel",
            "click boxOpenWithItem ChangeBox", "click TipPanel ClosePanel", "click cake GetCake", "click TipPanel ClosePanel",
            "drag dragItemake Didi", "drag dragItemFork Didi", "click gameboyStick GetGameboyStick", "click TipPanel ClosePanel",
            "drag dragItemGameboyStick Didi", "click Room1_8 JoyStickDown", "click Room1_8 JoyStickO", "click Room1_8 JoyStickO", "wait 1.5"));
        AssertFailed(Room(7, "click cake GetCake", "click TipPanel ClosePanel", "drag dragItemake Kid", "wait 1.5"));
        AssertFailed(Room(7, "click Room1_8 ClickGift", "wait 2.5"));
        AssertFailed(Room(7, "click Room1_8 JoyStickO", "click Room1_8 JoyStickO", "wait 1.5"));
    }

    [Fact]
    public void Room1_9_GrandpaFirstThenHome()
    {
        // Grandpa must be clicked before going home to win. Going home first, or dropping the
        // stone in the yard, loses.
        AssertWon(Room(8, "click grandPa ClickGrandPa", "wait 3", "click Room1_9 GoHome", "wait 11"));
        AssertFailed(Room(8, "click Room1_9 GoHome", "wait 4"));
        AssertFailed(Room(8, "click btnStone GetStone", "click TipPanel ClosePanel", "drag dragItemStone Yard", "wait 4"));
    }

    [Fact]
    public void Room1_10_OnlyYJSTakesTheSeat()
    {
        // YJS on the seat wins. P1 is refused with the wrong sound, stays in the bar, and the room
        // fails within ten seconds. Clicking zhaoPai loses too.
        AssertWon(Room(9, "click btnYJS GetYJS", "click TipPanel ClosePanel", "drag dragItembtnYJS Seat", "wait 3"));
        var refused = Room(9, "click btnP1 GetP1", "click TipPanel ClosePanel", "drag dragItembtnP1 Seat", "show root", "wait 10");
        Assert.Contains("sound: wrong", refused.After("drag dragItembtnP1 Seat"));
        Assert.Contains("dragItembtnP1(Clone)", refused.Shown("show root"));
        AssertFailed(refused);
        AssertFailed(Room(9, "click zhaoPai ClickZhaoPai", "wait 3"));
    }

    [Fact]
    public void CoinDisplay_ShortensThousands()
    {
        // 1500 coins print as 1.50K: thousands with two decimals.
        Assert.Contains("coinUnit: 1.50K\n", GameRun.Play(new[] { "show TitlePanel" }, new { XHZCoin = 1500 }).Output);
    }
}
