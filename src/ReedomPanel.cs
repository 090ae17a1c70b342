/*
 * Runs a redeem-code screen. The player types a code, and Commit grants coins when the code
 * contains one of three prefixes and the remaining text parses as an int. Each prefix can be used
 * once, tracked by a PlayerPrefs key named after the prefix. Granted coins go through this panel's
 * CoinUnit from coinFactory's position, and the title panel's coin display is resynced. Closing
 * plays a shrink and fade and, after hiding, shows an interstitial in game types with ads.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using TJ.DevKit;

public class ReedomPanel : PanelLogic
{
    public CoinUnit coinUnit;
    public InputField reedomInputField;
    public Transform reedomTran_Board;
    public CanvasGroup reedomCG;
    public Transform coinFactory;
    public ReedomPanel() : base("ReedomPanel")
    {

    }

    protected override void OnInit()
    {
    }

    protected override void OnOpen(object[] showParams)
    {
        SoundControl.Instance.PlaySound("ClickJump");
        coinUnit.SyncCoin();
        reedomTran_Board.localScale = Vector3.zero;
        reedomCG.DOKill();
        reedomCG.alpha = 0;
        reedomCG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        reedomTran_Board.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        // Clears the previous entry so each open starts with an empty field.
        reedomInputField.text = string.Empty;
    }

    protected override void OnClose(bool pushSelf)
    {
        base.OnClose(pushSelf);
    }

    public void OpenSign()
    {
    }

    public void CloseReedom()
    {
        SoundControl.Instance.PlaySound("ClickNoJump");
        reedomCG.DOKill();
        reedomCG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        reedomTran_Board.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            HideSelf();

            // The interstitial waits until the panel is hidden, and only the two ad-enabled game
            // types show it.
            if (Launch.ins.gameType == GameType.hasADhasPay || Launch.ins.gameType == GameType.hasADnoPay)
            {
                TJAds.ShowNormal();
            }
        });
    }
    public void Commit()
    {
        int rewardCoin = 0;
        string code = reedomInputField.text;
        int codeNumber;
        // Set when a prefix was already used. It suppresses the generic error at the end, so only
        // the already-used tip shows.
        bool playSound = false;
        if(code.Contains("AXHZ"))
        {
            if(PlayerPrefs.HasKey("AXHZ"))
            {
                Tip("同种类型的兑换码只能使用一次哦～");
                playSound = true;
            }
            else
            {
                // The prefix is removed wherever it appears, because the test is Contains and not
                // StartsWith. Example: "AXHZ42" leaves "42", marks the key and pays 100, while
                // "AXHZ4x" leaves "4x", fails to parse and shows an error.
                if(int.TryParse(code.Replace("AXHZ", string.Empty), out codeNumber))
                {
                    PlayerPrefs.SetInt("AXHZ", 1);
                    rewardCoin= 100;
                }
                else
                {
                    Tip("兑换码错误!!!");
                }
            }

        }
        if (code.Contains("BXHZ"))
        {
            if (PlayerPrefs.HasKey("BXHZ"))
            {
                Tip("同种类型的兑换码只能使用一次哦～");
                playSound = true;
            }
            else
            {
                if (int.TryParse(code.Replace("BXHZ", string.Empty), out codeNumber))
                {
                    PlayerPrefs.SetInt("BXHZ", 1);
                    rewardCoin = 300;
                }
                else
                {
                    Tip("兑换码错误!!!");
                }
            }

        }
        if (code.Contains("CXHZ"))
        {
            if (PlayerPrefs.HasKey("CXHZ"))
            {
                Tip("同种类型的兑换码只能使用一次哦～");
                playSound = true;
            }
            else
            {
                if (int.TryParse(code.Replace("CXHZ", string.Empty), out codeNumber))
                {
                    PlayerPrefs.SetInt("CXHZ", 1);
                    rewardCoin = 500;
                }
                else
                {
                    Tip("兑换码错误!!!");
                }
            }
        }
        // A reward of zero means no prefix block paid out.
        if (rewardCoin != 0)
        {
            coinUnit.AddCoin(rewardCoin, coinFactory.transform.position, 0);
            UIManager.GetPanelScript<TitlePanel>().coinUnit.SyncCoin();
        }
        else
        {
            if(!playSound)
                Tip("兑换码错误!!!");
        }
    }
    public void Tip(string s)
    {
        SystemTipPanel.ShowTip(s);
    }
}
