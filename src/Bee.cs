/*
 * Keeps the bee image bobbing on a looping yoyo tween, and flies the whole bee to a point on
 * request. The bob pauses during the flight and resumes when it arrives.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Bee : MonoBehaviour
{
    public Transform beeImage;
    Tweener tweener;
    void OnEnable()
    {
        beeImage.localPosition = Vector3.zero;
        beeImage.DOKill();
        // The image bobs 50 units on local Y. Its duration (0.9–1.1 s) and start delay (0–0.2 s)
        // are randomized for each enable.
        tweener = beeImage.DOLocalMoveY(50, UnityEngine.Random.Range(0.9f, 1.1f)).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad).SetDelay(UnityEngine.Random.Range(0, 0.2f));
    }

    public void GoTo(Vector3 position, Action action = null)
    {
        // Builds the bob here when GoTo runs before OnEnable has created it.
        if(tweener == null)
        {
            beeImage.localPosition = Vector3.zero;
            beeImage.DOKill();
            tweener = beeImage.DOLocalMoveY(50, UnityEngine.Random.Range(0.9f, 1.1f)).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad).SetDelay(UnityEngine.Random.Range(0, 0.2f));
        }
        tweener.Pause();
        // Killing the previous flight drops its OnComplete, so only the latest action runs.
        transform.DOKill();
        // Speed is constant: 0.05 s per unit, so 100 units take 5 s.
        transform.DOMove(position, Vector3.Distance(position, transform.position) * 0.05f).OnComplete(() => 
        {
            if(action != null)
            {
                action();
            }
            tweener.Play();
        });

    }
}
