/*
 * Shows the level-complete result. On open it animates in, stops the level timer and records the
 * best time and a per-level clear count in PlayerPrefs. It also picks a coin reward that shrinks
 * with repeat clears. The coins are granted when the board's scale-in finishes, and a rewarded ad
 * can add four times that amount. Restart and Back change room before hiding the panel.
 */
using TJ.DevKit;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SuccessPanel : PanelLogic
{
    public CoinUnit coinUnit;
    public Transform Title;
    public Text hightestTime;
    public Text currentTime;
    public Text tipText;
    public Text coinText;
    public GameObject adBtm;

    int SuccessCount;
    public Transform Tran_Board;
    public CanvasGroup CG;
    public Transform coinFactory;
    int CanGetCoin = 0;
    public SuccessPanel() : base("SuccessPanel")
    {
    }

    protected override void OnInit()
    {
    }

    protected override void OnOpen(object[] showParams)
    {
        SoundControl.Instance.PlaySound("ClickJump");
        coinUnit.SyncCoin();
        Tran_Board.localScale = Vector3.zero;
        CG.DOKill();
        CG.alpha = 0;
        Title.localScale = Vector3.zero;
        Title.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        // CanGetCoin is set by SetCoin later in OnOpen. The coins are added only when this 0.2
        // second tween completes, by which time CanGetCoin holds the new value.
        Tran_Board.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(() =>
        {
            coinUnit.AddCoin(CanGetCoin, coinFactory.transform.position, 0);
        });

        TimerManager.Destroy("LevelTime");

        tipText.text = Tips.ins.tipStrings[Random.Range(0, Tips.ins.tipStrings.Length)];
        SetTime();
        // The clear count is keyed per level ID.
        SuccessCount = PlayerPrefs.GetInt("SuccessCount" + RoomManager.ins.currentLevelID, 0);
        // The finish event is sent only on the level's first clear, while the stored count is
        // still 0.
        if (SuccessCount == 0)
        {
            TJGsa.LevelFinish(new TJGsa.Param() { id = "level" + RoomManager.ins.currentLevelID });
        }
        SuccessCount++;
        PlayerPrefs.SetInt("SuccessCount" + RoomManager.ins.currentLevelID, SuccessCount);
        SetCoin();
        coinText.text = "+" + CanGetCoin;
        adBtm.gameObject.SetActive(Launch.ins.CheckCanShowVedio());
    }

    public void SetTime()
    {
        int currentTime = RoomManager.ins.levelTime;
        int hightestTime = PlayerPrefs.GetInt("HightestTime" + RoomManager.ins.currentLevelID, 0);
        // A lower time is better, and a stored 0 means no record. Example: best 95 and current 80
        // stores 80; current 120 keeps 95.
        if (currentTime <= hightestTime || hightestTime == 0)
        {
            PlayerPrefs.SetInt("HightestTime" + RoomManager.ins.currentLevelID, currentTime);
            hightestTime = currentTime;
        }
        this.hightestTime.text = UtilTools.TimeFormatWithoutHour(hightestTime);
        this.currentTime.text = UtilTools.TimeFormatWithoutHour(currentTime);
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
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            HideSelf();
        });
    }
    public void Restart()
    {
        RoomManager.ins.ChangeRoom(RoomManager.ins.CurrentRoom, () =>
        {
            HideSelf();
        });
    }

    public void Back()
    {
        RoomManager.ins.ChangeRoom(null, () =>
        {
            HideSelf();
            // Passing a parameter makes TitlePanel open level selection directly.
            UIManager.CreatePanel<TitlePanel>(true, "openSelectLevel");
        });
    }
    public void SetCoin()
    {
        // The first clear pays 30, the second 20, the third 10, and every later clear 5.
        switch (SuccessCount)
        {
            case 1:
                CanGetCoin = 30;
                break;
            case 2:
                CanGetCoin = 20;
                break;
            case 3:
                CanGetCoin = 10;
                break;
            default:
                CanGetCoin = 5;
                break;
        }
    }
    public void ADBtn()
    {
        var param = new TJAds.Param();
        bool getReward = false;
        param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
        {
            // The ad reward is four times CanGetCoin, for example 120 on a first clear. The coins
            // fly from the ad button, which is then hidden.
            coinUnit.AddCoin(CanGetCoin * 4, adBtm.transform.position, 0);
            adBtm.gameObject.SetActive(false);
            getReward = true;
        });
        param.extraAd = true;
        param.cbi.Add(TJ.DevKit.EventType.关闭, () =>
        {
            if (!getReward)
            {
                SystemTipPanel.ShowTip("观看完整视频才能获得奖励哦");
            }
        });
        param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
        {
            SystemTipPanel.ShowTip("暂无广告，稍后尝试");
            Debug.Log("没有广告");
        });
        TJAds.ShowReward(param);
    }
}
