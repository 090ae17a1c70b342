/*
 * Lets a UI image be dragged from this object onto target transforms. Pointer down lifts the image
 * into a separate parent, enlarges it and places it under the pointer, and OnDrag keeps it there.
 * Pointer up offers the first target in range to the overridable OnTargetAction, and the image
 * tweens back home in every case. Subclasses destroy the item on success, and OnDestroy then
 * removes the image too.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class DragItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Camera _camera;

    /// <summary>
    /// Checked in array order; only the first target in range is used.
    /// </summary>
    public Transform[] targetTrans;

    public Image _image;

    public Transform parent;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The base version accepts any target, so no wrong sound plays.
    /// </summary>
    protected virtual bool OnTargetAction(Transform targetTrans)
    {
        return true;
    }

    /// <summary>
    /// Resizes the rect while keeping its pivot point still. Example: pivot x 0.5 and width 100 to
    /// 120 give a delta of 20, so offsetMin.x drops by 10 and offsetMax.x rises by 10; with pivot x
    /// 0 all 20 goes to the right edge.
    /// </summary>
    public static void SetRectTransformSize(RectTransform trans, Vector2 newSize)
    {
        Vector2 oldSize = trans.rect.size;
        Vector2 deltaSize = newSize - oldSize;
        trans.offsetMin = trans.offsetMin - new Vector2(deltaSize.x * trans.pivot.x, deltaSize.y * trans.pivot.y);
        trans.offsetMax = trans.offsetMax + new Vector2(deltaSize.x * (1f - trans.pivot.x), deltaSize.y * (1f - trans.pivot.y));
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("OnPointerDown");
        // Stops a running return tween so it cannot pull the image away from the pointer.
        _image.transform.DOKill();
        _image.transform.SetParent(parent, true);
        _image.transform.DOScale(Vector3.one * 1.2f, 0.5f);
        Vector2 pos = eventData.position;
        Vector2 localPoint = new Vector2();
        // Maps the screen point into the canvas's local space; if that fails, the image keeps its
        // current position.
        bool converted = RectTransformUtility.ScreenPointToLocalPointInRectangle(_image.canvas.transform as RectTransform, pos, _camera, out localPoint);
        if (converted)
        {
            _image.rectTransform.anchoredPosition = localPoint;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        for (int i = 0; i < targetTrans.Length; i++)
        {
            if (Vector3.Distance(targetTrans[i].position, _image.transform.position) < 20)
            {
                if (OnTargetAction(targetTrans[i]))
                {
                    // SetParent keeps world position, so the local move animates the image back
                    // from where it was dropped.
                    _image.transform.SetParent(transform);
                    _image.transform.DOLocalMove(Vector3.zero, 0.5f);
                    _image.transform.DOScale(Vector3.one, 0.5f);
                }
                else
                {
                    _image.transform.SetParent(transform);
                    _image.transform.DOLocalMove(Vector3.zero, 0.5f);
                    _image.transform.DOScale(Vector3.one, 0.5f);
                    SoundControl.Instance.PlaySound("wrong");
                }
                return;
            }
        }
        TextManager.ins.PlayJoke();
        SoundControl.Instance.PlaySound("wrong");
        _image.transform.SetParent(transform);
        _image.transform.DOLocalMove(Vector3.zero, 0.5f);
        _image.transform.DOScale(Vector3.one, 0.5f);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Debug.Log("OnDrag");
        Vector2 pos = eventData.position;
        Vector2 localPoint = new Vector2();
        bool converted = RectTransformUtility.ScreenPointToLocalPointInRectangle(_image.canvas.transform as RectTransform, pos, _camera, out localPoint);
        if (converted)
        {
            _image.rectTransform.anchoredPosition = localPoint;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    /// <summary>
    /// The image may be parented under the drag layer, not this object, so it is destroyed
    /// explicitly. This item still counts in root until its destruction ends, so the bar rechecks
    /// open or closed on the next frame.
    /// </summary>
    private void OnDestroy()
    {
        Destroy(_image.gameObject);
        TimerManager.AddDelayTimer("CheckRootPos", 0, (args) => { DragItemRoot.ins.CheckRootPos(); });
    }
}
