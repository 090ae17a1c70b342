/*
 * Drag item that succeeds only when UnuseLess is set and Room1_10.ins.UseYJS returns true, then
 * destroys itself; otherwise the drop counts as wrong.
 */
using UnityEngine;

public class OtherMan : DragItem
{
    public bool UnuseLess;
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (UnuseLess)
        {
            if (Room1_10.ins.UseYJS())
            {
                Destroy(gameObject);
                return true;
            }
        }
        return false;
    }
}
