/*
 * Holds asset path prefixes and two synchronous Resources.Load wrappers that hand the loaded asset
 * to a callback.
 */
using UnityEngine;


public class AssetDefine
{
    public static string AssetDataLoadPrefix = "Assets/";
    public static string AssetDataPath = "Assets/Resources/";
    public static string AssetDataPrefix = "AssetData/";
}

public class ResourceDefine
{
    public const string UIPath = "UIPrefab/";

    public const string Image = "Image/";

    public const string TablePath = "Tables/";

    public const string Spinners = "Spinners/";

    public const string CustomSpinner = "CustomSpinner/";

    public const string Sounds = "Sounds/";

    public const string Ad = "AD/";
}

public class ResourceManager
{
    /// <summary>
    /// Passes the prefab asset, not an instance; if the path is missing or the asset is not a
    /// GameObject, the callback is never called and no error is raised.
    /// </summary>
    public static void LoadGameObject(string path, System.Action<GameObject> callback)
    {
        var loadObj = Resources.Load(path) as GameObject;

        if (loadObj != null)
        {
            callback(loadObj);
        }
    }

    /// <summary>
    /// Passes the asset as the only element of an object array; nothing is called on failure.
    /// </summary>
    public static void LoadRes(string path, System.Action<object[]> callback)
    {
        var loadObj = Resources.Load(path);
        if (loadObj != null)
        {
            callback(new object[] { loadObj });
        }
    }
}
