/*
 * Pages through level selection with two arrow buttons over a scrollbar. The scrollbar sits at 0
 * for page 1 and at 1 for any later page. SyncPage tweens it there over 0.2 s while CanInoput
 * blocks further page turns. The current page is restored from "lastPage" on open and saved back
 * on close. Closing also re-enables the title panel's root and refreshes its coin display.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class SelectLevelPanel : PanelLogic
{
    public CoinUnit coinUnit;
    public int pageCount;
    private int currentPage;
    public Text pageText;
    public GameObject leftBtn;
    public GameObject rightBtn;
    /// <summary>
    /// False only while a page tween runs. NextPage and BeforePage return early then, though their
    /// click sound still plays.
    /// </summary>
    public bool CanInoput;
    public Scrollbar scrollbar;
    public CanvasGroup CG;
    public Transform coinFactory;
    public SelectLevelPanel() : base("SelectLevelPanel")
    {

    }

    protected override void OnInit()
    {
    }

    protected override void OnOpen(object[] showParams)
    {
        CanInoput = true;
        
        coinUnit.SyncCoin();

        SoundControl.Instance.PlaySound("ClickJump");
        CG.DOKill();
        CG.alpha = 0;

        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
       

        currentPage = PlayerPrefs.GetInt("lastPage", 1);
        // Set directly without a tween, so the view opens already on the stored page.
        scrollbar.value = currentPage == 1 ? 0 : 1;
        Setpage();

        rightBtn.SetActive(currentPage < pageCount);
        leftBtn.SetActive(!(currentPage == 1));
    }

    public void NextPage()
    {
        SoundControl.Instance.PlaySound("ClickNoJump");
       if(!CanInoput)
       {
            return;
       }
       // There is no bound check here. Staying within 1 to pageCount depends on the arrow buttons
       // being hidden at the ends.
       currentPage++;
        rightBtn.SetActive(currentPage < pageCount);
        leftBtn.SetActive(true);
        SyncPage();
    }

    public void BeforePage()
    {
        SoundControl.Instance.PlaySound("ClickNoJump");
        if (!CanInoput)
       {
            return;
       }
       currentPage--;
        rightBtn.SetActive(true);
        leftBtn.SetActive(!(currentPage == 1));
        SyncPage();
    }

    public void SyncPage()
    {
        CanInoput = false;
        float temp = scrollbar.value;
        // Tweens a local float from the scrollbar's current value and copies it back on each
        // update, refreshing the page label along the way. Input is re-enabled only on completion.
        DOTween.To(()=> { return temp; }, (_x)=> { temp = _x; }, currentPage == 1 ? 0 : 1, 0.2f).SetEase(Ease.InOutQuad).OnUpdate(() =>
        {
            scrollbar.value = temp;
            Setpage();
        }).OnComplete(() =>
         {
             CanInoput = true;
         });
    }
    public void Setpage()
    {
        pageText.text = "第 " + currentPage +" 页";
    }

    protected override void OnClose(bool pushSelf)
    {
        base.OnClose(pushSelf);
        // Saved after the base close so the next open returns to this page.
        PlayerPrefs.SetInt("lastPage", currentPage);
    }
    public void OpenSign()
    {
    }
    public void ClosePanel()
    {
        UIManager.GetPanelScript<TitlePanel>().coinUnit.SyncCoin();
        UIManager.GetPanelScript<TitlePanel>().titleRoot.SetActive(true);
        SoundControl.Instance.PlaySound("ClickNoJump");
        CG.DOKill();
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            HideSelf();
        });
    }
}
