/*
 * Animates a help panel in and out. Opening syncs the coin display, grows the board from zero
 * scale and fades the canvas group in. Closing plays the reverse and hides the panel when the
 * shrink finishes. The tweens use SetUpdate(true), so they run even when Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HelpPanel : PanelLogic
{
    public CoinUnit coinUnit;
    public Transform Tran_Board;
    public CanvasGroup CG;
    public Transform coinFactory;
    public HelpPanel() : base("HelpPanel")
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
        Tran_Board.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            HideSelf();
        });
        
    }


    
}
