/*
 * Runs a room with three outcomes, each starting from Open's reset: HitKid plays Hit and loses,
 * ClickBall plays ChaseBall and loses, and UseMop, called by the Mop drag item, plays Mop and then
 * CXKDance and wins. Open stops every named coroutine and tween, puts the pose arrays back at 0,
 * and restarts two endless loops: stickBall along its waypoints and MainStick pacing left and
 * right. hitIndex is shared by the three entry methods as a one-shot lock, so only the first
 * action of an opening counts. GetMopItem hides MainStick and offers the mop item.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Room1_5 : BaseRoom
{
    public static Room1_5 ins;
    public GameObject[] LeftKid;
    public GameObject[] MidKid;
    public GameObject[] RightKid;
    public GameObject[] child;
    public Transform[] ballTransforms;
    public Transform ball;
    public Transform stickBall;
    public Transform[] stickBallPath;
    public Transform MainStick;
    public Transform MainStickMoveLeft;
    public Transform MainStickMoveRight;
    public Transform MopObj;
    public Transform MopLeft;
    public Transform MopRight;
    public BaseRoom nextRoom;
    public Transform faZhenRoot;
    public Transform faZhenEff;
    Sequence sequence;
    Sequence Mopsequence;
    public RectTransform m_Root;
    public Sprite spriteMop;
    public DragItem dragItemMop;
    public GameObject[] CXKs;
    public Transform CXKDefault;
    public Transform CXKStart;
    public Transform CXKEnd;
    public Transform[] CXKBallpoints;
    /// <summary>
    /// -1 until an action is taken; HitKid stores the chosen kid, UseMop 4 and ClickBall 5, and any
    /// value other than -1 refuses further actions.
    /// </summary>
    public int hitIndex = -1;

    public Transform[] dropBannpath;

    /// <summary>
    /// Shows only the element at index; -1 or an index past the end hides every element.
    /// </summary>
    public void SetIndex(GameObject[] gameObjects, int index)
    {
        for (int i = 0; i < gameObjects.Length; i++)
        {
            gameObjects[i].SetActive(index == i);
        }
    }

    /// <summary>
    /// Snaps the ball to an anchor point without tweening; Mop uses index 10, so the array needs at
    /// least 11 entries.
    /// </summary>
    public void SetBall(int index)
    {
        ball.transform.position = ballTransforms[index].position;
    }

    public override void Open()
    { 
        base.Open();
        ins = this;
        // Killing without completing keeps old callbacks from firing into this run; stickBall must
        // be killed before its endless loop restarts, or two loops would drive it at once.
        ball.DOKill(false);
        m_Root.DOKill(false);
        CXKDefault.DOKill(false);
        faZhenRoot.DOKill(false);
        stickBall.DOKill(false);
        // Only coroutines started by these names can be stopped this way, which matches how they
        // are started.
        StopCoroutine("Hit");
        StopCoroutine("Mop");
        StopCoroutine("CXKDance");
        StopCoroutine("ChaseBall");
        SetIndex(LeftKid, 0);
        SetIndex(MidKid, 0);
        SetIndex(RightKid, 0);
        SetIndex(child, 0);
        SetIndex(CXKs, 0);
        faZhenEff.gameObject.SetActive(false);
        CXKDefault.transform.position = CXKStart.transform.position;
        faZhenRoot.localScale = Vector3.zero;
        SetBall(0);
        hitIndex = -1;
        m_Root.anchoredPosition3D = new Vector3(-97.3f, -212f, 0);
        Vector3[] paths = new Vector3[stickBallPath.Length];
        for (int i = 0; i < stickBallPath.Length; i++)
        {
            paths[i] = stickBallPath[i].position;
        }
        // Endless loop along the waypoints, one lap every 2 s at constant speed.
        stickBall.DOPath(paths, 2, PathType.Linear, PathMode.Full3D, 10).SetLoops(-1).SetEase(Ease.Linear);

        MainStick.gameObject.SetActive(true);
        if (sequence != null)
        {
            sequence.Kill();
        }
        MainStick.transform.position = MainStickMoveRight.position;
        MainStick.localScale = new Vector3(1, 1, 1);
        MopObj.gameObject.SetActive(false);
        if (Mopsequence != null)
        {
            Mopsequence.Kill();
        }
        MopObj.transform.position = MopLeft.position;
        MopObj.localScale = new Vector3(1, 1, 1);
        sequence = DOTween.Sequence();
        // MainStick walks to the left point in 2 s, mirrors by setting x scale to -1, walks back
        // in 2 s and unmirrors; the pair repeats endlessly after a 0.5 s delay.
        sequence.Append(MainStick.DOMove(MainStickMoveLeft.position, 2).OnComplete(() =>
        {
            MainStick.localScale = new Vector3(-1, 1, 1);
        }));
        sequence.Append(MainStick.DOMove(MainStickMoveRight.position, 2).OnComplete(() =>
        {
            MainStick.localScale = new Vector3(1, 1, 1);
        }));
        sequence.Play().SetLoops(-1).SetDelay(0.5f);
    }


    public void HitKid(int index)
    {
        if (hitIndex != -1)
        {
            return;
        }
        hitIndex = index;
        StartCoroutine("Hit");
    }

    public IEnumerator Hit()
    {
        yield return new WaitForSeconds(0.5f);
        SetIndex(child, 1);
        SetBall(1);
        yield return new WaitForSeconds(0.5f);
        SetIndex(child, 2);
        SetBall(2);
        // Kids 0 and 2 mirror each other (ball to point 3 or 4, then to 5, 0.7 s in all), kid 1
        // sends it straight to point 5 in 0.5 s, and any other value goes to the shared ending.
        if (hitIndex == 0)
        {
            ball.DOMove(ballTransforms[3].position, 0.3f).OnComplete(() =>
            {
                SetIndex(LeftKid, 1);
            });
            yield return new WaitForSeconds(0.7f);
            SetIndex(LeftKid, 2);
            SetIndex(MidKid, 1);
            ball.DOMove(ballTransforms[5].position, 0.2f).OnComplete(() =>
            {
                SetIndex(LeftKid, 0);
                SetIndex(MidKid, 0);
            });
        }
        if (hitIndex == 2)
        {
            ball.DOMove(ballTransforms[4].position, 0.3f).OnComplete(() =>
            {
                SetIndex(RightKid, 1);
            });
            yield return new WaitForSeconds(0.7f);
            SetIndex(RightKid, 2);
            SetIndex(MidKid, 2);
            ball.DOMove(ballTransforms[5].position, 0.2f).OnComplete(() =>
            {
                SetIndex(RightKid, 0);
                SetIndex(MidKid, 0);
            });
        }
        if (hitIndex == 1)
        {
            ball.DOMove(ballTransforms[5].position, 0.3f).OnComplete(() =>
            {
            });
            yield return new WaitForSeconds(0.5f);
        }

        // Shared ending: the ball snaps to point 6, flies through points 7 to 9 in 0.8 s, and 0.3
        // s into that flight child pose 3 and the fail timer start.
        yield return new WaitForSeconds(0.5f);
        SetIndex(MidKid, 3);
        SetBall(6);
        yield return new WaitForSeconds(0.1f);
        SetIndex(MidKid, 4);
        Vector3[] path = new Vector3[] { ballTransforms[7].position, ballTransforms[8].position, ballTransforms[9].position };
        ball.DOPath(path, 0.8f, PathType.Linear, PathMode.Full3D, 10);
        yield return new WaitForSeconds(0.3f);
        SetIndex(child, 3);
        ShowFail();
    }

    public void ShowFail()
    {
        TimerManager.AddDelayTimer("Room1_5fail", 1, (args) =>
        {
             UIManager.CreatePanel<FailPanel>();
        });
    }

    public void ShowWin()
    {
        TimerManager.AddDelayTimer("Room1_5success", 1, (args) =>
         {
             UIManager.CreatePanel<SuccessPanel>();
         });
    }

    public void GetMopItem()
    {
        MainStick.gameObject.SetActive(false);
        TipPanel.ins.Show(spriteMop, () =>
        {
            DragItemRoot.ins.AddItem(dragItemMop);
        });
    }

    /// <summary>
    /// A refusal here tells the Mop item not to destroy itself.
    /// </summary>
    public bool UseMop()
    {
        if (hitIndex != -1)
        {
            return false;
        }
        hitIndex = 4;
        StartCoroutine("Mop");
        return true;

    }

    /// <summary>
    /// Timeline: poses switch at 0.1 s; the mop makes two 2 s round trips after a 0.5 s delay;
    /// faZhenRoot grows from zero scale over 4 s, then CXKDefault walks for 2 s, so the ball's
    /// spins and the dance begin about 6 s in.
    /// </summary>
    public IEnumerator Mop()
    {
        faZhenRoot.localScale = Vector3.zero;
        faZhenEff.gameObject.SetActive(false);
        CXKDefault.transform.position = CXKStart.transform.position;
        yield return new WaitForSeconds(0.1f);
        SetIndex(child, 4);
        SetIndex(CXKs, 0);
        Mopsequence = DOTween.Sequence();
        Mopsequence.Append(MopObj.DOMove(MopRight.position, 1).OnComplete(() =>
        {
            MopObj.localScale = new Vector3(-1, 1, 1);
        }));
        Mopsequence.Append(MopObj.DOMove(MopLeft.position, 1).OnComplete(() =>
        {
            MopObj.localScale = new Vector3(1, 1, 1);
        }));
        Mopsequence.Play().SetLoops(2).SetDelay(0.5f);
        ball.DOMove(ballTransforms[10].position, 0.5f).SetEase(Ease.OutBounce);
        faZhenRoot.DOScale(Vector3.one, 4).OnComplete(
         () =>
         {
             faZhenEff.gameObject.SetActive(true);
             CXKDefault.DOMove(CXKEnd.transform.position, 2).OnComplete(
              () =>
              {
                  SetIndex(CXKs, 1);
                  SetIndex(child, 9);
                  ball.DOMove(CXKBallpoints[0].position, 0.8f).OnComplete(() =>
                 {
                     ball.DOLocalRotate(new Vector3(0,0, 360), 0.5f, RotateMode.FastBeyond360).OnComplete(() =>
                     {
                         // The first spin ends at 360 degrees; resetting to zero lets the second
                         // tween to 360 make another full turn.
                         ball.eulerAngles = Vector3.zero;
                         ball.DOLocalRotate(new Vector3(0,0,360), 0.5f, RotateMode.FastBeyond360).OnComplete(() => 
                         {
                             StartCoroutine("CXKDance");
                         })
                         .SetEase(Ease.Linear);
                     }).SetEase(Ease.Linear);
                 });

              });
         });
    }

    /// <summary>
    /// The ball alternates between points 1 and 2 seven times, 0.3 s each, as CXKs cycles poses 2,
    /// 3 and 4; it then reaches point 3, jumps to 4, and flies along points 5 to 11 in 1 s.
    /// </summary>
    public IEnumerator CXKDance()
    {
        ball.DOMove(CXKBallpoints[1].position, 0.3f);
        SetIndex(CXKs, 2);
        yield return new WaitForSeconds(0.3f);
        ball.DOMove(CXKBallpoints[2].position, 0.3f);
        SetIndex(CXKs, 3);
        yield return new WaitForSeconds(0.3f);
        ball.DOMove(CXKBallpoints[1].position, 0.3f);
        SetIndex(CXKs, 4);
        yield return new WaitForSeconds(0.3f);
        ball.DOMove(CXKBallpoints[2].position, 0.3f);
        SetIndex(CXKs, 3);
        yield return new WaitForSeconds(0.3f);
        ball.DOMove(CXKBallpoints[1].position, 0.3f);
        SetIndex(CXKs, 4);
        yield return new WaitForSeconds(0.3f);
        ball.DOMove(CXKBallpoints[2].position, 0.3f);
        SetIndex(CXKs, 3);
        yield return new WaitForSeconds(0.3f);
        ball.DOMove(CXKBallpoints[1].position, 0.3f);
        SetIndex(CXKs, 4);
        yield return new WaitForSeconds(0.3f);

        ball.DOMove(CXKBallpoints[3].position, 0.2f).OnComplete(() => 
        {
            ball.transform.position = CXKBallpoints[4].position;
        });
        SetIndex(CXKs, 5);
        yield return new WaitForSeconds(0.2f);

        SetIndex(CXKs, 6);
        Vector3[] path = new Vector3[] { CXKBallpoints[5].position, CXKBallpoints[6].position, CXKBallpoints[7].position, CXKBallpoints[8].position, CXKBallpoints[9].position, CXKBallpoints[10].position, CXKBallpoints[11].position };
        ball.DOPath(path, 1, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.1f);
        SetIndex(CXKs, 7);
        yield return new WaitForSeconds(0.2f);
        // Kids react right, middle, left 0.2 s apart; the win starts 0.9 s after the path begins,
        // before the 1 s flight ends.
        SetIndex(RightKid, 3);
        yield return new WaitForSeconds(0.2f);
        SetIndex(MidKid, 5);
        yield return new WaitForSeconds(0.2f);
        SetIndex(LeftKid, 3);
        yield return new WaitForSeconds(0.2f);

        SetIndex(child, 8);
        ShowWin();
    }

    public void ClickBall()
    {
        if (hitIndex != -1)
        {
            return;
        }
        hitIndex = 5;
        StartCoroutine("ChaseBall");
    }

    /// <summary>
    /// Timeline: a 0.5 s bounce to drop point 0, then 3 s to point 1 while spinning one turn with
    /// the same easing, a 1 s pause, 1 s along points 2 to 4, then 0.4 s to point 5 with the fail.
    /// Child pose 6 appears at 2.1 s, during the 3 s move.
    /// </summary>
    public IEnumerator ChaseBall()
    {
        SetIndex(child, 5);
        yield return new WaitForSeconds(0.1f);
        ball.DOMove(dropBannpath[0].position, 0.5f).OnComplete(() =>
        {   
            ball.DOMove(dropBannpath[1].position, 3).OnComplete(() =>
            {
                Vector3[] path = new Vector3[] { dropBannpath[2].position, dropBannpath[3].position, dropBannpath[4].position };
                ball.DOPath(path, 1, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear).OnComplete(() => {
                    ball.DOMove(dropBannpath[5].position, 0.4f);
                    SetIndex(child, 3);
                    ShowFail();
                }).SetDelay(1);

            }).SetEase(Ease.InCubic);
            ball.DOLocalRotate(new Vector3(0,0,-360), 3, RotateMode.FastBeyond360).SetEase(Ease.InCubic);
        }).SetEase(Ease.OutBounce);

        yield return new WaitForSeconds(2f);
        SetIndex(child, 6);
    }
}

/// <summary>
/// Acts only when the given transform equals target and Room1_5 accepts the mop; otherwise the item
/// is kept.
/// </summary>
public class Mop : DragItem
{
    public Transform target;
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (targetTrans.Equals(target) && Room1_5.ins.UseMop())
        {
            Destroy(gameObject);
            return true;
        }
        return false;
    }
}
