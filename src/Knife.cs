/*
 * Knife drag item: any drop asks Room1_8.UseKnife, and an accepted drop destroys the knife and
 * returns true.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Knife : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_8.ins.UseKnife())
        {
            Destroy(gameObject);
            return true;
        }
        else
            return false;
    }
}
