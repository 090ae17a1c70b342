/*
 * Snake drag item: any drop asks Room1_6.UseSnake, and an accepted drop destroys the item and
 * returns true.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Snake : DragItem
{
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (Room1_6.ins.UseSnake())
        {
            Destroy(gameObject);
            return true;
        }
        else
            return false;
    }
}
