/*
 * When dropped on its target, applies the magnifier in Room1_3, which refuses once eating has
 * begun, and destroys itself on success.
 */
using UnityEngine;

public class Magnifier : DragItem
{
    public Transform target;

    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (targetTrans.Equals(target))
        {
            if (Room1_3.ins.UseMagnifier())
            {
                Destroy(this.gameObject);
                return true;
            }
        }
        return false;
    }
}
