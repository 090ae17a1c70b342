/*
 * Drag item: any drop asks Room1_8.UseGameboyStick, and an accepted drop destroys the item and
 * returns true.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameboyStick : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_8.ins.UseGameboyStick())
        {
            Destroy(gameObject);
            return true;
        }
        else
            return false;
    }
}
