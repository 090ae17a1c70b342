/*
 * When dropped on a target, it destroys itself and reports success only if Room1_9.ins.UseGo()
 * accepts it.
 */
using UnityEngine;

public class Go : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_9.ins.UseGo())
        {
            GameObject.Destroy(gameObject);
            return true;
        }
        return false;
    }
}
