/*
 * Runs a timed scene in which a car drives toward a spot, and on arrival an oil sequence ends the
 * round in failure unless the car was stopped first. Open resets tweens, timers, poses and
 * buttons, then starts three independent animations: the car's two-leg drive, the child's walk out
 * and back, and the rolling ball. Items are collected from scene buttons into the drag bar through
 * the tip panel. An accepted UseYJS stops the car and schedules a win, while clicking the
 * signboard knocks the car and then starts the oil sequence. CanclickZhaopai and isFail are the
 * shared flags that keep these paths from overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Room1_10 : BaseRoom
{
    public static Room1_10 ins;
    public Transform carMove;
    public Transform startCarmove;
    public Transform carMoveTarget1;
    public Transform carMoveTarget2;
    public Transform oil;
    public GameObject[] oils;
    public Transform child; //小孩
    public Transform childStart; //小孩出生点
    public Transform childRight; //右边
    public GameObject[] childs;
    public Transform YJSsit;
    public Transform zhaoPai;
    public Transform zhaoPaiHit;
    public Transform zhaoPaiStart;
    public Transform zhaoPaiPos1;
    public Transform zhaoPaiPos2;
    /// <summary>
    /// Set at the end of each TouchOil run; while true, later runs skip the fail handling, so the
    /// round fails only once.
    /// </summary>
    public bool isFail;
    public Transform ball;
    public Transform ballStart;
    public Transform ballEnd;
    public Transform handBallPoint;
    public GameObject btnFootball;
    public Sprite spriteFootball;
    public DragItem dragItemFootball;
    /// <summary>
    /// True once the football is with the child; a second UseFootBall is refused, and GetFootball
    /// ignores clicks on the button now shown as the held ball.
    /// </summary>
    bool usedFootBall = false;
    public GameObject btnYJS;
    public Sprite spritebtnYJS;
    public DragItem dragItembtnYJS;
    public GameObject btnP1;
    public Sprite spritebtnP1;
    public DragItem dragItembtnP1;
    public GameObject btnP2;
    public Sprite spritebtnP2;
    public DragItem dragItembtnP2;
    public GameObject btnP3;
    public Sprite spritebtnP3;
    public DragItem dragItembtnP3;

    /// <summary>
    /// Cleared when the oil sequence starts or the signboard is clicked; UseYJS and ClickZhaoPai
    /// both refuse while it is false, and Open sets it back.
    /// </summary>
    bool CanclickZhaopai = true;
    public override void Open()
    {
        base.Open();
        ins = this;
        // Tweens, the oil coroutine and the signboard-hit timer from an earlier run are stopped
        // first so none of their callbacks fire into the reset scene; stopping by name matches the
        // StartCoroutine("TouchOil") calls.
        ball.DOKill();
        StopCoroutine("TouchOil");
        TimerManager.Destroy("WaitzhaoPaiHit");
        carMove.DOKill();
        zhaoPai.DOKill();
        ball.DOKill();
        // Position and scale are restored before StartCarmove so the 8-second first leg always
        // starts from the same place.
        carMove.position = startCarmove.position;
        carMove.localScale = startCarmove.localScale;
        StartCarmove();
        SetIndex(childs, 0);
        SetIndex(oils, -1);
        child.transform.position = childStart.position;
        child.transform.localScale = Vector3.one;
        ball.transform.position = ballStart.position;
        StartPlayer();
        StartBall();
        usedFootBall = false;
        btnYJS.SetActive(true);
        YJSsit.gameObject.SetActive(false);
        btnP1.gameObject.SetActive(true);
        btnP2.gameObject.SetActive(true);
        btnP3.gameObject.SetActive(true);
        zhaoPaiHit.gameObject.SetActive(false);
        CanclickZhaopai = true;
        zhaoPai.transform.position = zhaoPaiStart.transform.position;
        zhaoPai.transform.rotation = zhaoPaiStart.transform.rotation;
        zhaoPai.transform.localScale = zhaoPaiStart.transform.localScale;
        isFail = false;
        btnFootball.gameObject.SetActive(true);
    }

    public void StartPlayer()
    {
        // The child walks right for 3.7 s, switches to pose 3 on arrival, waits 0.4 s, then walks
        // back linearly for another 3.7 s.
        child.transform.DOMove(childRight.transform.position, 3.7f).OnComplete(() =>
        {
            SetIndex(childs, 3);
            child.transform.DOMove(childStart.transform.position, 3.7f).SetDelay(0.4f).SetEase(Ease.Linear).OnComplete(() =>
           {
                   //然后坐回人原本的位置上
                   child.transform.localScale = Vector3.one;
           }).OnStart(() =>
           {
               // OnStart fires after the 0.4 s delay, so the mirrored scale and pose 0 appear only
               // once the return walk actually begins.
               child.transform.localScale = new Vector3(-1, 1, 1);
               SetIndex(childs, 0);

           }).SetEase(Ease.Linear);
        }).SetEase(Ease.Linear);
    }

    public void StartCarmove()
    {
        // Scale and move run side by side for 8 s so the car grows as it approaches; only the move
        // tween carries the callback for the second leg.
        carMove.DOScale(carMoveTarget1.localScale, 8f).SetEase(Ease.Linear);
        carMove.DOMove(carMoveTarget1.position, 8f).SetEase(Ease.Linear).OnComplete(() =>
     {
         carMove.DOScale(carMoveTarget2.localScale, 3f).SetEase(Ease.Linear);
         // Starting TouchOil here makes reaching the first target the trigger for failure; killing
         // the car's tweens before the 8 s are up keeps this callback from running.
         StartCoroutine("TouchOil");
         carMove.DOMove(carMoveTarget2.position, 3f).SetEase(Ease.Linear);

     });
    }
    public void StartBall()
    {
        // The ball rolls to its end point in 4 s while turning once; FastBeyond360 makes the -360
        // rotation spin fully instead of ending where it started.
        ball.DOMove(ballEnd.position, 4).SetEase(Ease.Linear);
        ball.DOLocalRotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360).SetEase(Ease.Linear);
    }

    public IEnumerator TouchOil()
    {
        // Clearing this first closes the YJS and signboard paths as soon as the oil starts.
        CanclickZhaopai = false;
        // Four oil frames 0.1 s apart, about 0.4 s in all, before the child switches to pose 2.
        yield return new WaitForSeconds(0.1f);
        SetIndex(oils, 0);
        yield return new WaitForSeconds(0.1f);
        SetIndex(oils, 1);
        yield return new WaitForSeconds(0.1f);
        SetIndex(oils, 2);
        yield return new WaitForSeconds(0.1f);
        SetIndex(oils, 3);
        SetIndex(childs, 2);
        // Only the first run fails the round: it cancels a pending YJS win timer so win and fail
        // cannot both show, drops the ball with a bounce if the child holds it, then calls
        // ShowFail.
        if (!isFail)
        {
            TimerManager.Destroy("delayYJSWin");
            if (usedFootBall)
            {
                ball.DOLocalMoveY(-400, 0.5f).SetEase(Ease.OutBounce);
            }
            ShowFail();
        }
        isFail = true;
    }

    public bool UseFootBall()
    {
        // Refused after the first use; otherwise the ball and child freeze mid-animation, the
        // child takes pose 1, and the football button is reactivated at handBallPoint as the held
        // ball.
        if (usedFootBall)
        {
            return false;
        }
        ball.DOKill();
        child.DOKill();
        SetIndex(childs, 1);
        btnFootball.SetActive(true);
        btnFootball.transform.position = handBallPoint.position;
        usedFootBall = true;
        return true;
    }

    public void GetFootball()
    {
        // Ignored once the football is with the child, because the same button is then reused as
        // the ball in hand.
        if (usedFootBall)
        {
            return;
        }
        btnFootball.SetActive(false);
        // The drag item is added only from the tip panel's callback, after the sprite has been
        // shown.
        TipPanel.ins.Show(spriteFootball, () =>
        {
            DragItemRoot.ins.AddItem(dragItemFootball);
        });
    }

    /// <summary>
    /// GetYJS, GetP1, GetP2 and GetP3 share one pattern: hide the scene button, show its sprite,
    /// and add the matching drag item from the callback.
    /// </summary>
    public void GetYJS()
    {
        btnYJS.SetActive(false);
        TipPanel.ins.Show(spritebtnYJS, () =>
      {
          DragItemRoot.ins.AddItem(dragItembtnYJS);
      });
    }

    public bool UseYJS()
    {
        // Accepted only before the oil starts or the signboard is clicked; killing the car here
        // stops the first leg from completing, so the car never starts TouchOil.
        if (!CanclickZhaopai)
        {
            return false;
        }
        carMove.DOKill();
        YJSsit.gameObject.SetActive(true);
        // The win follows 1 s later under the name delayYJSWin, which TouchOil destroys if the oil
        // starts within that second; the child freezes in pose 1 first.
        TimerManager.AddDelayTimer("delayYJSWin", 1, (args) =>
        {
            child.DOKill();
            SetIndex(childs, 1);
            ShowWin();
        });
        return true;
    }

    public void GetP1()
    {
        btnP1.SetActive(false);
        TipPanel.ins.Show(spritebtnP1, () =>
     {
         DragItemRoot.ins.AddItem(dragItembtnP1);
     });
    }

    public void GetP2()
    {
        btnP2.SetActive(false);
        TipPanel.ins.Show(spritebtnP2, () =>
     {
         DragItemRoot.ins.AddItem(dragItembtnP2);
     });
    }

    public void GetP3()
    {
        btnP3.SetActive(false);
        TipPanel.ins.Show(spritebtnP3, () =>
     {
         DragItemRoot.ins.AddItem(dragItembtnP3);
     });
    }

    public void ClickZhaoPai()
    {
        // The signboard can be clicked once per round, and not after the oil has started.
        if (!CanclickZhaopai)
        {
            return;
        }
        CanclickZhaopai = false;
        SetIndex(childs, 3);
        child.DOKill();
        // The signboard flies for 0.5 s to the car's position at click time; the car is stopped
        // only when it lands, so it keeps moving during the flight.
        zhaoPai.DOMove(carMove.position, 0.5f).OnComplete(() =>
     {
         carMove.DOKill();
         SetIndex(childs, 2);
         zhaoPaiHit.gameObject.SetActive(true);
         // The hit sprite flashes for 0.1 s under a named timer that Open can cancel.
         TimerManager.AddDelayTimer("WaitzhaoPaiHit", 0.1f, (args) =>
         {
             zhaoPaiHit.gameObject.SetActive(false);
         });
         zhaoPai.DOMove(zhaoPaiPos1.position, 0.3f);
         zhaoPai.DOScale(zhaoPaiPos1.localScale, 0.3f);
         // Move, scale and rotate all last 0.3 s, so the rotation callback runs after all three
         // finish; it starts the oil sequence while the signboard settles at zhaoPaiPos2 over 0.2
         // s.
         zhaoPai.DORotate(zhaoPaiPos1.eulerAngles, 0.3f).OnComplete(() =>
         {
             StartCoroutine("TouchOil");
             zhaoPai.DOMove(zhaoPaiPos2.position, 0.2f);
             zhaoPai.DOScale(zhaoPaiPos2.localScale, 0.2f);
             zhaoPai.DORotate(zhaoPaiPos2.eulerAngles, 0.2f);
         });
     });
    }
}
