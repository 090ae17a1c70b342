/*
 * Drag item: any drop asks Room1_6.UseTeng, and an accepted drop destroys the item and returns
 * true.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TengTwo : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_6.ins.UseTeng())
        {
            Destroy(gameObject);
            return true;
        }
        else
            return false;
    }
}
