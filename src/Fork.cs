/*
 * Fork drag item: any drop asks Room1_8.UseFork, and an accepted drop destroys the fork and
 * returns true.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Fork : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_8.ins.UseFork())
        {
            Destroy(gameObject);
            return true;
        }
        else
            return false;
    }
}
