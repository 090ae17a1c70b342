/*
 * Runs a puzzle of five rice dumplings on a ring of five positions that the player rotates one
 * step at a time, with a box showing the dumpling at targetPos[0]. offsetIndex is the rotation
 * shared by positioning, display and the checks: dumpling i sits at targetPos[(i + offsetIndex) %
 * 5], so the middle one is index (5 - offsetIndex) % 5. Dropping the magnifier marks the middle
 * dumpling hot and every other one not hot. Eating then plays a timed sequence that fails if the
 * middle dumpling is hot or unexamined and otherwise wins. Open resets the rotation, states, poses
 * and animations, and stops any eating sequence in progress.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Room1_3 : BaseRoom
{
    public GameObject magnifier;
    public DragItem magnifierItem;
    public static Room1_3 ins;

    /// <summary>
    /// def means not yet examined; hot and notHot are set only by UseMagnifier.
    /// </summary>
    public enum RiceDumplingState
    {
        def,
        hot,
        notHot
    }

    public Transform[] targetPos;
    public Transform[] riceDumpling;
    public RiceDumplingState[] riceDumplingStates;
    /// <summary>
    /// Ring rotation, kept in 0..4 by SyncRiceDumplingPos; every index formula below relies on that
    /// range.
    /// </summary>
    public int offsetIndex;
    public CanvasGroup showBox;
    public Transform leftArr;
    public Transform rightArr;
    public GameObject defaultRiceDumpling;
    public GameObject hotRiceDumpling;
    public GameObject NotHotRiceDumpling;

    public Sprite magnifierSprite;

    public Button eat;

    public BaseRoom nextRoom;
    public GameObject[] midPerson;
    public GameObject[] leftPerson;
    public GameObject[] rightPerson;
    /// <summary>
    /// Set when the eating sequence starts; UseMagnifier refuses while it is true, and Open clears
    /// it.
    /// </summary>
    bool startPlayAni;
    /// <summary>
    /// Activates only gameObjects[index] and deactivates the rest; an index outside the array hides
    /// all of them.
    /// </summary>
    public void SetIndex(GameObject[] gameObjects, int index)
    {
        for (int i = 0; i < gameObjects.Length; i++)
        {
            gameObjects[i].SetActive(index == i);
        }
    }
    public override void Open()
    {
        base.Open();
        ins = this;
        magnifier.transform.parent.gameObject.SetActive(true);
        magnifier.transform.DOKill();
        // The magnifier sways between 115 and 150 degrees every second without end; DOKill first
        // keeps repeated Open calls from stacking these loops.
        magnifier.transform.eulerAngles = new Vector3(0, 0, 115);
        magnifier.transform.DORotate(new Vector3(0, 0, 150), 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        offsetIndex = 0;
        SyncRiceDumplingPosImme();
        PlayShowBoxAni();
        // Rebuilt with five entries to match the % 5 ring arithmetic, all unexamined.
        riceDumplingStates = new RiceDumplingState[5];
        for (int i = 0; i < riceDumplingStates.Length; i++)
        {
            riceDumplingStates[i] = RiceDumplingState.def;
        }
        ShowRiceDumplingState();
        eat.gameObject.SetActive(true);
        SetIndex(midPerson, 0);
        SetIndex(leftPerson, 0);
        SetIndex(rightPerson, 0);
        startPlayAni = false;
        // Stopping by name matches the StartCoroutine("playEatAni") call in Eat.
        StopCoroutine("playEatAni");
    }

    public void ShowRiceDumplingState()
    {
        // Example: offsetIndex 2 gives (5 - 2) % 5 = 3, and dumpling 3 sits at (3 + 2) % 5 = 0,
        // the middle position.
        var rIndex = (5 - offsetIndex) % 5;
        defaultRiceDumpling.SetActive(riceDumplingStates[rIndex] == RiceDumplingState.def);
        hotRiceDumpling.SetActive(riceDumplingStates[rIndex] == RiceDumplingState.hot);
        NotHotRiceDumpling.SetActive(riceDumplingStates[rIndex] == RiceDumplingState.notHot);
    }
    public void SyncRiceDumplingPosImme()
    {
        for (int i = 0; i < riceDumpling.Length; i++)
        {
            // Snaps without tweening; with offsetIndex 0, dumpling i sits at targetPos[i].
            riceDumpling[i].position = targetPos[(i + offsetIndex) % 5].position;
        }
    }

    public void SyncRiceDumplingPos(bool isadd)
    {
        if (isadd)
        {
            offsetIndex++;
        }
        else
        {
            offsetIndex--;
        }
        // Wraps into 0..4: decrementing from 0 gives -1, which becomes 4, and incrementing from 4
        // gives 5, which becomes 0.
        if (offsetIndex < 0)
        {
            offsetIndex = offsetIndex + 5;
        }
        if (offsetIndex >= 5)
        {
            offsetIndex = 0;
        }
        // The box is hidden and made non-interactive so its controls stop responding during the
        // move; its contents switch at once to the new middle dumpling.
        showBox.interactable = false;
        showBox.alpha = 0;
        ShowRiceDumplingState();
        for (int i = 0; i < riceDumpling.Length; i++)
        {
            // Each dumpling's 0.2 s move calls PlayShowBoxAni on completion, so the box animation
            // restarts once per dumpling; the DOKill calls in PlayArrAni keep these repeats from
            // stacking arrow loops.
            riceDumpling[i].DOMove(targetPos[(i + offsetIndex) % 5].position, 0.2f).OnComplete(() =>
         {
             PlayShowBoxAni();
         });
        }
    }

    public void GetMagnifierItem()
    {
        magnifier.transform.parent.gameObject.SetActive(false);
        TipPanel.ins.Show(magnifierSprite, () =>
        {
            DragItemRoot.ins.AddItem(magnifierItem);
        });
    }

    public void PlayShowBoxAni()
    {
        // Eat and the arrows stay hidden until the 0.4 s fade-in completes and PlayArrAni shows
        // them again.
        eat.gameObject.SetActive(false);
        leftArr.gameObject.SetActive(false);
        rightArr.gameObject.SetActive(false);
        showBox.DOFade(1, 0.4f).OnComplete(() =>
        {
            PlayArrAni();

        });
        // The box pops from half size to full size in 0.2 s with an overshoot.
        showBox.transform.localScale = Vector3.one * 0.5f;
        showBox.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    public void PlayArrAni()
    {
        // Earlier arrow tweens are killed and the positions reset to ±291, -34 before new loops
        // start, so repeated calls do not drift.
        leftArr.gameObject.transform.DOKill();
        rightArr.gameObject.transform.DOKill();
        (leftArr.gameObject.transform as RectTransform).anchoredPosition3D = new Vector3(-291, -34, 0);
        (rightArr.gameObject.transform as RectTransform).anchoredPosition3D = new Vector3(291, -34, 0);
        showBox.interactable = true;
        leftArr.gameObject.SetActive(true);
        rightArr.gameObject.SetActive(true);
        // Each arrow drifts 19 units outward and fades out over 1 s, then restarts from its reset
        // position every loop.
        leftArr.gameObject.transform.DOLocalMoveX(-310, 1).SetLoops(-1);
        rightArr.gameObject.transform.DOLocalMoveX(310, 1).SetLoops(-1);
        Image leftImage = leftArr.GetComponent<Image>();
        Image rightImage = rightArr.GetComponent<Image>();
        leftImage.DOKill();
        rightImage.DOKill();
        leftImage.color = new Color(1, 1, 1, 1);
        rightImage.color = new Color(1, 1, 1, 1);
        leftImage.DOFade(0, 1).SetEase(Ease.InCubic).SetLoops(-1);
        rightImage.DOFade(0, 1).SetEase(Ease.InCubic).SetLoops(-1);
        eat.gameObject.SetActive(true);
    }

    public void Eat()
    {
        StartCoroutine("playEatAni");
    }

    public IEnumerator playEatAni()
    {
        // Hides the controls and sets startPlayAni so the magnifier is refused from here on.
        leftArr.gameObject.SetActive(false);
        rightArr.gameObject.SetActive(false);
        eat.gameObject.SetActive(false);
        startPlayAni = true;
        // Poses change every 0.5 s: middle, left and right each switch to pose 1, then all three
        // to pose 2, and the outcome shows 0.5 s later.
        yield return new WaitForSeconds(0.5f);
        SetIndex(midPerson, 1);
        yield return new WaitForSeconds(0.5f);
        SetIndex(leftPerson, 1);
        yield return new WaitForSeconds(0.5f);
        SetIndex(rightPerson, 1);
        yield return new WaitForSeconds(0.5f);
        SetIndex(midPerson, 2);
        SetIndex(leftPerson, 2);
        SetIndex(rightPerson, 2);
        yield return new WaitForSeconds(0.5f);
        // The middle is checked first and fails on an unexamined or hot dumpling; otherwise a hot
        // left or right dumpling gives that person pose 4, and any other arrangement still wins
        // with everyone in pose 3.
        if (CheckMidHot())
        {
            SetIndex(midPerson, 4);
            yield return new WaitForSeconds(0.5f);
            SetIndex(leftPerson, 3);
            SetIndex(rightPerson, 3);
            ShowFail();
        }
        else if (CheckLeftHot())
        {
            SetIndex(leftPerson, 4);
            yield return new WaitForSeconds(0.5f);
            SetIndex(midPerson, 3);
            SetIndex(rightPerson, 3);
            ShowWin();
        }
        else if (CheckRightHot())
        {
            SetIndex(rightPerson, 4);
            yield return new WaitForSeconds(0.5f);
            SetIndex(midPerson, 3);
            SetIndex(leftPerson, 3);
            ShowWin();
        }
        else
        {
            SetIndex(rightPerson, 3);
            SetIndex(midPerson, 3);
            SetIndex(leftPerson, 3);
            ShowWin();
        }
    }

    public bool CheckLeftHot()
    {
        // Left is the dumpling at targetPos[1]: offsetIndex 2 gives (5 - 2 + 1) % 5 = 4, and (4 +
        // 2) % 5 = 1.
        int rIndex = (5 - offsetIndex + 1) % 5;
        return riceDumplingStates[rIndex] == RiceDumplingState.hot;
    }
    public bool CheckRightHot()
    {
        // Right is the dumpling at targetPos[4]; with offsetIndex in 0..4, the value 4 -
        // offsetIndex is never negative.
        int rIndex = (5 - offsetIndex - 1) % 5;
        return riceDumplingStates[rIndex] == RiceDumplingState.hot;
    }
    public bool CheckMidHot()
    {
        int rIndex = (5 - offsetIndex) % 5;
        // def counts as hot here, so eating without using the magnifier always fails.
        return riceDumplingStates[rIndex] == RiceDumplingState.def || riceDumplingStates[rIndex] == RiceDumplingState.hot;
    }
    public bool UseMagnifier()
    {
        if (startPlayAni)
        {
            return false;
        }
        // Only one dumpling can be hot: the middle one becomes hot and the other four notHot, so
        // using the magnifier again after a rotation moves the mark.
        int rIndex = (5 - offsetIndex) % 5;
        riceDumplingStates[rIndex] = RiceDumplingState.hot;
        for (int j = 0; j < riceDumplingStates.Length; j++)
        {
            if (j != rIndex)
            {
                riceDumplingStates[j] = RiceDumplingState.notHot;
            }
        }
        ShowRiceDumplingState();
        return true;
    }

    public void ShowFail()
    {
        // The result panel appears after a named 1 s delay.
        TimerManager.AddDelayTimer("Room1_2fail",1,(args) => {
            UIManager.CreatePanel<FailPanel>();

        });
    }
    public void ShowWin()
    {
         TimerManager.AddDelayTimer("Room1_2success",1,(args) => {
             UIManager.CreatePanel<SuccessPanel>();

         });
    }
}
