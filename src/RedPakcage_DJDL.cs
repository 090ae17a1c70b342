/*
 * Envelope drag item that only responds when dropped on Child. There Room1_7.UseRedPakcage_DJDL
 * decides, and if it accepts, the item destroys itself and returns true. Any other target returns
 * false.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RedPakcage_DJDL : DragItem
{
    public Transform Child;
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Child.Equals(targetTrans))
        {
            if (Room1_7.ins.UseRedPakcage_DJDL())
            {
                Destroy(gameObject);
                return true;
            }
            else
                return false;
        }

        return false;
    }
}
