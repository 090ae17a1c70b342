using UnityEngine;

/// <summary>
/// 扩展方法
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Parents trans under parent with local position zero and scale one.
    /// </summary>
    public static void AttachTo(this Transform trans, Transform parent)
    {
        trans.SetParent(parent, false);
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.one;
    }

    /// <summary>
    /// The first descendant of that name, inactive ones too, or null.
    /// </summary>
    public static GameObject FindChild(this GameObject go, string name)
    {
        Transform trans = go.transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            Transform child = trans.GetChild(i);
            if (child.name == name)
            {
                return child.gameObject;
            }
            GameObject found = child.gameObject.FindChild(name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static T FindChild<T>(this GameObject go, string name) where T : Component
    {
        GameObject found = go.FindChild(name);
        return found == null ? null : found.GetComponent<T>();
    }
}
