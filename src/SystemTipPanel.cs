/*
 * Pops up a one-message tip. ShowTip creates the panel through UIManager with the text as its only
 * open parameter. OnOpen fades and scales it in, and ClosePanel plays the reverse before hiding.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SystemTipPanel : PanelLogic
{
    public Transform Tran_Board;
    public CanvasGroup CG;
    public Text tipText;
    public SystemTipPanel() : base("SystemTipPanel")
    {
    }

    public static void ShowTip(string text)
    {
        UIManager.CreatePanel<SystemTipPanel>(true, text);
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
        // showParams[0] must be the string passed to ShowTip.
        tipText.text = (string)showParams[0];
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        Tran_Board.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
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
        SoundControl.Instance.PlaySound("ClickNoJump");
        CG.DOKill();
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        // HideSelf waits for the scale-out tween to finish, so the panel stays visible while it
        // shrinks.
        Tran_Board.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            HideSelf();
        });
    }
}
