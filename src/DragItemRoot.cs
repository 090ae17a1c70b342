/*
 * Keeps held drag items under root and slides the whole bar between the open and closed markers
 * when it gains its first item or loses its last. Init must run first, since AddItem, ClearAll and
 * DragItem's OnDestroy all reach it through the static instance.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DragItemRoot : MonoBehaviour
{
    public static DragItemRoot ins;
    public Transform root;
    public RectTransform DragItemRootOpen;
    public RectTransform DragItemRootClose;

    public bool haveItem;

    public void Init()
    {
        ins = this;
        haveItem = false;
    }

    public GameObject AddItem(DragItem dragItem)
    {
        GameObject go = Instantiate(dragItem.gameObject);
        go.transform.AttachTo(root);
        go.SetActive(true);
        CheckRootPos();
        return go;
    }

    public void ClearAll()
    {
        List<GameObject> children = new List<GameObject>();
        for (int i = 0; i < root.childCount; i++)
        {
            children.Add(root.GetChild(i).gameObject);
        }
        foreach (var item in children)
        {
            Destroy(item);
        }
        CheckRootPos();
    }

    /// <summary>
    /// haveItem records which marker the bar was last sent to, so a tween starts only on a change,
    /// and at most one branch runs per call.
    /// </summary>
    public void CheckRootPos()
    {
        if (haveItem && root.childCount == 0)
        {
            transform.DOMove(DragItemRootClose.position, 0.2f);
            haveItem = false;
        }
        if (!haveItem && root.childCount != 0)
        {
            transform.DOMove(DragItemRootOpen.position, 0.2f);
            haveItem = true;
        }

    }
}
