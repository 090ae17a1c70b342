/*
 * When dropped on a target, the pipe destroys itself and returns true only if
 * Room1_9.ins.UsePipe() accepts it.
 */
using UnityEngine;

public class Pipe : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_9.ins.UsePipe())
        {
            GameObject.Destroy(gameObject);
            return true;
        }
        return false;
    }
}
