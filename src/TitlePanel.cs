/*
 * Main title screen. On open it starts looping title and start-button tweens, syncs the coin
 * display and shows a banner ad. Its buttons open the other panels through UIManager.
 */
using DG.Tweening;
using TJ.DevKit;
using UnityEngine;

public class TitlePanel : PanelLogic
{
    public RectTransform StartBtn;
    public RectTransform Title;
    public CoinUnit coinUnit;
    public GameObject titleRoot;
    public TitlePanel() : base("TitlePanel")
    {
    }

    protected override void OnInit()
    {
    }

    protected override void OnOpen(object[] showParams)
    {
        titleRoot.SetActive(true);
        Title.DOLocalMoveY(400, 1).SetLoops(-1, LoopType.Yoyo);
        StartBtn.DOScale(0.9f, 1).SetLoops(-1, LoopType.Yoyo);
        coinUnit.SyncCoin();
        // Any open parameter, such as the one SuccessPanel.Back passes, skips straight to level
        // selection.
        if (showParams.Length > 0)
        {
            OpenSelectLevel();
        }
        TJAds.ShowBanner();
    }
    protected override void OnClose(bool pushSelf)
    {
        base.OnClose(pushSelf);
    }

    public void OpenSign()
    {
        UIManager.CreatePanel<SignInPanel>();
    }

    public void OpenReedom()
    {
        UIManager.CreatePanel<ReedomPanel>();
    }

    public void OpenSetting()
    {
        UIManager.CreatePanel<SettingPanel>();
    }

    public void OpenHelp()
    {
        UIManager.CreatePanel<HelpPanel>();
    }

    public void OpenSelectLevel()
    {
        // The title content is hidden while the level selection panel is shown.
        titleRoot.SetActive(false);
        UIManager.CreatePanel<SelectLevelPanel>();
    }
}
