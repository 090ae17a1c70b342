/*
 * Runs the seven-day daily sign-in. Progress is a running count of sign-in days plus the tick time
 * of the last sign-in, held in static fields and PlayerPrefs. OnOpen builds the seven day slots
 * from that state, marking past days as got and today's slot as claimable. SignIn, or the
 * rewarded-ad ADSignIn, then calls Sign, which bumps the count, pays coins by cycle day and
 * reports an analytics event. InitSignData must load the saved values before the panel opens.
 */
using DG.Tweening;
using TJ.DevKit;
using UnityEngine;
using UnityEngine.UI;

public class SignInPanel : PanelLogic
{
    public CoinUnit coinUnit;
    GameObject[] signRoot;
    bool signState;
    CanvasGroup CG;
    Transform Tran_Board;
    Button Open;
    Button BtnAD;
    GameObject activeRoot;
    int lastIndex;
    GameObject lastRoot;
    GameObject coinFactory;

    public SignInPanel() : base("SignInPanel")
    {
    }

    protected override void OnInit()
    {
    }

    protected override void OnOpen(object[] showParams)
    {
        coinUnit.SyncCoin();
        bool canShow= Launch.ins.CheckCanShowVedio();
        SoundControl.Instance.PlaySound("ClickJump");
        CG = gameObject.FindChild<CanvasGroup>("CG");
        Tran_Board = gameObject.FindChild<Transform>("BG");
        Tran_Board.localScale = Vector3.zero;
        CG.DOKill();
        CG.alpha = 0;
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        Tran_Board.DOScale(1, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);

        Open = gameObject.FindChild<Button>("Open");
        BtnAD = gameObject.FindChild<Button>("BtnAD");
        signRoot = new GameObject[7];
        signState = CheckTodaySignInState();
        Open.transform.parent.gameObject.SetActive(!signState);
        Open.gameObject.SetActive(!signState);
        BtnAD.gameObject.SetActive(canShow && !signState);
        // When the ad button shows, the normal claim button moves left to sit beside it; otherwise
        // it is placed at x 13.
        if (canShow && !signState)
        {
            Open.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-187, -278);
        }
        else
        {
            Open.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(13, -278);
        }
        for (int i = 0; i < signRoot.Length; i++)
        {
            signRoot[i] = gameObject.FindChild((i + 1).ToString());
            var root=signRoot[i];
            DayState state = CheckDayState(i);
            root.FindChild("HasGet").SetActive(state == DayState.signed);
            // Only the slot in canSign state becomes activeRoot, which is the slot SignIn and
            // ADSignIn later reward.
            if (state == DayState.canSign)
            {
                activeRoot = root;
            }
            root.FindChild("Get").SetActive(state == DayState.canSign);
        }
    }
    protected override void OnClose(bool pushSelf)
    {
        base.OnClose(pushSelf);
    }

    public void OpenSign()
    {
    }

    public void CloseSign()
    {
        SoundControl.Instance.PlaySound("ClickNoJump");
        CG.DOKill();
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        Tran_Board.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            HideSelf();
        });
    }

    public void SignIn()
    {
        SoundControl.Instance.PlaySound("ClickNoJump");
        Sign(activeRoot);
    }

    public void ADSignIn()
    {
        SoundControl.Instance.PlaySound("ClickNoJump");
        var param = new TJAds.Param();
        bool getReward = false;
        // getReward is shared by the callbacks, so closing the ad after the reward fired shows no
        // tip. The reward handler signs at rate 3, tripling the day's coins.
        param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
        {
            Sign(activeRoot, 3);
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
    void Sign(GameObject root, int rate = 1)
    {
        lastRoot = root;
        // Both claim buttons are hidden before signing so they cannot be clicked again for the
        // same day.
        Open.transform.parent.gameObject.SetActive(false);
        Open.gameObject.SetActive(false);
        BtnAD.gameObject.SetActive(false);
        SignIn((days) =>
        {
            // days is the new total after SignIn's increment. Values 1 to 6 are the position in
            // the week and 0 is the seventh day. Example: a total of 14 gives day 0, pays 200
            // coins (600 at rate 3) and is reported as day 7.
            int day = days % 7;
            lastIndex = day;
            // coinFactory must be set before AddCoin, which uses its position as the start point
            // of the coins.
            coinFactory = root.FindChild("CoinFactory");
            switch (day)
            {
                case 1:
                    AddCoin(20 * rate);
                    break;
                case 2:
                    AddCoin(30 * rate);
                    break;
                case 3:
                    AddCoin(40 * rate);
                    break;
                case 4:
                    AddCoin(50 * rate);
                    break;
                case 5:
                    AddCoin(100 * rate);
                    break;
                case 6:
                    AddCoin(100 * rate);
                    break;
                case 0:
                    AddCoin(200 * rate);
                    break;
            }

            if (day == 0)
            {
                day = 7;
            }
            TJGsa.Param param = new TJGsa.Param();
            param.id = "n_signin";
            // Normal claims are reported under "claim" and ad claims under "double", each with the
            // day 1 to 7.
            if (rate == 1)
            {
                param.dic.Add("claim", day.ToString());
            }
            else
            {
                param.dic.Add("double", day.ToString());
            }

            TJGsa.Event(param);
            root.FindChild("HasGet").SetActive(true);
            root.FindChild("Get").SetActive(false);
        });
    }

    #region 功能

    static int SignDay;
    static long lastSignTime;
    static long GameFirstTime;
    /// <summary>
    /// index is the zero-based slot. Example: SignDay 9 and not yet signed today gives 9 % 7 = 2,
    /// so slot 2 is canSign, slots 0 and 1 are signed, and 3 to 6 are canNotSign. After signing,
    /// SignDay is 10 and slots 0 to 2 show signed.
    /// </summary>
    DayState CheckDayState(int index)
    {
        if (!CheckTodaySignInState())
        {
            if (index == SignDay % 7)
            {
                return DayState.canSign;
            }
            if (index < SignDay % 7)
            {
                return DayState.signed;
            }
            return DayState.canNotSign;
        }
        else
        {
            if (index < SignDay % 7)
            {
                return DayState.signed;
            }
            return DayState.canNotSign;
        }
    }

    int GetToDay()
    {
        int day = SignDay % 7;
        if (CheckTodaySignInState())
        {
            return day;
        }
        return day + 1;
    }

    enum DayState
    {
        signed,
        canSign,
        canNotSign,
    }

    /// <summary>
    /// 活动数据初始化
    /// </summary>
    public static void InitSignData()
    {
        // A missing key reads as 0, and a missing or unparsable time leaves lastSignTime at 0;
        // both mean no sign-in yet.
        SignDay = PlayerPrefs.GetInt("SignDay");
        long.TryParse(PlayerPrefs.GetString("lastSignTime"), out lastSignTime);
    }

    /// <summary>
    /// 今日是否已经签到
    /// </summary>
    /// <returns></returns>
    public static bool CheckTodaySignInState()
    {
        if (lastSignTime == 0)
        {
            return false;
        }
        // The stored ticks are compared by local calendar date, so signing again becomes possible
        // after midnight rather than 24 hours later.
        System.DateTime dateTime = new System.DateTime(lastSignTime);

        if (System.DateTime.Now.Date == dateTime.Date)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 签到
    /// </summary>
    public void SignIn(System.Action<int> callBack)
    {
        // The callback runs after the increment but before lastSignTime and PlayerPrefs are
        // updated.
        SignDay++;
        callBack(SignDay);
        lastSignTime = System.DateTime.Now.Ticks;
        PlayerPrefs.SetString("lastSignTime", lastSignTime.ToString());
        PlayerPrefs.SetInt("SignDay", SignDay);

    }
    #endregion

    #region 奖励
    void AddCoin(int coinCount)
    {
        coinUnit.AddCoin(coinCount, coinFactory.transform.position, 0);
        // The title panel's coin display is resynced too.
        UIManager.GetPanelScript<TitlePanel>().coinUnit.SyncCoin();
    }

    int GetCoin()
    {
        return 0;
    }

    #endregion
}
