/*
 * Shows a level's text hints and lets the player reveal them one at a time. OnOpen fills the label
 * slots from RoomManager's tip list for the current level. ShowTips then displays as many as the
 * "LevelTip" plus level ID key allows, defaulting to 1. Each unlock, by rewarded ad or 100 coins,
 * stores the shown count plus one and reruns ShowTips. The unlock buttons disappear once every tip
 * is visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using TJ.DevKit;
using EventType = TJ.DevKit.EventType;

public class LevelTipPanel : PanelLogic
{
    public Transform Tran_Board;
    public CanvasGroup CG;

    public GameObject ADBtn;
    public Text[] tips;
    public CoinUnit coinUnit;
    public GameObject btnsRoot;
    /// <summary>
    /// Number of tips now shown. Both unlocks write this plus one, so ShowTips must have set it
    /// before either runs.
    /// </summary>
    private int maxTipCount;
    private List<string> tipstrings;
    public LevelTipPanel() : base("LevelTipPanel")
    {

    }

    protected override void OnInit()
    {
    }

    protected override void OnOpen(object[] showParams)
    {
        SoundControl.Instance.PlaySound("ClickJump");
        Tran_Board.localScale = Vector3.zero;
        CG.DOKill();
        CG.alpha = 0;
        coinUnit.SyncCoin();

        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        Tran_Board.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        ADBtn.SetActive(Launch.ins.CheckCanShowVedio());

         tipstrings = RoomManager.ins.levelTips[RoomManager.ins.currentLevelID].tips;

        for(int i=0;i<tips.Length;i++)
        {
            tips[i].gameObject.SetActive(false);
        }

        // Text is set for every tip whether shown or not; ShowTips alone decides which slots are
        // visible.
        for(int i=0;i<tipstrings.Count;i++)
        {
            tips[i].text = "提示" + (i + 1) + ":"+ tipstrings[i];
        }

        ShowTips();
    }

    public void ShowTips()
    {
        // Example: with three tips and a stored 2, tips 0 and 1 show and the buttons stay. A
        // stored 5 is clamped to 3, which shows all three and hides the buttons.
        maxTipCount = Mathf.Min(PlayerPrefs.GetInt("LevelTip"+RoomManager.ins.currentLevelID,1), tipstrings.Count);
        for (int i = 0; i < tips.Length; i++)
        {
            tips[i].gameObject.SetActive(maxTipCount > i);
        }
        btnsRoot.gameObject.SetActive(maxTipCount < tipstrings.Count);
    }
    protected override void OnClose(bool pushSelf)
    {
        base.OnClose(pushSelf);
    }

    public void ClosePanel()
    {
        SoundControl.Instance.PlaySound("ClickNoJump");
        CG.DOKill();
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        Tran_Board.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            HideSelf();
        });

    }

    public void UnLockByAD()
    {
        TJAds.Param param = new TJAds.Param();
        bool getReward = false;
       param.cbi.Add(EventType.发放奖励, () =>
        {
            getReward = true;
            // Stores one more than the count shown when the ad started, then ShowTips reveals the
            // next tip.
            PlayerPrefs.SetInt("LevelTip" + RoomManager.ins.currentLevelID, maxTipCount+1);
            //奖励相关代码
            ShowTips();
        });


        param.extraAd = false;
        param.cbi.Add(EventType.关闭, () =>
        {
            if (!getReward)
            {
                SystemTipPanel.ShowTip("观看完整视频才能解锁关卡");
            }
        });


        param.cbi.Add(EventType.没有广告, () =>
        {
            SystemTipPanel.ShowTip("暂无广告，稍后尝试");
            Debug.Log("没有广告");
        });

        TJAds.ShowReward(param);
    }
    public void UnLockByCoin()
    {
        // The check runs before any change, so a short balance leaves coins and the hint count
        // untouched.
        if (PlayerData.coin<100)
        {
            SystemTipPanel.ShowTip("金币不足，重玩已经通关的关卡也可以获得金币");
            return;
        }
        SoundControl.Instance.PlaySound("ClickNoJump");
        PlayerData.coin-= 100;

        PlayerPrefs.SetInt("LevelTip" + RoomManager.ins.currentLevelID, maxTipCount+1);
        ShowTips();
        coinUnit.SyncCoin();
        // FailPanel's coin display is refreshed as well, since it also shows the coin count that
        // just dropped.
        UIManager.GetPanelScript<FailPanel>().coinUnit.SyncCoin();
    }
}
