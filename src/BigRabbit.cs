/*
 * When dropped on its target, asks the Room1_2 instance to accept the big rabbit and destroys
 * itself only if accepted.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BigRabbit : DragItem
{
    public Transform target;

    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (targetTrans.Equals(target))
        {
            if (Room1_2.ins.PutBigRabbit())
            {
                Destroy(this.gameObject);
                return true;
            }
        }
        return false;
    }
}
