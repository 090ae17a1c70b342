/*
 * When dropped on its target, calls Room1_4's UseCorrectWeaphon and destroys itself only when that
 * call returns true.
 */
using UnityEngine;

public class CorrectWeaphon : DragItem
{
    public Transform target;

    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (targetTrans.Equals(target))
        {
            if (Room1_4.ins.UseCorrectWeaphon())
            {
                Destroy(this.gameObject);
                return true;
            }
        }
        return false;
    }
}
