/*
 * Runs a scrollable room scene. Open resets the objects and tweens to a start state, two buttons
 * tween a Scrollbar between its ends, and click handlers hand out drag items through TipPanel and
 * DragItemRoot. The drag item classes call back into the Use methods through the static ins
 * reference, so Open has to run before any of them are dropped. canInput is false while a scroll
 * tween runs, which blocks further scrolling and the Use methods.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class Room1_6 : BaseRoom
{
    public Scrollbar scrollbar;
    public GameObject leftBtn, rightBtn;


    /// <summary>
    /// Set in Open; the drag item classes reach the room through it, so it refers to the most
    /// recently opened Room1_6.
    /// </summary>
    public static Room1_6 ins;
    public bool canInput;
    public GameObject[] DefaultTeng,Teng;
    public GameObject banna;
    public Transform[] monkeyPoints;

    public GameObject[] birds,monkeys,child,roaps;
    public GameObject MonkeyRoot;

    public Transform birdRoot, birdStart, birdEnd;

    public Sprite spriteTeng;
    public DragItem dragItemTeng;
    /// <summary>
    /// Pieces made from dragItemTeng that are in the drag bar; GetTeng counts them to decide when
    /// to merge.
    /// </summary>
    public List<GameObject> dragItems;

    public Sprite spriteTengTwo;
    public DragItem dragItemTengTwo;

    public Sprite spriteBanna;
    public DragItem dragItemBanna;

    public GameObject snake;
    public Sprite spriteSnake;
    public DragItem dragItemSnake;

    public GameObject banna2, banna3;

    public override void Open()
    {
        ins = this;

        // Stops any tween still moving the monkey or the bird from an earlier visit before their
        // positions are reset below.
        DOTween.Kill(MonkeyRoot.transform);
        DOTween.Kill(birdRoot);

        base.Open();
        canInput = true;


        scrollbar.value = 0;
        snake.gameObject.SetActive(true);
        leftBtn.gameObject.SetActive(false);
        rightBtn.gameObject.SetActive(true);
        // A fresh list, so pieces from an earlier visit no longer count toward the merge in
        // GetTeng.
        dragItems = new List<GameObject>();
        banna.gameObject.SetActive(true);
        SetIndex(birds, 0);
        SetIndex(monkeys, 0);
        SetIndex(child, 0);
        MonkeyRoot.gameObject.SetActive(false);
        MonkeyRoot.transform.position = monkeyPoints[0].transform.position;
        birdRoot.gameObject.SetActive(true);
        birdRoot.position = birdStart.position;
        birdRoot.GetComponent<Button>().interactable = true;
        banna2.gameObject.SetActive(false);
        banna3.gameObject.SetActive(false);

    }
    public void LeftBtnClick()
    {
        if (canInput == false) return;
        canInput = false;
        leftBtn.gameObject.SetActive(false);

        // Tweens a local value from 1 to 0 and copies it into the scrollbar on every update,
        // sliding the view fully left over 0.5 s; input stays locked until the tween completes.
        float temp = 1;
        DOTween.To(() => temp, x => temp = x, 0, 0.5f).SetEase(Ease.InOutQuint)
            .OnUpdate(() => { scrollbar.value = temp; }).OnComplete(() =>
            {
                rightBtn.gameObject.SetActive(true);
                canInput = true;
            });
    }
    public void RightBtnClick()
    {
        if (canInput == false) return;
        canInput = false;
        rightBtn.gameObject.SetActive(false);
        // Same tween as LeftBtnClick in the other direction, 0 to 1, after which only the left
        // button is shown.
        float temp = 0;
        DOTween.To(() => temp, x => temp = x, 1, 0.5f).SetEase(Ease.InOutQuint)
            .OnUpdate(() => { scrollbar.value = temp; }).OnComplete(() =>
            {
                leftBtn.gameObject.SetActive(true);
                canInput = true;
            });
    }

    public void ClickShake(Transform shakeRoot)
    {
        Vector3 startPos = shakeRoot.position;
        // Shakes for 0.5 s with strength 20, vibrato 30 and randomness 90, then puts the root back
        // at the position it had when the call began.
        shakeRoot.DOShakePosition(0.5f, 20, 30, 90).OnComplete(() => { shakeRoot.transform.position = startPos; });
    }

    public void GetTeng(GameObject _teng)
    {
        _teng.gameObject.SetActive(false);

        // Pieces are only added in the TipPanel callback, so the third pickup is the one that sees
        // Count 2: the first and second pickups each add an item, and the third merges them.
        if (dragItems.Count == 2)
        {
            GetTengTwo();

            
        }
        else
        {
            TipPanel.ins.Show(spriteTeng, () => { dragItems.Add(DragItemRoot.ins.AddItem(dragItemTeng)); });

           
        }
    }
    public void GetTengTwo()
    {
        // Destroys the collected pieces that still exist, skipping any already destroyed, before
        // granting the merged item.
        foreach(GameObject item in dragItems)
        {
            if (item != null)
                Destroy(item);
        }
        dragItems.Clear();
        TipPanel.ins.Show(spriteTengTwo, () => { DragItemRoot.ins.AddItem(dragItemTengTwo); });
    }

    public bool UseTeng()
    {
        if (!canInput) return false;
        return false;
    }

    public bool UseSnake()
    {
        if (!canInput) return false;
        return false;
    }

    public void ClickBox()
    {
        banna.gameObject.SetActive(false);
        TipPanel.ins.Show(spriteBanna, () => { DragItemRoot.ins.AddItem(dragItemBanna); });
    }
    public void GetSnake()
    {
        snake.gameObject.SetActive(false);
        TipPanel.ins.Show(spriteSnake, () => { DragItemRoot.ins.AddItem(dragItemSnake); });

    }
    public bool UseBanna()
    {
        if (!canInput) return false;
        // The banana is refused while the bird is still shown; ClickBird hides the bird at the end
        // of its flight.
        if (birdRoot.gameObject.activeSelf) return false;
        banna2.gameObject.SetActive(true);
        MonkeyRoot.gameObject.SetActive(true);
        return true;
    }
    public void ClickBird()
    {
        // Disabled first so a second click cannot restart the flight. The bird takes 1 s to reach
        // birdEnd and is then hidden, which unlocks UseBanna.
        birdRoot.GetComponent<Button>().interactable = false;
        SetIndex(birds, 1);
        birdRoot.DOMove(birdEnd.position, 1).OnComplete(() =>
        {
            birdRoot.gameObject.SetActive(false);
        });
    }



}
