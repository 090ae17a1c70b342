/*
 * Drag item whose drop on any in-range target succeeds only when Room1_10.ins.UseFootBall returns
 * true, and which then destroys itself.
 */
using UnityEngine;


public class Football : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_10.ins.UseFootBall())
        {
            Destroy(gameObject);
            return true;
        }
        return false;
    }

}
