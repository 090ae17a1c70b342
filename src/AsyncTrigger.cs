/// <summary>
/// Checks the targets of callbacks that run later.
/// </summary>
public class AsyncTrigger
{
    /// <summary>
    /// False only for an engine object that has been destroyed.
    /// </summary>
    public static bool IsTargetValid(object target)
    {
        UnityEngine.Object obj = target as UnityEngine.Object;
        if (ReferenceEquals(obj, null))
        {
            return true;
        }
        return obj != null;
    }
}
