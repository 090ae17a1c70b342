using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示窗: shows the picture of a found item; the player's tap closes it and runs the action.
/// </summary>
public class TipPanel : MonoBehaviour
{
    public static TipPanel ins;
    public Image image;
    Action closeAction;

    public void Init()
    {
        ins = this;
        gameObject.SetActive(false);
    }

    public void Show(Sprite sprite, Action action)
    {
        image.sprite = sprite;
        closeAction = action;
        gameObject.SetActive(true);
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
        Action action = closeAction;
        closeAction = null;
        if (action != null)
        {
            action();
        }
    }
}
