/*
 * Runs one puzzle room in which the player pans a wide scene, collects items and uses them to
 * reach one of two endings. Pickup buttons show a sprite in TipPanel and then add a DragItem to
 * DragItemRoot, and dropped items call back into the Use methods through the static ins. Two
 * shared flags steer the room. canInput blocks overlapping actions while tweens run. isInSafe, set
 * only by ClickGrandPa, chooses the child poses and whether the walk home ends in ShowWin or,
 * through the bees, in ShowFail. The stone path ends in ShowFail either way. Open resets all of
 * this and must run before any item can reach ins.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class Room1_9 : BaseRoom
{
    /// <summary>
    /// Pans the scene: Open and RightBtnClick leave it at 1, while LeftBtnClick and the winning
    /// walk move it to 0.
    /// </summary>
    public Scrollbar scrollbar;
    public GameObject leftBtn;
    public GameObject rightBtn;
    /// <summary>
    /// child, grandma and wolf each hold alternative poses, and SetIndex keeps at most one of each
    /// visible.
    /// </summary>
    public GameObject[] child;
    public GameObject[] grandma;
    public GameObject[] wolf;
    /// <summary>
    /// Assigned in Open; the Smoke and Stone drag items reach the room only through this field.
    /// </summary>
    public static Room1_9 ins;
    /// <summary>
    /// Becomes true only in ClickGrandPa's arrival callback; HitBeeHive, PlayWorf, CreateBee and
    /// GoHome read it to pick poses and outcomes.
    /// </summary>
    public bool isInSafe;

    /// <summary>
    /// Cleared when an animated sequence starts and set again when it ends, so clicks and item
    /// drops during an animation are ignored.
    /// </summary>
    public bool canInput;
    // Use this for initialization
    public override void Open()
    {
        // Stops a pending stone or wolf sequence by name; this works because both are started with
        // StartCoroutine(string).
        StopCoroutine("HitBeeHive");
        StopCoroutine("PlayWorf");
        // Kills GoHome's move, path and scale tweens on childRoot before it is repositioned below.
        childRoot.DOKill();
        ins = this;
        base.Open();
        for (int i = 0; i < bees.Length; i++)
        {
            bees[i].gameObject.SetActive(false);
        }
        scrollbar.value = 1;
        leftBtn.gameObject.SetActive(true);
        rightBtn.gameObject.SetActive(false);
        //grandma child
        SetIndex(child, 0);
        SetIndex(grandma, 0);
        // -1 matches no index, so every wolf frame is hidden.
        SetIndex(wolf, -1);

        btnPipe.SetActive(true);
        btnStone.SetActive(true);
        btnSmoke.SetActive(true);
        btnGo.SetActive(true);
        isInSafe = false;

        throwStone.transform.position = throwStoneStart.transform.position;
        throwStone.gameObject.SetActive(false);
        beehive.gameObject.SetActive(true);
        beehive.position = beehiveStart.position;
        beehiveTarget.gameObject.SetActive(false);

        grandpa.gameObject.SetActive(false);
        smoke1.gameObject.SetActive(false);
        smoke2.gameObject.SetActive(false);

        grandPa.transform.position = grandPaStart.transform.position;
        childRoot.position = ChildStart.position;
        childRoot.transform.localScale=Vector3.one;
        canInput = true;
        door.SetActive(true);
    }

    /// <summary>
    /// Shows only the element at index and hides the rest; an index outside 0..Length-1, such as
    /// -1, hides all of them.
    /// </summary>
    public void SetIndex(GameObject[] gameObjects, int index)
    {
        for (int i = 0; i < gameObjects.Length; i++)
        {
            gameObjects[i].SetActive(index == i);
        }
    }

    public void LeftBtnClick()
    {
        if (!canInput) return;
        canInput = false;
        leftBtn.gameObject.SetActive(false);
        // DOTween drives this local float from 1 to 0 over 0.5 s, and each update copies it into
        // scrollbar; the right button and input come back only on completion.
        float temp = 1;
        DOTween.To(() => temp, x => temp = x, 0, 0.5f).SetEase(Ease.InOutQuad).OnUpdate(() =>
        {
            scrollbar.value = temp;
        }).OnComplete(() =>
        {
            rightBtn.gameObject.SetActive(true);
            canInput = true;
        });
    }

    public void RightBtnClick()
    {
        if (!canInput) return;
        canInput = false;
        rightBtn.gameObject.SetActive(false);
        // Same as LeftBtnClick in the other direction, from 0 to 1.
        float temp = 0;
        DOTween.To(() => temp, x => temp = x, 1, 0.5f).SetEase(Ease.InOutQuad).OnUpdate(() =>
         {
             scrollbar.value = temp;
         }).OnComplete(() =>
          {
              leftBtn.gameObject.SetActive(true);
              canInput = true;
          });
    }
    [Header("Pipe")]
    public GameObject door;
    public GameObject btnPipe;
    public Sprite spritePipe;
    public DragItem dragItemPipe;
    public void GetPipe()
    {
        // The pickup button hides at once, but the drag item is added only when the TipPanel
        // callback runs; the other Get methods follow the same order.
        btnPipe.SetActive(false);
        TipPanel.ins.Show(spritePipe, () =>
        {
            DragItemRoot.ins.AddItem(dragItemPipe);
        });
    }
    public bool UsePipe()
    {
        if (!canInput) return false;
        // The pipe is refused while door is visible, and the refused item stays in place; OpenDoor
        // is what allows it.
        if (door.activeSelf) return false;
        SetIndex(grandma, 1);
        btnSmoke.transform.localScale = Vector3.zero;
        btnSmoke.transform.position = btnSmokeStartPos.position;
        btnSmoke.transform.DOKill();
        // SetLoops(-1) repeats these 1.8 s tweens without end; the DOKill calls before them keep
        // loops from stacking if UsePipe runs again.
        btnSmoke.transform.DOScale(1, 1.8f).SetLoops(-1);
        btnSmoke.transform.DOLocalMoveY(100, 1.8f).SetLoops(-1);
        btnSmoke.GetComponent<Image>().color = Color.white;
        btnSmoke.GetComponent<Image>().DOKill();
        btnSmoke.GetComponent<Image>().DOFade(0, 1.8f).SetLoops(-1).SetEase(Ease.InQuad);
        return true;
    }

    [Header("Stone")]
    public GameObject btnStone;
    public Sprite spriteStone;
    public DragItem dragItemStone;
    public Transform throwStone;
    public Transform throwStoneStart;
    public Transform throwStoneTarget;
    public Transform beehive;
    public Transform beehiveStart;
    public Transform beehiveTarget;
    public void GetStone()
    {
        btnStone.SetActive(false);
        TipPanel.ins.Show(spriteStone, () =>
        {
            DragItemRoot.ins.AddItem(dragItemStone);
        });
    }
    public bool UseStone()
    {
        if (!canInput) return false;
        // Input is not reopened on this path, because HitBeeHive ends in ShowFail.
        canInput = false;
        StartCoroutine("HitBeeHive");
        return true;
    }
    /// <summary>
    /// Timeline: 0.5 s wait, throw pose, 0.4 s wait, 0.3 s stone flight, 0.5 s hive fall, then
    /// PlayWorf. That is about 1.7 s before the wolf appears.
    /// </summary>
    public IEnumerator HitBeeHive()
    {
        yield return new WaitForSeconds(0.5f);
        if (isInSafe) SetIndex(child, 5);
        else SetIndex(child, 4);
        yield return new WaitForSeconds(0.4f);
        throwStone.transform.position = throwStoneStart.transform.position;
        throwStone.gameObject.SetActive(true);
        throwStone.DOMove(throwStoneTarget.transform.position, 0.3f).OnComplete(() =>
        {
            throwStone.gameObject.SetActive(false);
            beehive.DOMove(beehiveTarget.transform.position, 0.5f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                beehive.gameObject.SetActive(false);
                beehiveTarget.gameObject.SetActive(true);
                // Started by name so that Open can stop it.
                StartCoroutine("PlayWorf");
            });
        });
    }
    public IEnumerator PlayWorf()
    {
        yield return new WaitForSeconds(0.1f);
        SetIndex(wolf, 0);
        // Alpha starts at 0, so the first wolf frame fades in over 0.5 s.
        wolf[0].GetComponent<Image>().color = new Color(1, 1, 1, 0);
        wolf[0].GetComponent<Image>().DOFade(1,0.5f);
        yield return new WaitForSeconds(0.5f);
        SetIndex(wolf, 1);
        yield return new WaitForSeconds(0.5f);
        SetIndex(wolf, 2);
        // After the last wolf frame the child pose depends on isInSafe, but ShowFail follows in
        // both cases.
        if (isInSafe)
        {
            SetIndex(child, 7);
        }
        else
        {
            SetIndex(child, 3);
        }
        ShowFail();
    }
    [Header("Smoke")]
    public GameObject btnSmoke;
    public Transform btnSmokeStartPos;
    public Sprite spriteSmoke;
    public DragItem dragItemSmoke;
    public GameObject grandpa;

    public RectTransform smoke1;
    public RectTransform smoke2;

    public void GetSmoke()
    {
        btnSmoke.SetActive(false);
        TipPanel.ins.Show(spriteSmoke, () =>
        {
            DragItemRoot.ins.AddItem(dragItemSmoke);
        });
    }
    public bool UseSmoke()
    {
        // canInput is not cleared here, so smoke can be used again. Each puff grows from 0 to 1,
        // rises 100 units and fades out over 1.8 s.
        if (!canInput) return false;

        //Smoke
        smoke1.gameObject.SetActive(true);

        smoke1.transform.localScale = Vector3.zero;
        smoke1.anchoredPosition = Vector3.zero;
        smoke1.DOKill();
        smoke1.DOScale(1, 1.8f);
        smoke1.DOLocalMoveY(100, 1.8f);
        smoke1.GetComponent<Image>().color = Color.white;
        smoke1.GetComponent<Image>().DOKill();
        smoke1.GetComponent<Image>().DOFade(0, 1.8f).SetEase(Ease.InQuad);



        smoke2.gameObject.SetActive(true);

        smoke2.transform.localScale = Vector3.zero;
        smoke2.anchoredPosition = Vector3.zero;
        smoke2.DOKill();
        smoke2.DOScale(1, 1.8f);
        smoke2.DOLocalMoveY(100, 1.8f);
        smoke2.GetComponent<Image>().color = Color.white;
        smoke2.GetComponent<Image>().DOKill();
        // smoke2 starts fading 0.3 s late, so the grandpa image begins its 0.8 s fade-in about 2.1
        // s after the drop.
        smoke2.GetComponent<Image>().DOFade(0, 1.8f).SetEase(Ease.InQuad).SetDelay(0.3f).OnComplete(() =>
        {
            grandpa.gameObject.SetActive(true);
            grandpa.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            grandpa.GetComponent<Image>().DOKill();
            grandpa.GetComponent<Image>().DOFade(1, 0.8f).SetEase(Ease.InQuad);
        });
        return true;
    }

    public GameObject btnGo;
    public Sprite spriteGo;
    public DragItem dragItemGo;

    public RectTransform[] beetarget1;
    public RectTransform[] beetarget2;
    public RectTransform beestart;
    public Bee[] bees;

    public Bee grandPa;
    public Transform grandPaTarget;
    public Transform grandPaStart;
    public void ClickGrandPa()
    {
        if (!canInput) return;
        // Works once per round: after isInSafe is set, further clicks are ignored until Open.
        if (isInSafe) return;
        canInput = false;
        // Input reopens when grandPa reaches grandPaTarget, not after the return walk started in
        // this callback.
        grandPa.GoTo(grandPaTarget.position, () =>
        {
            canInput = true;
            isInSafe = true;
            SetIndex(child, 6);
            grandPa.GoTo(grandPaStart.position, null);
        });
    }



    public RectTransform childRoot;
    public RectTransform ChildStart;
    public RectTransform ChildPoint1;
    public RectTransform ChildPoint2;
    public RectTransform ChildPoint3;
    public RectTransform ChildPoint4;
    public void GetGo()
    {
        btnGo.SetActive(false);
        TipPanel.ins.Show(spriteGo, () =>
        {
            DragItemRoot.ins.AddItem(dragItemGo);
        });
    }
    public bool UseGo()
    {
        // Accepts the drop whenever input is open and shows btnGo again.
        if (!canInput) return false;
        btnGo.gameObject.SetActive(true);
        return true;
    }

    /// <summary>
    /// beetarget1 and beetarget2 must each have at least bees.Length entries. Each bee is
    /// reparented to its target, placed at beestart and flown there. Each arrival while isInSafe is
    /// false sets pose 3 and calls ShowFail, once per bee.
    /// </summary>
    public void CreateBee()
    {
        for (int i = 0; i < bees.Length; i++)
        {
            RectTransform target;
            if (isInSafe) target = beetarget2[i];
            else target = beetarget1[i];
            bees[i].transform.SetParent(target);
            bees[i].transform.position = beestart.transform.position;
            bees[i].gameObject.SetActive(true);
            bees[i].GoTo(target.position, () =>
            {
                if (!isInSafe)
                {
                    SetIndex(child, 3);
                    ShowFail();
                }
            });

        }
    }

    public void GoHome()
    {
        if (!canInput) return;
        canInput = false;
        // Both pan buttons stay hidden and canInput stays false, because the round ends in ShowWin
        // or ShowFail.
        leftBtn.gameObject.SetActive(false);
        rightBtn.gameObject.SetActive(false);
        if (isInSafe)
        {
            SetIndex(child, 2);
        }
        else
        {
            SetIndex(child, 1);
        }
        // Safe timeline: 2 s to ChildPoint1, 2 s to ChildPoint2, 0.5 s pan to 0, then a 4 s path
        // through ChildPoint3 and ChildPoint4 while shrinking to half size. That is 8.5 s before
        // ShowWin.
        childRoot.DOMove(ChildPoint1.position, 2).OnComplete(() =>
        {
            if (isInSafe)
            {

                childRoot.DOMove(ChildPoint2.position, 2).OnComplete(() =>
                {

                    float temp = 1;
                    DOTween.To(() => temp, x => temp = x, 0, 0.5f).SetEase(Ease.InOutQuad).OnUpdate(() =>
                    {
                        scrollbar.value = temp;
                    }).OnComplete(() =>
                    {
                        Vector3[] pos = new Vector3[] { ChildPoint3.position, ChildPoint4.position };
                        childRoot.DOPath(pos, 4, PathType.Linear);
                        childRoot.DOScale(0.5f, 4).OnComplete(() =>
                        {
                            SetIndex(child, 8);
                            ShowWin();
                        }).SetEase(Ease.InCubic);
                    });
                }).SetEase(Ease.Linear);
                //走回家
            }
            else
            {
                ///到达蜂巢
                SetIndex(child, 0);
            }
            // Runs on both branches as soon as ChildPoint1 is reached; when safe, the bees fly to
            // beetarget2 and their callbacks do nothing.
            CreateBee();

        }).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Open shows door again.
    /// </summary>
    public void OpenDoor()
    {
        door.SetActive(false);
    }
}
