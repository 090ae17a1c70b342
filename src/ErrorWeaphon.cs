/*
 * When dropped on its target, passes its inspector-set index to Room1_4's UseWrongWeaphon and
 * destroys itself only if accepted.
 */
using UnityEngine;

public class ErrorWeaphon : DragItem
{
    public Transform target;
    public int index;

    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (targetTrans.Equals(target))
        {
            if (Room1_4.ins.UseWrongWeaphon(index))
            {
                Destroy(this.gameObject);
                return true;
            }
        }
        return false;
    }
}
