/*
 * Drag item whose drop is never accepted: OnTargetAction returns false for every target.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TengOne : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        return false;
    }
}
