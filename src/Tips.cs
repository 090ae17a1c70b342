using UnityEngine;

/// <summary>
/// 小贴士: shown on the success and fail panels.
/// </summary>
public class Tips : MonoBehaviour
{
    public static Tips ins;

    public string[] tipStrings = new string[] { "仔细观察场景里的每一个角落", "找到的物品可以拖到场景中使用", "时机很重要，犹豫太久可能会失败", "卡关了可以查看提示哦" };

    public void Awake()
    {
        ins = this;
    }
}
