/*
 * Base for UI panels. Init asks UIManager for the panel's layer and turns it into a sorting order.
 * That order is stored in uiFlag and copied onto the panel's Canvas. Open and Close drive the
 * isShowing flag and call the overridable OnOpen, OnRefresh and OnClose hooks that subclasses fill
 * in. HideSelf hands hiding to UIManager.HidePanel.
 */
using UnityEngine;

public class PanelLogic : UIBase
{
    string _panelName;

    [HideInInspector]
    public bool isShowing = false;

    [HideInInspector]
    public bool bDestoryOnHide = false;
    [HideInInspector]
    public int uiFlag = 1;

    [HideInInspector]
    public bool isSound = true;

    public PanelLogic(string prefabId)
    {
        _panelName = prefabId;
    }

    public string panelName
    {
        get { return _panelName; }
    }


    public int UIFlag
    {
        get { return uiFlag; }
        set
        {
            uiFlag = value; ChangeFlag();
        }
    }
    /// <summary>
    /// Top-layer panels are added to UIManager.topPanels before UpdateUIFlag asks UIManager for
    /// their top-panel index. OnInit runs last, after the sorting order is applied.
    /// </summary>
    public void Init(string panelName)
    {
        _panelName = panelName;
        UILayer layerFlag = UIManager.GetPanelLayer(this);
        {
            bDestoryOnHide = true;
        }

        if (UILayer.Top == layerFlag)
        {
            UIManager.topPanels.Add(this);
        }
        UpdateUIFlag(layerFlag);

        OnInit();
    }

    /// <summary>
    /// 更新UIflag
    /// </summary>
    /// <param name="flag"></param>
    private void UpdateUIFlag(UILayer flag)
    {
        // Top panels are offset by their index from UIManager.GetTopPanelIndex, so a panel at
        // index 2 sorts at the Top layer value plus 2.
        if (flag == UILayer.Top)
        {
            flag = flag + UIManager.GetTopPanelIndex(this);
        }
        UIFlag = (int)flag;
    }

    public void UpdateUIFlag()
    {
        UILayer flag = UIManager.GetPanelLayer(this);
        UpdateUIFlag(flag);
    }

    #region Logic state control.
    /// <summary>
    /// show this panel.
    /// </summary>
    public virtual void Open(params object[] showParams)
    {
        gameObject.SetActive(true);

        // The first Open runs OnOpen; later Opens while still showing only run OnRefresh. An
        // exception in OnOpen or FindMaterial is logged, and isShowing stays true.
        if (!isShowing)
        {
            isShowing = true;
            try
            {
                OnOpen(showParams);
                FindMaterial(transform);
            }
            catch (System.Exception e)
            {
                LogSystem.LogError(e);
            }
        }
        else
        {
            OnRefresh(showParams);
        }
        UIManager.OnPanelOpenFunc(this);
    }

    /// <summary>
    /// close this pannel.
    /// </summary>
    /// <param name="pushSelf">true表示加入，false表示移除</param>
    public virtual void Close(bool pushSelf = true)
    {
        // Closing a panel that is not showing does nothing, so OnClose runs once per open.
        if (isShowing)
        {
            isShowing = false;
            OnClose(pushSelf);
            DestoryImageMaterial();
        }
    }
    #endregion

    protected virtual void PlayOpenAudio()
    {
    }

    protected virtual void OnInit()
    {
    }

    protected virtual void OnOpen(object[] showParams)
    {

    }

    protected virtual void OnClose(bool pushSelf)
    {

    }

    protected virtual void OnRefresh(object[] showParams)
    {

    }

    protected virtual void OnClick(GameObject sender, object param)
    {

    }

    /// <summary>
    /// destroy this pannel
    /// </summary>
    protected virtual void OnClickClose()
    {

    }

    public void HideSelf(bool backPanel)
    {
        UIManager.HidePanel(this);
    }

    public void HideSelf()
    {
        UIManager.HidePanel(this);
    }

    public bool IsShow()
    {
        return isShowing;
    }
    private void ChangeFlag()
    {
        // On a destroyed panel the Canvas update is skipped. Without a Canvas component the value
        // is stored but sorting is unchanged.
        if (this == null || gameObject == null)
        {
            return;
        }
        Canvas canvas = gameObject.GetComponent<Canvas>();
        if (canvas != null)
        {
            canvas.overrideSorting = true;
            canvas.sortingOrder = uiFlag;
        }
    }
}
