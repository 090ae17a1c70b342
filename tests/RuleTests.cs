/*
 * Checks the rules that play rests on. RuleTests drives the child-process game with crafted saved
 * data, and uses the reward-delivering build for the ad branches. InProcessRuleTests calls the
 * game's classes directly in the one shared in-process game, so timers, panels and saved data
 * carry from test to test, and most tests put back or destroy what they made. The rules covered
 * are timers, panel layers, best times, rect sizing, rotation, number shortening and Room1_6's
 * item chain, each with its edge cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules that play rests on, each with its related cases.</summary>
public class RuleTests
{
    [Fact]
    public void UtilTools_FormatsMinutesJoinsAndParsesWithAFallback()
    {
        // Minutes are not capped: 3661 s gives 61:01, with no hour part. "1.50K" is not a plain
        // integer, so LongParse returns the fallback 7.
        Assert.Equal("01:15", UtilTools.TimeFormatWithoutHour(75));
        Assert.Equal("61:01", UtilTools.TimeFormatWithoutHour(3661));
        Assert.Equal("已游玩3次", UtilTools.StringBuilder("已游玩", 3, "次"));
        Assert.Equal(1500, UtilTools.LongParse("1500", 0));
        Assert.Equal(7, UtilTools.LongParse("1.50K", 7));
    }

    [Fact]
    public void SignIn_DayStatesFollowTheLastSignIn()
    {
        // lastSignTime is saved as yesterday's tick count written as text, so each run can claim
        // the next day.
        string yesterday = DateTime.Now.AddDays(-1).Ticks.ToString();
        string[] sign = { "click TitlePanel OpenSign", "wait 0.5", "show SignInPanel", "click Open SignIn" };
        var second = GameRun.Play(sign, new { SignDay = 1, lastSignTime = yesterday });
        // Starting at the day-1 entry, the five names are day 1 marked as got, a coin object, and
        // then day 2 ready to get. The claim reports day 2 and adds 30 to 0.
        Assert.Equal(new[] { "1", "HasGet", "CoinFactory", "2", "Get" }, second.Shown("show SignInPanel").SkipWhile(n => n != "1").Take(5));
        Assert.Contains("claim=2", second.After("click Open SignIn"));
        Assert.Equal(30, second.Pref("XHZCoin"));
        // Day 7's claim adds 200. After SignDay 7 a new week starts: no day shows as got, and the
        // claim is day 1 again, worth 20.
        var seventh = GameRun.Play(sign, new { SignDay = 6, lastSignTime = yesterday });
        Assert.Contains("claim=7", seventh.After("click Open SignIn"));
        Assert.Equal(200, seventh.Pref("XHZCoin"));
        var nextWeek = GameRun.Play(sign, new { SignDay = 7, lastSignTime = yesterday });
        Assert.DoesNotContain("HasGet", nextWeek.Shown("show SignInPanel"));
        Assert.Contains("claim=1", nextWeek.After("click Open SignIn"));
        Assert.Equal(20, nextWeek.Pref("XHZCoin"));
    }

    [Fact]
    public void Rewards_DoubleTheSignInAndUnlockALevel()
    {
        var run = GameRun.Play(new[] { "click TitlePanel OpenSign", "wait 0.5", "show SignInPanel", "click SignInPanel ADSignIn", "click SignInPanel CloseSign",
            "wait 0.5", "click TitlePanel OpenSelectLevel", "wait 0.5", "click Level5", "wait 0.5", "show UnlockLevelPanel",
            "click UnlockLevelPanel UnLockByAD", "wait 1.5", "show Level5" }, rewards: true);
        Assert.Contains("BtnAD", run.Shown("show SignInPanel"));
        Assert.Contains("double=1", run.After("click SignInPanel ADSignIn"));
        Assert.Equal(60, run.Pref("XHZCoin"));
        Assert.Contains("ADBtn", run.Shown("show UnlockLevelPanel"));
        Assert.DoesNotContain("unLockImage", run.Shown("show Level5"));
        Assert.Equal(1, run.Pref("LevelUnlockState5"));
    }

    [Fact]
    public void Rewards_QuadrupleTheWinCoinsAndOpenHints()
    {
        // From zero coins, one Room1_10 win taken with the ad button, plus two hints opened by
        // ads, leaves 150 saved. The success panel's ad button is gone afterwards.
        var run = GameRun.Play(GameRun.Enter(9).Concat(new[] { "click btnYJS GetYJS", "click TipPanel ClosePanel", "drag dragItembtnYJS Seat", "wait 3",
            "click SuccessPanel ADBtn", "wait 1", "show SuccessPanel", "click SuccessPanel Back", "wait 1.5", "click Level1", "wait 1",
            "click bell OnClickBell", "wait 2.5", "click FailPanel ADBtn", "wait 0.5", "show LevelTipPanel", "click LevelTipPanel UnLockByAD", "show tips[1]" }),
            GameRun.Unlocked(0), rewards: true);
        Assert.Equal(150, run.Pref("XHZCoin"));
        Assert.DoesNotContain("adBtm", run.Shown("show SuccessPanel"));
        Assert.Contains("tips[0]: 提示1:把大兔子拿出来", run.After("show LevelTipPanel"));
        Assert.Equal("tips[1]: 提示2:把大兔子放到它的位置上\n", run.After("show tips[1]"));
        Assert.Equal(2, run.Pref("LevelTip1"));
    }
}

/// <summary>
/// Shares the single in-process game, so these tests see each other's timers, panels and saved
/// data.
/// </summary>
[Collection("in-process game")]
public class InProcessRuleTests
{
    [Fact]
    public void TimerManager_NamesAreKeysDelaysFireOnceRepeatsUntilDestroyedAndQuitClearsThem()
    {
        InProcessGame.Run();
        // Drops timers left by the game or by earlier tests, so only these callbacks can fire.
        TimerManager.ClearTimer();
        var fired = new List<string>();
        // Trace: the second "once" replaces the first, so "replaced" never fires. tick fires once
        // before stop destroys it. later, added from inside a callback, still fires within the
        // same 0.2 s wait.
        TimerManager.AddDelayTimer("once", 0.1f, (args) => fired.Add("replaced"));
        TimerManager.AddDelayTimer("once", 0.1f, (args) => fired.Add("once"));
        TimerManager.AddDelayTimer("stop", 0.1f, (args) =>
        {
            TimerManager.Destroy("tick");
            TimerManager.AddDelayTimer("later", 0.02f, (later) => fired.Add("later"));
        });
        TimerManager.AddTimerRepeat("tick", 0.05f, (args) => fired.Add("tick"));
        InProcessGame.Run("wait 0.2");
        TimerManager.AddDelayTimer("pending", 0.02f, (args) => fired.Add("pending"));
        // Quit clears pending timers, so "pending" never fires in the next wait.
        EngineHost.Quit();
        InProcessGame.Run("wait 0.1");
        Assert.Equal(new[] { "tick", "once", "later" }, fired);
    }

    [Fact]
    public void UIManager_KeepsLayersAndBooksPanelsInAndOut()
    {
        InProcessGame.Run();
        // A CallPanelFunc on a panel that is not yet open runs when HelpPanel is created, and the
        // second create does not run it again.
        UIManager.ClearAllPanel();
        var opened = new List<PanelLogic>();
        UIManager.CallPanelFunc<HelpPanel>((panel, args) => opened.Add(panel));
        Assert.Empty(opened);
        UIManager.CreatePanel<HelpPanel>();
        UIManager.CreatePanel<HelpPanel>();
        Assert.Equal(new PanelLogic[] { UIManager.GetPanelScript<HelpPanel>() }, opened);

        UIManager.CreatePanel<TitlePanel>();
        UIManager.CreatePanel<UnlockLevelPanel>(true, new object[] { null });
        UIManager.CreatePanel<LevelTipPanel>();
        SystemTipPanel.ShowTip("tip");
        int Order<T>() where T : PanelLogic => UIManager.GetPanelGameObject<T>().GetComponent<Canvas>().sortingOrder;
        // Layers count in hundreds, and a second panel in the same layer gets one more: unlock
        // 300, level tip 301. Hiding the unlock panel moves the level tip down to 300 and unbooks
        // the unlock panel by name.
        Assert.Equal(new[] { 100, 200, 300, 301, 400 }, new[] { Order<TitlePanel>(), Order<HelpPanel>(), Order<UnlockLevelPanel>(), Order<LevelTipPanel>(), Order<SystemTipPanel>() });
        UIManager.HidePanel(UIManager.GetPanelScript<UnlockLevelPanel>());
        Assert.Equal(300, Order<LevelTipPanel>());
        Assert.False(UIManager.HasPanel("UnlockLevelPanel"));
        UIManager.CreatePanel<SettingPanel>();
        // Right after SettingPanel opens, the present layer is Normal, though the higher panels
        // were not hidden.
        Assert.Equal(UILayer.Normal, UIManager.GetPresentLayer());

        var help = UIManager.GetPanelScript<HelpPanel>();
        // Creating with false keeps the same script. DestroyPanel leaves it showing in that frame;
        // after a frame it compares equal to null, the engine's test for a destroyed object.
        UIManager.CreatePanel<HelpPanel>(false);
        Assert.Same(help, UIManager.GetPanelScript<HelpPanel>());
        UIManager.DestroyPanel<HelpPanel>();
        Assert.True(help.IsShow());
        Object.Destroy(UIManager.GetPanelGameObject<TitlePanel>());
        InProcessGame.Run("wait 0.02");
        Assert.True(help == null);
        // Destroyed directly rather than through the manager, the title is no longer found by type
        // but is still found by name.
        Assert.False(UIManager.HasPanel<TitlePanel>());
        Assert.True(UIManager.HasPanel("TitlePanel"));

        // With no prefab at UIPrefab/PanelLogic, the create does nothing. After a prefab is
        // registered it still books no panel. Only after ClearAllPanel and a frame does the same
        // call succeed. ClearAllPanel also removes the system tip and empties topPanels, and the
        // test ends by reopening the title.
        UIManager.CreatePanel("PanelLogic");
        EngineHost.RegisterAsset("UIPrefab/PanelLogic", Resources.Load("UIPrefab/SettingPanel"));
        UIManager.CreatePanel("PanelLogic");
        Assert.False(UIManager.HasPanel("PanelLogic"));
        UIManager.ClearAllPanel();
        InProcessGame.Run("wait 0.02");
        Assert.False(UIManager.HasPanel<SystemTipPanel>());
        Assert.Empty(UIManager.topPanels);
        UIManager.CreatePanel("PanelLogic");
        Assert.True(UIManager.HasPanel("PanelLogic"));
        UIManager.ClearAllPanel();
        UIManager.CreatePanel<TitlePanel>();
    }

    [Fact]
    public void SuccessPanel_KeepsTheBestTime()
    {
        InProcessGame.Run();
        // Level 3 has no saved best, so the first time, 40, becomes the best. 30 then beats it,
        // while 50 only shows as the current time, leaving 30 saved under HightestTime3.
        RoomManager.ins.currentLevelID = 3;
        RoomManager.ins.levelTime = 40;
        UIManager.CreatePanel<SuccessPanel>();
        var panel = UIManager.GetPanelScript<SuccessPanel>();
        Assert.Equal("00:40", panel.hightestTime.text);
        RoomManager.ins.levelTime = 30;
        panel.SetTime();
        RoomManager.ins.levelTime = 50;
        panel.SetTime();
        Assert.Equal(new[] { "00:30", "00:50" }, new[] { panel.hightestTime.text, panel.currentTime.text });
        Assert.Equal(30, PlayerPrefs.GetInt("HightestTime3"));
        UIManager.HidePanel(panel);
    }

    [Fact]
    public void DragItem_SetRectTransformSizeKeepsThePivot()
    {
        // The numbers fit offsetMin = −size × pivot and offsetMax = size × (1 − pivot). With a
        // centre pivot, 140 × 50 gives ±70 and ±25. With pivot (0, 1), 100 × 70 gives (0, −70) and
        // (100, 0), keeping the top-left corner on the pivot.
        var rect = (RectTransform)new GameObject("rect").transform;
        rect.sizeDelta = new Vector2(100, 50);
        DragItem.SetRectTransformSize(rect, new Vector2(140, 50));
        Assert.Equal(new Vector2(-70, -25), rect.offsetMin);
        Assert.Equal(new Vector2(70, 25), rect.offsetMax);
        rect.pivot = new Vector2(0, 1);
        DragItem.SetRectTransformSize(rect, new Vector2(100, 70));
        Assert.Equal(new Vector2(0, -70), rect.offsetMin);
        Assert.Equal(new Vector2(100, 0), rect.offsetMax);
        Object.Destroy(rect.gameObject);
    }

    [Fact]
    public void RotateSelf_SpinsEachFixedStep()
    {
        InProcessGame.Run();
        // At 90 degrees a second, 0.2 s of steps turns z by 90 × 0.2 = 18, checked to three
        // decimals.
        var spinner = new GameObject("spinner").AddComponent<RotateSelf>();
        spinner.speed = 90;
        InProcessGame.Run("wait 0.2");
        Assert.Equal(18, spinner.transform.eulerAngles.z, 3);
        Object.Destroy(spinner.gameObject);
    }

    [Fact]
    public void NumText_ShortensMillionsAndBillionsAndLeavesTheRest()
    {
        var text = new GameObject("coins").AddComponent<NumText>();
        // Select is lazy, so each value is set and read back in turn while Assert.Equal
        // enumerates. Values under a million and non-numeric text pass through unchanged.
        var shown = new[] { "999", "2500000", "3000000000", "abc" }.Select(value => { text.text = value; return text.text; });
        Assert.Equal(new[] { "999", "2.50M", "3.00B", "abc" }, shown);
        Object.Destroy(text.gameObject);
    }

    [Fact]
    public void Room1_6_OpensLaterItsItemsFollowTheCode()
    {
        InProcessGame.Run();
        // Room1_6 is rooms[4]; it is entered through ChangeRoom because the level select keeps it
        // closed.
        var room = (Room1_6)RoomManager.ins.rooms[4];
        RoomManager.ins.ChangeRoom(room);
        // Before the bird is clicked, the banana does not bring the monkey, and the bar stays at
        // its open position.
        InProcessGame.Run("wait 1", "click Room1_6 GetSnake", "click TipPanel ClosePanel", "wait 0.3", "drag dragItemSnake Tree",
            "click Room1_6 ClickBox", "click TipPanel ClosePanel", "drag dragItemBanna Tree");
        Assert.Equal(DragItemRoot.ins.DragItemRootOpen.position, DragItemRoot.ins.transform.position);
        Assert.False(room.MonkeyRoot.activeSelf);
        // After the bird, the banana reveals the monkey, the second banana and the left button.
        // The right button moves the scrollbar to 1, and the snake is still the bar's first item.
        InProcessGame.Run("click birdRoot ClickBird", "wait 1.2", "drag dragItemBanna Tree", "click Room1_6 RightBtnClick", "wait 0.6");
        Assert.True(room.MonkeyRoot.activeSelf && room.banna2.activeSelf && room.leftBtn.activeSelf);
        Assert.Equal(1, room.scrollbar.value);
        Assert.Equal("dragItemSnake(Clone)", DragItemRoot.ins.root.GetChild(0).name);
        // Open resets the room: the bar is emptied and closed, Text is cleared and the bird shows
        // again. Replaying the bird and banana without the snake leaves the bar closed.
        room.Open();
        InProcessGame.Run("wait 0.6");
        Assert.Equal(0, DragItemRoot.ins.root.childCount);
        Assert.Equal(DragItemRoot.ins.DragItemRootClose.position, DragItemRoot.ins.transform.position);
        Assert.Equal("", TextManager.ins.text.text);
        Assert.True(room.birdRoot.gameObject.activeSelf);
        InProcessGame.Run("click Room1_6 ClickBox", "click TipPanel ClosePanel", "click birdRoot ClickBird", "wait 1.2", "drag dragItemBanna Tree", "wait 0.3");
        Assert.Equal(DragItemRoot.ins.DragItemRootClose.position, DragItemRoot.ins.transform.position);
        // Three Teng pieces, two from DefaultTeng and one from Teng, end as a single
        // dragItemTengTwo in the bar.
        InProcessGame.Run("click DefaultTeng[0] GetTeng DefaultTeng[0]", "click TipPanel ClosePanel", "click DefaultTeng[1] GetTeng DefaultTeng[1]",
            "click TipPanel ClosePanel", "click Teng[0] GetTeng Teng[0]", "click TipPanel ClosePanel");
        Assert.Equal("dragItemTengTwo(Clone)", DragItemRoot.ins.root.GetChild(0).name);
        Assert.Equal(1, DragItemRoot.ins.root.childCount);
        // Leaves the room inactive for the later tests in the shared game.
        room.gameObject.SetActive(false);
    }
}
