/*
 * Runs a duel room where the first weapon used decides the ending. Open resets every pose array,
 * tween and timer, then starts a delay timer of 8 that forces a loss if nothing has been used by
 * then. UseWrongWeaphon and UseCorrectWeaphon cancel that timer and start a coroutine: EnemyShoot
 * or EnemyKan, which end in ShowFail, or PlayerShoot, which ends in ShowWin. All of these share
 * wrongIndex as a one-shot lock that also picks the player's pose.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Room1_4 : BaseRoom
{
    /// <summary>
    /// Each box array holds poses shown one at a time by SetIndex: 0 after Open, 1 after OpenBox, 2
    /// after OpenGet.
    /// </summary>
    public GameObject[] box1;
    public GameObject[] box2;
    public GameObject[] box3;
    public GameObject[] childRoot;
    public GameObject[] enemyRoot;
    public Transform enemyBullet;
    public Transform enemyStart;
    public Transform enemyEnd;
    public Transform playerBullet;
    public Transform playerStart;
    public Transform playerEnd;

    public DragItem qiang;
    public Sprite qiangSprite;
    public DragItem dun;
    public Sprite dunSprite;
    public DragItem jian;
    public Sprite jianSprite;
    public DragItem gun2;
    public Sprite gun2Sprite;
    public BaseRoom nextRoom;

    /// <summary>
    /// -1 while the round is undecided; any other value blocks OpenGet, OpenGetEnemyGun and both
    /// weapon methods. The losing coroutines also show it as the childRoot pose: 0 on timeout,
    /// while 4 marks the winning shot.
    /// </summary>
    private int wrongIndex = -1;
    public static Room1_4 ins;

    public GameObject GunBtn;
    public RectTransform enemyMove;
    public GameObject EnemyFire;
    public GameObject myFire;

    public override void Open()
    {
        ins = this;
        base.Open();
        SetIndex(box1, 0);
        SetIndex(box2, 0);
        SetIndex(box3, 0);
        SetIndex(enemyRoot, 0);
        SetIndex(childRoot, 0);
        // Stopping by name works only for coroutines started by name, as these are; without this,
        // a reopened room could keep playing an old ending.
        StopCoroutine("EnemyShoot");
        StopCoroutine("PlayerShoot");
        StopCoroutine("EnemyKan");
        // Killing without completing keeps an old slide's OnComplete from showing the fail pose; x
        // 667 is the rest spot EnemyKan also returns to.
        enemyMove.DOKill(false);
        enemyMove.anchoredPosition3D = new Vector3(667, -18, 0);
        wrongIndex = -1;
        enemyBullet.gameObject.SetActive(false);
        playerBullet.gameObject.SetActive(false);
        GunBtn.gameObject.SetActive(true);
        // Clears the timer under this key before adding it again, so each opening has one
        // countdown.
        TimerManager.Destroy("waitFailRoom1_4");
        TimerManager.AddDelayTimer("waitFailRoom1_4", 8f, (args) =>
        {
            // Timeout path: locking wrongIndex at 0 makes EnemyKan show childRoot pose 0 and
            // blocks any later pickup or weapon.
            wrongIndex = 0;
            TextManager.ins.SetText("犹豫，就会败北！");
            StartCoroutine("EnemyKan");
        });
        EnemyFire.SetActive(false);
        myFire.SetActive(false);
    }

    /// <summary>
    /// Activates only the element at index; an index outside the array, such as -1, hides them all.
    /// Example: index 1 on three objects leaves only the second active.
    /// </summary>
    public void SetIndex(GameObject[] gameObjects, int index)
    {
        for (int i = 0; i < gameObjects.Length; i++)
        {
            gameObjects[i].SetActive(index == i);
        }
    }

    public void OpenBox(int index)
    {
        switch (index)
        {
            case 1:
                SetIndex(box1, 1);
                break;
            case 2:
                SetIndex(box2, 1);
                break;
            case 3:
                SetIndex(box3, 1);
                break;

        }
    }

    public void OpenGet(int index)
    {
        if (wrongIndex != -1)
        {
            return;
        }
        switch (index)
        {
            case 1:
                SetIndex(box1, 2);
                // The item reaches DragItemRoot only when TipPanel invokes this callback.
                TipPanel.ins.Show(qiangSprite, () =>
                {
                    DragItemRoot.ins.AddItem(qiang);
                });
                break;
            case 2:
                SetIndex(box2, 2);
                TipPanel.ins.Show(dunSprite, () =>
                {
                    DragItemRoot.ins.AddItem(dun);
                });
                break;
            case 3:
                SetIndex(box3, 2);
                TipPanel.ins.Show(jianSprite, () =>
                {
                    DragItemRoot.ins.AddItem(jian);
                });
                break;
        }
    }
    public void OpenGetEnemyGun()
    {
        if (wrongIndex != -1)
        {
            return;
        }
        // Hiding GunBtn is what later makes UseWrongWeaphon choose EnemyKan instead of EnemyShoot.
        GunBtn.gameObject.SetActive(false);
        TipPanel.ins.Show(gun2Sprite, () =>
        {
            DragItemRoot.ins.AddItem(gun2);
        });
    }

    public bool UseWrongWeaphon(int index)
    {
        // Any weapon drop cancels the timeout, even one that is then refused.
        TimerManager.Destroy("waitFailRoom1_4");
        if (wrongIndex != -1)
        {
            return false;
        }
        // The value passed in doubles as the childRoot pose shown when the enemy strikes.
        wrongIndex = index;
        if (GunBtn.activeInHierarchy)
        {
            StartCoroutine("EnemyShoot");
        }
        else
        {
            StartCoroutine("EnemyKan");
        }
        return true;
    }

    public bool UseCorrectWeaphon()
    {
        TimerManager.Destroy("waitFailRoom1_4");
        if (wrongIndex != -1)
        {
            return false;
        }
        // 4 locks the round and matches the first childRoot pose PlayerShoot shows.
        wrongIndex = 4;
        StartCoroutine("PlayerShoot");
        return true;

    }

    /// <summary>
    /// Losing sequence: three 0.5 s steps of poses, then a 0.3 s bullet flight; childRoot pose 5
    /// appears 0.1 s into the flight, and the fail pose and panel come from the bullet's
    /// OnComplete.
    /// </summary>
    public IEnumerator EnemyShoot()
    {
        yield return new WaitForSeconds(0.5f);
        SetIndex(childRoot, wrongIndex);
        yield return new WaitForSeconds(0.5f);
        SetIndex(enemyRoot, 2);
        yield return new WaitForSeconds(0.5f);
        EnemyFire.SetActive(true);
        SetIndex(enemyRoot, 3);
        enemyBullet.transform.position = enemyStart.transform.position;

        enemyBullet.gameObject.SetActive(true);
        enemyBullet.DOMove(enemyEnd.transform.position, 0.3f).OnComplete(() =>
         {
             EnemyFire.SetActive(false);
             SetIndex(childRoot, 6);
             ShowFail();
             enemyBullet.gameObject.SetActive(false);
         });

        yield return new WaitForSeconds(0.1f);
        SetIndex(childRoot, 5);
    }
    /// <summary>
    /// Losing sequence without a bullet: enemyMove slides to x 356 in 0.2 s and shows enemy pose 1;
    /// at 0.8 s it slides back to x 667, and its arrival shows the fail pose and panel.
    /// </summary>
    public IEnumerator EnemyKan()
    {
        yield return new WaitForSeconds(0.5f);
        SetIndex(childRoot, wrongIndex);

        enemyMove.DOLocalMove(new Vector3(356, -18, 0), 0.2f).OnComplete(() =>
        {
            SetIndex(enemyRoot, 1);
        });

        yield return new WaitForSeconds(0.3f);
        SetIndex(enemyRoot, 0);
        SetIndex(childRoot, 5);
        enemyMove.DOLocalMove(new Vector3(667, -18, 0), 0.2f).OnComplete(() =>
        {
            SetIndex(childRoot, 6);
            ShowFail();
            enemyBullet.gameObject.SetActive(false);
        });
    }


    /// <summary>
    /// Winning sequence: player pose 4 at once, enemy poses 1 and 2 half a second apart, then a 0.3
    /// s bullet whose arrival shows the final poses and calls ShowWin.
    /// </summary>
    public IEnumerator PlayerShoot()
    {
        SetIndex(childRoot, 4);
        yield return new WaitForSeconds(0.5f);
        SetIndex(enemyRoot, 1);
        yield return new WaitForSeconds(0.5f);
        SetIndex(enemyRoot, 2);
        myFire.gameObject.SetActive(true);
        playerBullet.transform.position = playerStart.transform.position;

        playerBullet.gameObject.SetActive(true);
        playerBullet.DOMove(playerEnd.transform.position, 0.3f).OnComplete(() =>
        {
            myFire.gameObject.SetActive(false);
            SetIndex(childRoot, 7);
            SetIndex(enemyRoot, 4);
            ShowWin();
            playerBullet.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// The FailPanel is created only when this named delay timer of 1 fires.
    /// </summary>
    public void ShowFail()
    {
        TimerManager.AddDelayTimer("Room1_2fail", 1, (args) =>
        {
            UIManager.CreatePanel<FailPanel>();
        });
    }

    public void ShowWin()
    {
        TimerManager.AddDelayTimer("Room1_2success", 1, (args) =>
        {
            UIManager.CreatePanel<SuccessPanel>();
        });
    }
}
