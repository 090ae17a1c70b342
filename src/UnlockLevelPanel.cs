/*
 * Offers to unlock a level for 200 coins or a rewarded ad. The RoomSelctor passed as the first
 * open parameter is told of success only after the closing animation ends. Unlocksuccess is reset
 * on every open, and either unlock path sets it before ClosePanel runs.
 */
using DG.Tweening;
using TJ.DevKit;
using UnityEngine;

public class UnlockLevelPanel : PanelLogic
{
    RoomSelctor roomSelctor;
    public Transform Tran_Board;
    public CanvasGroup CG;
    public GameObject ADBtn;
    public UnlockLevelPanel() : base("UnlockLevelPanel")
    {
    }

    protected override void OnInit()
    {
    }
    public bool Unlocksuccess;
    protected override void OnOpen(object[] showParams)
    {
        SoundControl.Instance.PlaySound("ClickJump");
        Unlocksuccess = false;
        Tran_Board.localScale = Vector3.zero;
        CG.DOKill();
        CG.alpha = 0;
        roomSelctor = (RoomSelctor)showParams[0];

        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        Tran_Board.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        ADBtn.SetActive(Launch.ins.CheckCanShowVedio());
    }
    protected override void OnClose(bool pushSelf)
    {
        base.OnClose(pushSelf);
    }

    public void ClosePanel()
    {
        SoundControl.Instance.PlaySound("ClickNoJump");
        CG.DOKill();
        // Both tweens are killed first so a repeated call does not stack a second fade and
        // scale-out.
        Tran_Board.DOKill();
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        Tran_Board.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            HideSelf();
            // UnLockSuccess is called after HideSelf, and only when a coin or ad unlock set the
            // flag.
            if (Unlocksuccess)
            {
                roomSelctor.UnLockSuccess();
            }
            roomSelctor = null;
        });
    }

    public void UnLockByAD()
    {
        var param = new TJAds.Param();
        bool getReward = false;
        param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
        {
            getReward = true;
            Unlocksuccess = true;
            ClosePanel();
        });
        param.extraAd = false;
        param.cbi.Add(TJ.DevKit.EventType.关闭, () =>
        {
            if (!getReward)
            {
                SystemTipPanel.ShowTip("观看完整视频才能解锁关卡");
            }
        });
        param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
        {
            // With no ad available the panel hides and a tip is shown.
            HideSelf();
            SystemTipPanel.ShowTip("暂无广告，稍后尝试");
            Debug.Log("没有广告");
        });
        TJAds.ShowReward(param);
    }

    public void UnLockByCoin()
    {
        // Prevents paying twice while the close animation is still running.
        if (Unlocksuccess) return;
        // With fewer than 200 coins the panel hides, and a tip says that replaying cleared levels
        // also earns coins.
        if (PlayerData.coin < 200)
        {
            HideSelf();
            SystemTipPanel.ShowTip("金币不足，重玩已经通关的关卡也可以获得金币");
            return;
        }
        SoundControl.Instance.PlaySound("ClickNoJump");
        PlayerData.coin -= 200;
        Unlocksuccess = true;
        ClosePanel();
    }
}
