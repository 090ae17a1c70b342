/*
 * Runs a door scene with three red-envelope items. Open resets the swinging object, sofa, door and
 * envelope buttons and starts a looping knock on the closed door. Opening the door reveals figures
 * through ShowOthers; once other[1] is active, dropping an envelope starts a coroutine that ends
 * the level. GXFC leads through HaveMoney to ShowWin, while DJDL and WSRY lead through
 * HaveNotMoney to ShowFail. Coroutines are started by name so that Open can stop them by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Room1_7 : BaseRoom
{
    /// <summary>
    /// Set in Open; the envelope drag items reach the room through it.
    /// </summary>
    public static Room1_7 ins;

    public BaseRoom nextRoom;
    public Transform zhongBai, sofa,sofaOpen,sofaClose,doorOpen,doorClose;
    public GameObject[] other, child;
    Sequence Doorsequence;

    /// <summary>
    /// Checked by each Use method, where a non-null value blocks the envelope drop; Open resets it
    /// to null.
    /// </summary>
    public GameObject UsingPackage;

    public GameObject btnPakcage_DJDL;
    public Sprite spritePakcage_DJDL;
    public DragItem dragItemPakcage_DJDL;

    public GameObject btnPakcage_WSRY;
    public Sprite spritePakcage_WSRY;
    public DragItem dragItemPakcage_WSRY;


    public GameObject btnPakcage_GXFC;
    public Sprite spritePakcage_GXFC;
    public DragItem dragItemPakcage_GXFC;
    public override void Open()
    {
        ins = this;
        base.Open();

        UsingPackage = null;
        // StopCoroutine with a string only stops coroutines started with the same string, so each
        // StartCoroutine here passes a name.
        StopCoroutine("ShowOthers");
        StopCoroutine("_OpenHat");
        StopCoroutine("HaveNotMoney");
        StopCoroutine("HaveMoney");
       

        DOTween.Kill(zhongBai);
        // Swings between -5 and 5 degrees on Z, one second each way, looping without end.
        zhongBai.eulerAngles = new Vector3(0, 0, -5);
        zhongBai.DORotate(new Vector3(0, 0, 5), 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        sofa.GetComponent<Button>().interactable = true;
        sofa.transform.position = sofaOpen.transform.position;
        // Also restarts the knock loop that CloseDoor keeps in Doorsequence.
        CloseDoor();
        SetIndex(child, 0);
        btnPakcage_DJDL.SetActive(true);
        btnPakcage_WSRY.SetActive(true);
        btnPakcage_GXFC.SetActive(true);

    }
    /// <summary>
    /// Shows state 0 of other, then state 1 after one second; the envelope Use methods wait for
    /// other[1] to be active.
    /// </summary>
    public IEnumerator ShowOthers()
    {
        SetIndex(other, 0);
        yield return new WaitForSeconds(1);
        SetIndex(other, 1);
    }

    public void OnSofaClick()
    {
        sofa.GetComponent<Button>().interactable = false;
        sofa.transform.DOMove(sofaClose.transform.position,0.5f);
    }

    public void CloseDoor()
    {
        SoundControl.Instance.PlaySound("OpenCloseDoor");
        doorOpen.gameObject.SetActive(false);
        doorClose.gameObject.SetActive(true);
        doorClose.transform.localScale = Vector3.one;
        // Kills the previous knock sequence so that repeated calls do not stack two loops scaling
        // the same door.
        if (Doorsequence!=null)
        {
            Doorsequence.Kill();
        }
        Doorsequence = DOTween.Sequence();
        // Three knocks, each scaling to 1.05 and back over 0.2 s with a click sound, making 0.6 s
        // per round.
        Doorsequence.Append(doorClose.DOScale(1.05f, 0.1f).SetLoops(2, LoopType.Yoyo).OnStart(() =>
        {
            SoundControl.Instance.PlaySound("ClickDoor");
        }));
        Doorsequence.Append(doorClose.DOScale(1.05f, 0.1f).SetLoops(2, LoopType.Yoyo).OnStart(()=> 
        {
            SoundControl.Instance.PlaySound("ClickDoor");
        })); 
        Doorsequence.Append(doorClose.DOScale(1.05f, 0.1f).SetLoops(2, LoopType.Yoyo).OnStart(()=>
        {
            SoundControl.Instance.PlaySound("ClickDoor");
        }));
        // Started with a 2 s delay and set to loop without end.
        Doorsequence.Play().SetDelay(2).SetLoops(-1);
    }

    public void OpenDoor()
    {
        SoundControl.Instance.PlaySound("OpenCloseDoor");
        doorOpen.gameObject.SetActive(true);
        doorClose.gameObject.SetActive(false);

        StartCoroutine("ShowOthers");
    }

    public void GetRedPakcage_DJDL()
    {
        btnPakcage_DJDL.SetActive(false);

        TipPanel.ins.Show(spritePakcage_DJDL, () => { DragItemRoot.ins.AddItem(dragItemPakcage_DJDL); });

    }
    public bool UseRedPakcage_DJDL()
    {
        if (UsingPackage != null) return false;
        // Refused until other[1] is active in the hierarchy, which ShowOthers brings about one
        // second after OpenDoor.
        if (other[1].activeInHierarchy == false) return false;
        StartCoroutine("HaveNotMoney");
        return true;
    }

    public void GetRedPakcage_WSRY()
    {
        btnPakcage_WSRY.SetActive(false);

        TipPanel.ins.Show(spritePakcage_WSRY, () => { DragItemRoot.ins.AddItem(dragItemPakcage_WSRY); });
      
    }
    public bool UseRedPakcage_WSRY()
    {
        if (UsingPackage != null) return false;
        if (other[1].activeInHierarchy == false) return false;
      
        StartCoroutine("HaveNotMoney");
        return true;
    }

    public void GetRedPakcage_GXFC()
    {
        btnPakcage_GXFC.SetActive(false);
        // Shows child state 3 as soon as this envelope is taken, the same state _OpenHat picks
        // once the button is gone.
        SetIndex(child, 3);

        TipPanel.ins.Show(spritePakcage_GXFC, () => { DragItemRoot.ins.AddItem(dragItemPakcage_GXFC); });

    }
    public bool UseRedPakcage_GXFC()
    {
        if (UsingPackage != null) return false;
        if (other[1].activeInHierarchy == false) return false;
    
        StartCoroutine("HaveMoney");
        return true;
    }

    public void OpenHat()
    {
        StartCoroutine("_OpenHat");
    }

    /// <summary>
    /// Shows state 1 briefly, then after 0.2 s shows state 2 while the GXFC button is still active,
    /// or state 3 once GetRedPakcage_GXFC has hidden it.
    /// </summary>
    public IEnumerator _OpenHat()
    {
        SetIndex(child, 1);
        yield return new WaitForSeconds(0.2f);
        if (btnPakcage_GXFC.activeSelf)
            SetIndex(child, 2);
        else
            SetIndex(child, 3);
    }
    public void CloseHat()
    {
        SetIndex(child, 0);
    }

    /// <summary>
    /// Win path: after 0.5 s it shows other state 2, after 1.5 s more it shows child state 4, then
    /// it calls ShowWin, 2 s after the drop.
    /// </summary>
    public IEnumerator HaveMoney()
    {
        yield return new WaitForSeconds(0.5f);
        SetIndex(other, 2);
        yield return new WaitForSeconds(1.5f);

        SetIndex(child, 4);
        ShowWin();
    }
    /// <summary>
    /// Fail path shared by DJDL and WSRY: it shows other states 3 and 4 with a text line, then
    /// other state 5, child state 5 and ShowFail, 2.5 s after the drop.
    /// </summary>
    public IEnumerator HaveNotMoney()
    {
        yield return new WaitForSeconds(0.5f);
        SetIndex(other, 3);
        yield return new WaitForSeconds(1.5f);

        SetIndex(other, 4);
       
        TextManager.ins.SetText("居然拿空的来糊弄我！");

        yield return new WaitForSeconds(0.5f);

        SetIndex(other, 5);
        SetIndex(child, 5);
        ShowFail();
    }
}
