/*
 * Drives one puzzle room. A three-stop panorama is scrolled by buttons, a box yields a knife and
 * then a fork, and the cake taken from the table must reach the child. The fork on that cake
 * reveals a game stick, whose joystick picks a gift and confirms it for a win or a fail. Open
 * resets every piece of state and sets the static ins, so drag items reach this room through ins
 * only after Open. The shared canInput flag blocks input while a scroll runs and stays false after
 * a win or fail.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Room1_8 : BaseRoom
{
    public static Room1_8 ins;
    public Scrollbar scrollbar;
    public GameObject leftBtn;
    public GameObject rightBtn;
    public bool canInput;
    public Transform zhongBai;
    public GameObject boxOpen;
    public GameObject boxClose;
    public GameObject boxOpenWithItem;
    public GameObject doorUpOpen;
    public GameObject doorUpClose;
    public GameObject doorDownOpen;
    public GameObject doorDownClose;
    public Transform ChildRoot;

    public GameObject[] midChilds;
    public GameObject[] leftChilds;
    public GameObject[] rightChilds;
    public GameObject[] didis;
    public GameObject didiCake;
    /// <summary>
    /// Items still in the box, starting at 2: 2 means the knife comes next, 1 the fork, and 0 means
    /// empty.
    /// </summary>
    int boxitemCount;

    // 餐具
    public Sprite spriteKnife;
    public DragItem dragItemKnife;
    public Sprite spriteFork;
    public DragItem dragItemFork;

    // 蛋糕
    public GameObject cake;
    public Sprite spriteCake;
    public DragItem dragItemake;

    // 游戏棒
    public GameObject gameboyStick;
    public Sprite spriteGameboyStick;
    public DragItem dragItemGameboyStick;
    public GameObject gameboyRoot;
    public GameObject openGift;
    public GameObject closeGift;
    public GameObject Secondkuang;
    
    public override void Open()
    {
        base.Open();
        ins = this;
        scrollbar.value = 0.5f;

        zhongBai.DOKill();
        zhongBai.eulerAngles = new Vector3(0, 0, -5);
        // Swings the pendulum between -5° and +5°, one second per direction, forever.
        zhongBai.DORotate(new Vector3(0, 0, 5), 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);

        doorUpOpen.SetActive(false);
        doorUpClose.SetActive(true);
        doorDownOpen.SetActive(false);
        doorDownClose.SetActive(true);

        boxOpen.SetActive(false);
        boxClose.SetActive(true);
        boxOpenWithItem.SetActive(false);
        boxitemCount = 2;

        rightBtn.gameObject.SetActive(true);
        leftBtn.gameObject.SetActive(true);

        canInput = true;

        SetIndex(didis, 0);
        SetIndex(midChilds, 0);
        SetIndex(leftChilds, 0);
        SetIndex(rightChilds, 0);

        didiCake.gameObject.SetActive(false);
        cake.gameObject.SetActive(true);

        gameboyStick.SetActive(false);

        openGift.SetActive(true);
        closeGift.SetActive(false);
        // The colour is reset to opaque white before the fade starts, so a reopened room starts
        // visible. Each loop then fades to transparent over 0.5 s and restarts, which makes the
        // gift blink.
        openGift.GetComponent<Image>().color = Color.white;
        openGift.GetComponent<Image>().DOKill();
        openGift.GetComponent<Image>().DOFade(0, 0.5f).SetLoops(-1).SetEase(Ease.InQuad);
        closeGift.GetComponent<Image>().color = Color.white;
        closeGift.GetComponent<Image>().DOKill();
        closeGift.GetComponent<Image>().DOFade(0, 0.5f).SetLoops(-1).SetEase(Ease.InQuad);

        gameboyRoot.SetActive(false);
    }

    /// <summary>
    /// Tweens a local copy of the scrollbar value down by 0.5 and writes it back on every update,
    /// for example 0.5 → 0. Both buttons stay hidden until the tween ends. Afterwards each end
    /// hides the button that would scroll past it, so the value stays on the stops 0, 0.5 and 1.
    /// </summary>
    public void LeftBtnClick()
    {
        if(canInput == false)
        {
            return;
        }
        canInput = false;
        rightBtn.gameObject.SetActive(false);
        leftBtn.gameObject.SetActive(false);
        float temp = scrollbar.value;
        float target = scrollbar.value - 0.5f;
        DOTween.To(() => temp, (x) => 
        {
            temp = x;
        }, target, 0.5f).SetEase(Ease.InOutQuad).OnUpdate(() => 
        {
            scrollbar.value = temp;
        }).OnComplete(() => 
        {
            rightBtn.gameObject.SetActive(scrollbar.value < 0.9f);
            leftBtn.gameObject.SetActive(scrollbar.value > 0.1f);
            canInput = true;
        });
    }

    /// <summary>
    /// Mirror of LeftBtnClick. From 0.5 the value goes to 1; since 1 ≥ 0.9, only the left button
    /// returns.
    /// </summary>
    public void RightBtnClick()
    {
        if (canInput == false)
        {
            return;
        }
        rightBtn.gameObject.SetActive(false);
        leftBtn.gameObject.SetActive(false);
        canInput = false;
        rightBtn.gameObject.SetActive(false);

        float temp = scrollbar.value;
        float target = scrollbar.value + 0.5f;
        DOTween.To(() => temp, (x) =>
        {
            temp = x;
        }, target, 0.5f).SetEase(Ease.InOutQuad).OnUpdate(() =>
        {
            scrollbar.value = temp;
        }).OnComplete(() =>
        {
            rightBtn.gameObject.SetActive(scrollbar.value < 0.9f);
            leftBtn.gameObject.SetActive(scrollbar.value > 0.1f);
            canInput = true;
        });
    }

    /// <summary>
    /// Trace from a closed box holding 2 items. The first click opens it showing the item. The
    /// second takes the knife (count 1), and the third takes the fork (count 0) and shows the empty
    /// open box. From then on, each click just toggles open and closed.
    /// </summary>
    public void ChangeBox()
    {
        if(boxitemCount > 0 && boxClose.activeSelf)
        {
            // The count is above zero in this branch, so this condition is false and the plain
            // open box stays hidden.
            boxOpen.SetActive(!boxOpen.activeSelf && boxitemCount == 0);
            boxClose.SetActive(!boxClose.activeSelf);
            boxOpenWithItem.SetActive(!boxOpenWithItem.activeSelf && boxitemCount != 0);
        }
        else if(boxitemCount == 2)
        {
            // 得到刀子
            GetKnife();
        }
        else if (boxitemCount == 1)
        {
            // 得到叉子
            GetFork();
            boxOpen.SetActive(true);
            boxOpenWithItem.SetActive(false);
        }
        else
        {
            boxOpen.SetActive(!boxOpen.activeSelf);
            boxOpenWithItem.SetActive(false);
            boxClose.SetActive(!boxClose.activeSelf);
        }
    }

    public void ChangeUpdoor()
    {
        doorUpOpen.SetActive(!doorUpOpen.activeSelf);
        doorUpClose.SetActive(!doorUpClose.activeSelf);
    }

    public void ChangeDowndoor()
    {
        doorDownOpen.SetActive(!doorDownOpen.activeSelf);
        doorDownClose.SetActive(!doorDownClose.activeSelf);
    }

    public void GetKnife()
    {
        // The count drops at once, but the item is added to the inventory only after the tip
        // panel's callback fires.
        boxitemCount--;
        TipPanel.ins.Show(spriteKnife, () =>
        {
            DragItemRoot.ins.AddItem(dragItemKnife);
        });
    }

    public bool UseKnife()
    {
        return false;
    }

    public void GetFork()
    {
        boxitemCount--;
        TipPanel.ins.Show(spriteFork, () =>
        {
            DragItemRoot.ins.AddItem(dragItemFork);
        });
    }

    /// <summary>
    /// Succeeds only after UseCakeCorrect has placed the cake. It then switches the child's state
    /// to 1 and reveals the game stick.
    /// </summary>
    public bool UseFork()
    {
        // 蛋糕 - 叉子
        if (didiCake.activeSelf)
        {
            SetIndex(didis, 1);
            gameboyStick.SetActive(true);
            return true;
        }
        return false;
    }

    public void GetCake()
    {
        cake.gameObject.SetActive(false);
        TipPanel.ins.Show(spriteCake, () =>
        {
            DragItemRoot.ins.AddItem(dragItemake);
        });
    }

    /// <summary>
    /// Leads to a failure. It returns false without acting if input is already locked, for example
    /// during a scroll or after an ending.
    /// </summary>
    public bool UseCakeWrong()
    {
        if(canInput == false)
        {
            return false;
        }
        canInput = false;
        SetIndex(midChilds, 3);
        SetIndex(leftChilds, 1);
        SetIndex(rightChilds, 1);
        ShowFail();
        return true;
    }

    /// <summary>
    /// Always accepted. The cake shown beside the child is what UseFork checks.
    /// </summary>
    public bool UseCakeCorrect()
    {
        didiCake.gameObject.SetActive(true);
        return true;
    }

    public void ClickGift()
    {
        if (canInput == false)
        {
            return;
        }
        canInput = false;
        Vector3 startPos = ChildRoot.transform.position;
        // Shakes for 1 s with strength 10, vibrato 30 and randomness 90. The start position is
        // then restored before the fail state, and canInput stays false.
        ChildRoot.DOShakePosition(1, 10, 30, 90).OnComplete(() => 
        {
            ChildRoot.transform.position = startPos;
            SetIndex(midChilds, 1);
            SetIndex(leftChilds, 1);
            SetIndex(rightChilds, 1);
            ShowFail();
        });
    }

    public void GetGameboyStick()
    {
        gameboyStick.gameObject.SetActive(false);
        TipPanel.ins.Show(spriteGameboyStick, () =>
        {
            DragItemRoot.ins.AddItem(dragItemGameboyStick);
        });
    }

    /// <summary>
    /// Shows the joystick only while input is unlocked. It does not lock input itself.
    /// </summary>
    public bool UseGameboyStick()
    {
        if (canInput == false)
        {
            return false;
        }
        gameboyRoot.SetActive(true);
        return true;
    }

    /// <summary>
    /// Up selects the open gift and Down selects the closed one. JoyStickO reads which is active.
    /// </summary>
    public void JoyStickUp()
    {
        openGift.gameObject.SetActive(true);
        closeGift.gameObject.SetActive(false);
    }

    public void JoyStickDown()
    {
        openGift.gameObject.SetActive(false);
        closeGift.gameObject.SetActive(true);
    }

    /// <summary>
    /// Cancels a pending confirmation by hiding the second frame.
    /// </summary>
    public void JoyStickX()
    {
        if(Secondkuang.activeSelf)
        {
            Secondkuang.SetActive(false);
        }
    }

    /// <summary>
    /// The first press shows the confirmation frame, and a second press commits. The open gift ends
    /// in a fail and the closed one in a win, and either way input is locked.
    /// </summary>
    public void JoyStickO()
    {
        if (Secondkuang.activeSelf == false)
        {
            Secondkuang.SetActive(true);
        }
        else if(openGift.gameObject.activeSelf)
        {
            canInput = false;
            SetIndex(midChilds, 3);
            SetIndex(leftChilds, 1);
            SetIndex(rightChilds, 1);
            ShowFail();
        }
        else
        {
            canInput = false;
            SetIndex(midChilds, 2);
            SetIndex(leftChilds, 2);
            SetIndex(rightChilds, 2);
            ShowWin();
        }
    }
}
