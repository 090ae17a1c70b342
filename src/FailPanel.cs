/*
 * Drives the failure screen shown when a level is lost. On open it animates the title, the board
 * and a sliding overlay, shows a random tip and the level timing, and reports a level failure for
 * levels never won. It also shows an interstitial on every second open. Its buttons reload the
 * current room, return to level selection, or grant access to the level hint panel. Hint access is
 * stored per level under "LevelTip" plus the level ID, where 0 means locked. It is paid for here
 * by a rewarded ad or 100 coins, and LevelTipPanel reads the same key.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using TJ.DevKit;
using EventType = TJ.DevKit.EventType;

public class FailPanel : PanelLogic
{
    public CoinUnit coinUnit;
    public Transform Title;
    public Text hightestTime;
    public Text currentTime;
    public Text tipText;
    public Transform black;
    public Transform blackStart;
    public Transform blackTarget;
    public GameObject adBtm;
    /// <summary>
    /// Static, so the count persists across opens and instances. OnOpen increments it before
    /// testing, so the 2nd, 4th, 6th and later even-numbered opens show an ad.
    /// </summary>
    public static int adCount;

    public Transform Tran_Board;
    public CanvasGroup CG;

    private int CanGetCoin;
    public FailPanel() : base("FailPanel")
    {

    }

    protected override void OnInit()
    {
    }

    protected override void OnOpen(object[] showParams)
    {
        SoundControl.Instance.PlaySound("ClickJump");
        coinUnit.SyncCoin();
        black.transform.position = blackStart.transform.position;
        // This tween has no SetUpdate(true), so unlike the board tweens this 1-second slide
        // follows Time.timeScale.
        black.transform.DOMove(blackTarget.transform.position, 1);

        Tran_Board.localScale = Vector3.zero;
        CG.DOKill();
        CG.alpha = 0;

        Title.localScale = Vector3.zero;
        Title.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        Tran_Board.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        TimerManager.Destroy("LevelTime");
        tipText.text = Tips.ins.tipStrings[UnityEngine.Random.Range(0, Tips.ins.tipStrings.Length)];
        SetTime();

        // Only levels with no recorded success report a failure, so a level already won once is
        // not reported again.
        int successCount = PlayerPrefs.GetInt("SuccessCount" + RoomManager.ins.currentLevelID, 0);
        if (successCount == 0)
            TJGsa.LevelFail(new TJGsa.Param() { id = "level" + RoomManager.ins.currentLevelID });

        adBtm.gameObject.SetActive(Launch.ins.CheckCanShowVedio());
        adCount++;
        if (adCount%2==0)
        {
            TJAds.ShowNormal();
        }
    }
    public void SetTime()
    {
        int levelTime = RoomManager.ins.levelTime;
        hightestTime.text = PlayerPrefs.GetInt("HavePlay" + RoomManager.ins.currentLevelID).ToString();
        currentTime.text = UtilTools.TimeFormatWithoutHour(levelTime);
    }
    protected override void OnClose(bool pushSelf)
    {
        base.OnClose(pushSelf);
    }
    public void OpenSign()
    {
    }
    public void ClosePanel()
    {
        CG.DOKill();
        // Only the canvas group fades here, with no scale-out. DOKill first stops a running open
        // fade so the two tweens don't fight, and the panel hides when the 0.2 s fade completes.
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            HideSelf();
        });
    }

    public void Restart()
    {
        // Reloads the current room and hides this panel only when the room change calls back.
        RoomManager.ins.ChangeRoom(RoomManager.ins.CurrentRoom, () =>
        {
            HideSelf();
        });
    }

    public void Back()
    {
        // Passing null leaves the level. The title panel opens with "openSelectLevel" only after
        // the change completes and this panel is hidden.
        RoomManager.ins.ChangeRoom(null, () =>
        {
            HideSelf();
            UIManager.CreatePanel<TitlePanel>(true, "openSelectLevel");
        });
    }

    public void ADBtn()
    {
        // An absent key or 0 means the hint is still locked; any other value opens LevelTipPanel
        // at once without a charge.
        if (PlayerPrefs.GetInt("LevelTip"+RoomManager.ins.currentLevelID,0)==0)
        {
            TJAds.Param param = new TJAds.Param();
            // Captured by both callbacks, so the close callback can tell a finished reward from an
            // early close.
            bool getReward = false;
            param.cbi.Add(EventType.发放奖励, () =>
            {
                getReward = true;
                // Writing 1 means LevelTipPanel will show exactly one tip until more are unlocked
                // there.
                PlayerPrefs.SetInt("LevelTip" + RoomManager.ins.currentLevelID, 1);
                UIManager.CreatePanel<LevelTipPanel>(true);
            });
            param.extraAd = false;
            param.cbi.Add(EventType.关闭, () =>
            {
                if (!getReward)
                {
                    SystemTipPanel.ShowTip("观看完整视频才能获得提示");
                }
            });

            param.cbi.Add(EventType.没有广告, () =>
            {
                SystemTipPanel.ShowTip("暂无广告，稍后尝试");
                Debug.Log("没有广告");
            });
            TJAds.ShowReward(param);
        }
        else
        {
            UIManager.CreatePanel<LevelTipPanel>(true);
        }
    }

    public void CoinTipBtn()
    {
        if (PlayerPrefs.GetInt("LevelTip" + RoomManager.ins.currentLevelID, 0) == 0)
        {
            if (PlayerData.coin<100)
            {
                SystemTipPanel.ShowTip("金币不足，重玩已经通关的关卡也可以获得金币");
                return;
            }
            // Example: with 250 coins the player keeps 150, and the level's hint key becomes 1,
            // which LevelTipPanel reads as one revealed tip.
            PlayerData.coin -= 100;
            PlayerPrefs.SetInt("LevelTip" + RoomManager.ins.currentLevelID, 1);
            UIManager.CreatePanel<LevelTipPanel>(true);
            coinUnit.SyncCoin();
        }
        else
        {
            UIManager.CreatePanel<LevelTipPanel>(true);
        }
    }
}
