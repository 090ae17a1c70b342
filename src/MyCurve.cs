/*
 * Holds two AnimationCurve fields exposed for editing in the Unity inspector.
 */
using UnityEngine;

public class MyCurve : MonoBehaviour
{
    public AnimationCurve curve1;
    public AnimationCurve curve2;
}
