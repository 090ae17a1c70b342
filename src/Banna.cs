/*
 * Destroys this drag item and reports success only when Room1_6.ins.UseBanna() accepts it; the
 * target is ignored.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Banna : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_6.ins.UseBanna())
        {
            Destroy(gameObject);
            return true;
        }
        return false;
    }
}
