/*
 * Drag item that succeeds only when it is dropped on its own Child target and Room1_1 accepts it
 * through UseUmberlla, then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Umberlla : DragItem
{
    public Transform Child;

    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (targetTrans.Equals(Child))
        {
            if (Room1_1.ins.UseUmberlla())
            {
                Destroy(gameObject);
                return true;
            }
        }
        return false;
    }
}
