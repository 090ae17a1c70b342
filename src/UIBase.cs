using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public enum ButtonAniType
{
    shake,
}

/// <summary>
/// UI基类: binds buttons with their tap animation and keeps the Images' materials until close.
/// </summary>
public class UIBase : MonoBehaviour
{
    List<Material> materials = new List<Material>();

    /// <summary>
    /// Replaces the button's listeners, so binding again (on every OnEnable) keeps one.
    /// </summary>
    public void BindButton(Button button, UnityAction action, ButtonAniType aniType)
    {
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            PlayButtonAni(button.transform, aniType);
            action();
        });
    }

    void PlayButtonAni(Transform trans, ButtonAniType aniType)
    {
        switch (aniType)
        {
            case ButtonAniType.shake:
                trans.DOShakePosition(0.2f, 10, 20, 90);
                break;
        }
    }

    public void FindMaterial(Transform root)
    {
        Image image = root.GetComponent<Image>();
        if (image != null && image.material != null && !materials.Contains(image.material))
        {
            materials.Add(image.material);
        }
        for (int i = 0; i < root.childCount; i++)
        {
            FindMaterial(root.GetChild(i));
        }
    }

    public void DestoryImageMaterial()
    {
        foreach (Material material in materials)
        {
            Destroy(material);
        }
        materials.Clear();
    }
}
