/*
 * Smoke and Stone forward a drop to Room1_9.ins and destroy themselves only when the room's Use
 * method returns true; on false the item stays.
 */
using UnityEngine;
using UnityEngine.UI;

public class Smoke : DragItem
{
protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_9.ins.UseSmoke()) {
            Destroy (gameObject);
            return true;
        }
        return false;
    }
}

public class Stone : DragItem
{
protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_9.ins.UseStone()) {
            Destroy (gameObject);
            return true;
        }
        return false;
    }
}
