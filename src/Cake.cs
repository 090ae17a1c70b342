/*
 * Cake drag item with two drop targets: childTarget goes to Room1_8.UseCakeWrong, cakeTarget goes
 * to UseCakeCorrect, and any other target is refused. If the room accepts the drop, the cake
 * destroys itself and returns true.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 蛋糕
/// </summary>
public class Cake : DragItem
{
    public Transform cakeTarget;
    public Transform childTarget;
    protected override bool OnTargetAction(Transform targetTrans)
    {
        // childTarget is tested first, so if both fields point at the same transform the wrong-use
        // path runs.
        if (childTarget.Equals(targetTrans))
        {
            if (Room1_8.ins.UseCakeWrong())
            {
                Destroy(gameObject);
                return true;
            }
            else
                return false;
        }

        if (cakeTarget.Equals(targetTrans))
        {
            if (Room1_8.ins.UseCakeCorrect())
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
