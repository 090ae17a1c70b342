/*
 * Keeps one registry of UI panels, keyed by type name, and drives their loading, showing, hiding
 * and teardown. Init must run before any load: it finds the tagged UI camera, adds the manager to
 * UIRoot so coroutines can run, and fills the layer table. CreatePanel reopens a registered panel
 * or starts a resource load, marked in loadingPanels until OnPanelLoaded instantiates the prefab
 * under the camera and registers it in panelMap. Calls aimed at a panel that is not showing are
 * queued in mViewCalls and replayed by OnPanelOpenFunc. All state is static and shared by every
 * caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class UIManager : MonoBehaviour {

    /// <summary>
    /// Set by Awake; load callbacks start OnPanelLoaded coroutines on this instance, so it must be
    /// non-null before any load finishes.
    /// </summary>
    private static UIManager mInstance;

    private void Awake() 
    {
        // Init adds this component to UIRoot, which runs this Awake and records the instance;
        // DontDestroyOnLoad keeps it across scene loads.
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy() 
    {
        // Walks a snapshot of the values rather than the dictionary itself; panelMap and
        // loadingPanels are then cleared, while panelLayers, topPanels and mViewCalls keep their
        // contents.
        var valueList = panelMap.Values.ToList();

        for(int i = 0; i < valueList.Count; i++)
        {
            var panel = valueList[i];
            if(panel != null)
            {
                panel.Close();
                Destroy(panel.gameObject);
            }
        }

        panelMap.Clear();
        loadingPanels.Clear();
        mInstance = null;
    }

    /// <summary>
    /// Registered panels keyed by name, the type name for generic calls; an entry exists only after
    /// OnPanelLoaded finishes and is removed by HidePanel, DestroyPanel or a clear.
    /// </summary>
    public static Dictionary<string, PanelLogic> panelMap = new
        Dictionary<string, PanelLogic>();

    /// <summary>
    /// Names with a load in flight: true means pending, false means cancelled, and any present key
    /// makes CreatePanel ignore further requests for that name.
    /// </summary>
    static Dictionary<string, bool> loadingPanels = new
        Dictionary<string, bool>(); 

    public static void Init() 
    {
        // Without an object tagged UICamera, no manager is added and uiCamera stays null.
        var cameraObject = GameObject.FindWithTag("UICamera");
        if(cameraObject != null)
        {
            var uiRoot = GameObject.Find("UIRoot");
            uiRoot.AddComponent<UIManager>();
            UnityEngine.Object.DontDestroyOnLoad(cameraObject.transform.parent);
            uiCamera = cameraObject.GetComponent<Camera>();
        }
        // Runs even without a camera; a second Init would throw, since RegisterAllLayer uses
        // Dictionary.Add on keys already present.
        RegisterAllLayer();
    }

    public static Camera uiCamera = null;

    //面板层级
    static Dictionary<string, UILayer> panelLayers = new 
        Dictionary<string, UILayer>();

    //注册所有层级,所有UI面板的层级
    private static void RegisterAllLayer() 
    {
        // Keys are full type names, matching what CreatePanel<T> and OnPanelOpenFunc produce; a
        // panel missing here gets UILayer.None.
        panelLayers.Add(typeof(TitlePanel).ToString(), UILayer.Bottom);
        panelLayers.Add(typeof(SignInPanel).ToString(), UILayer.Normal);
        panelLayers.Add(typeof(ReedomPanel).ToString(), UILayer.Normal);
        panelLayers.Add(typeof(SettingPanel).ToString(), UILayer.Normal);
        panelLayers.Add(typeof(HelpPanel).ToString(), UILayer.Normal);
        panelLayers.Add(typeof(SelectLevelPanel).ToString(), UILayer.Normal);
        panelLayers.Add(typeof(SuccessPanel).ToString(), UILayer.Normal);
        panelLayers.Add(typeof(FailPanel).ToString(), UILayer.Normal);
        panelLayers.Add(typeof(SystemTipPanel).ToString(), UILayer.SystemTip);
        panelLayers.Add(typeof(UnlockLevelPanel).ToString(), UILayer.Top);
        panelLayers.Add(typeof(LevelTipPanel).ToString(), UILayer.Top);

    }

    public static UILayer GetPanelLayer(string panelName)
    {
        if (panelLayers.ContainsKey(panelName))
            return panelLayers[panelName];
        return UILayer.None;
    }


    /// <summary>
    /// Uses the panel's own panelName field, so it agrees with the string overload only when that
    /// field holds the registration name.
    /// </summary>
    public static UILayer GetPanelLayer(PanelLogic panel)
    {
        if (panelLayers.ContainsKey(panel.panelName))
            return panelLayers[panel.panelName];
        return UILayer.None;
    }

    public static UILayer GetPresentLayer()
    {
        // Throws InvalidOperationException when panelMap is empty. Each load attaches its panel last
        // under the UI camera, so the newest panel is the last sibling; panelMap's order is not load
        // order once entries have been removed.
        PanelLogic panel = panelMap.Values.OrderBy(p => p.transform.GetSiblingIndex()).Last();
        return GetPanelLayer(panel);

    }

    //顶层UI相关
    public static List<PanelLogic> topPanels = new List<PanelLogic>();
    public static int GetTopPanelIndex(PanelLogic panel) 
    {
        // Returns the first matching position, and 0 both for the first entry and for a panel not
        // in the list.
        int index = 0;
        for (int i = 0; i < topPanels.Count; i++)
        {
            if (topPanels[i] == panel)
            {
                index = i;
                break;
            }
        }
        return index;

    }

    //更新顶层UI状态
    public static void UpdateTopUILayer() 
    {
        // Null entries are skipped, so a destroyed panel left in topPanels does not stop the
        // refresh.
        for (int i = 0; i < topPanels.Count; i++)
        {
            if(topPanels[i] == null)
                continue;
            topPanels[i].UpdateUIFlag();
        }
    }
    /// <summary>
    ///  新添加一个泛型方法，可以为一个参数，也可以无参数
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="isShow"></param>
    /// <param name="showParams"></param>
    public static void CreatePanel<T>(bool isShow = true, params object[] showParams) where T : PanelLogic
    {
        // typeof(T).ToString() gives the namespace-qualified type name, which is also the prefab
        // name under ResourceDefine.UIPath and the component type OnPanelLoaded resolves.
        string panelName = typeof(T).ToString();
        CreatePanel(panelName, isShow, showParams);
    }

    /// <summary>
    ///  如果这个界面没有正在加载的流程，那么:
    ///  1. 如果panelMap有这个界面并且需要显示
    ///         直接显示
    ///  
    ///  2.否则加载prefab，加载prefab之后就直接添加组件
    /// </summary>
    /// <param name="panelName"></param>
    /// <param name="isShow"></param>
    /// <param name="showParams"></param>
    public static void CreatePanel(string panelName, bool isShow = true, params object[] showParams)
    {
        // A load already in flight, pending or cancelled, swallows this call along with its isShow
        // and showParams.
        if (loadingPanels.ContainsKey(panelName))
        {
            return;
        }

        PanelLogic panel = null;
        // An already-loaded panel is reopened in place when isShow is true, and left as it is
        // otherwise. Only a panel that is not loaded goes through a load.
        if(panelMap.TryGetValue(panelName, out panel))
        {
            if (isShow)
                panel.Open(showParams);
        }
        else
        {
            BaseLoadPanel(panelName, isShow, showParams);
        }
    }

    public static void ShowPanel(PanelLogic panelScript, params object[] showParams)
    {
        if (panelScript != null)
        {
            if (panelMap.ContainsValue(panelScript))
            {
                panelScript.Open(showParams);
            }
        }
    }

    public static void HidePanel(PanelLogic panelScript) 
    {
        // Only a registered panel that is currently showing is hidden; otherwise the call does
        // nothing.
        if(panelScript != null && panelMap.ContainsValue(panelScript) && panelScript.isShowing)
        {
            if(GetPanelLayer(panelScript) == UILayer.Top)
            {
                // Top-layer panels leave topPanels first, and the remaining ones are refreshed
                // after the list shrinks.
                topPanels.Remove(panelScript);
                UpdateTopUILayer();
            }
            // The entry is removed even when the object is kept, so a later CreatePanel for this
            // name loads a new instance instead of reopening this one.
            panelMap.Remove(panelScript.panelName);     
            panelScript.Close();
            if(panelScript.bDestoryOnHide)
                Destroy(panelScript.gameObject);
        }
    }
    
    /// <summary>
    /// 加载并实例化播放UI预制物
    /// 1. 往正在加载的队列里添加这个字典项
    /// 2. 从UIPrefab目录里加载对应界面prefab，由ResourceManager.LoadRes加载出来，然后回调到OnPanelLoaded
    /// </summary>
    /// <param name="panelName">播放UI预制件名称</param>
    /// <param name="isShow">是否显示播放UI</param>
    private static void BaseLoadPanel(string panelName, bool isShow, object[] showParams = null)
    {
        loadingPanels[panelName] = true;
        var loadPath = UtilTools.StringBuilder(ResourceDefine.UIPath, panelName);
        ResourceManager.LoadRes(loadPath, (args) =>
        {
            // A null result leaves the name marked as loading, so CreatePanel keeps ignoring it.
            if (args[0] != null)
            {
                var loadPanel = args[0] as GameObject;
                // False, or an entry cleared meanwhile, means the load was cancelled. The prefab is
                // discarded and the name becomes loadable again.
                bool loading;
                if (!loadingPanels.TryGetValue(panelName, out loading) || !loading)
                {
                    loadingPanels.Remove(panelName);
                }
                else
                {
                    mInstance.StartCoroutine(mInstance.OnPanelLoaded(panelName, loadPanel, isShow, showParams));
                }
            }
        });
    }

    public static void HideUILoadingPanel (bool isUI = false)
    {
        bool value = false;
        // Acts only while the UILoadingPanel load is pending: setting false makes the load
        // callback discard the prefab and clear the entry.
        if (loadingPanels.TryGetValue("UILoadingPanel", out value))
        {
            if (value)
            {
                loadingPanels["UILoadingPanel"] = false;
                // delete ui panel
                panelMap.Remove("UILoadingPanel");

            }
        }
    }

    /// <summary>
    /// 界面预制件加载完回调方法：实例化界面
    /// 给face赋父物体 添加面板脚本 初始化每个界面的界面数据
    /// </summary>
    /// <param name="panelName">给回调函数的参数，播放UI预制件名称 </param>
    /// <param name="panelObj">给回调函数的参数，从文件中加载出来的 </param>
    /// <param name="isShow">是否要显示UI预置件</param>
    /// <returns></returns>
    public IEnumerator OnPanelLoaded(string panelName, GameObject panelObj, bool isShow, object[] showParams)
    {
        PanelLogic panel = null;
        GameObject panelObject = null;
        // Both the prefab and uiCamera are needed; without them a warning is logged, nothing is
        // registered and the loadingPanels entry stays.
        if (panelObj != null && uiCamera != null)
        {
            panelObject = GameObject.Instantiate(panelObj);
            panelObject.name = panelName;

            panelObject.transform.AttachTo(uiCamera.transform);          
        }
        else
        {
            LogSystem.LogWarningFormat("Error:: prefab " + panelName + "  transCam:" + (uiCamera != null ? uiCamera.name : "null"));
        }
        
        if (panelObject != null)
        {
            // Kept inactive while the script is found or added and the canvas set up; nothing in
            // this method activates it again, and a component added to an inactive object gets
            // Awake only on activation.
            panelObject.SetActive(false);
            // panelName doubles as the component type name, so Type.GetType must be able to
            // resolve it; a component already on the prefab is reused, otherwise one is added.
            if (panelObject.GetComponent(System.Type.GetType(panelName)) != null)
            {
                panel = panelObject.GetComponent(System.Type.GetType(panelName)) as PanelLogic;
            }
            else
            {
                panel = panelObject.AddComponent(System.Type.GetType(panelName)) as PanelLogic;
            }
            Canvas canvas = panelObject.GetComponent<Canvas>();
            if (canvas != null)
            {
                canvas.worldCamera = uiCamera;
            }
         
            // The component could not be used as PanelLogic, so the name is freed for a new load
            // and the instance destroyed.
            if (panel == null)
            {
                LogSystem.LogErrorFormat("panel: {0} is missing it's panellogic.", panelName);
                loadingPanels.Remove(panelName);
                Destroy(panelObject);
                yield break;
            }

            // Registration happens only if the name is still marked; panel.Init runs before Open,
            // and Open only when isShow was true.
            if (loadingPanels.ContainsKey(panelName))
            {
                loadingPanels.Remove(panelName);
                panelMap[panelName] = panel;
                panel.Init(panelName);
                if (isShow)
                {
                    panel.Open(showParams);
                }
                    
            }
        }
    }

    /// <summary>
    /// 销毁面板
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public static void DestroyPanel<T>() where T : PanelLogic
    {
        string panelName = typeof(T).ToString();
        // Unlike HidePanel, this neither calls Close nor updates topPanels, and it removes the
        // panel whether or not it is showing.
        if (panelMap.ContainsKey(panelName))
        {
            GameObject targetGo = panelMap[panelName].gameObject;
            if (targetGo != null)
            {
                panelMap.Remove(panelName);
                Destroy(targetGo);
            }
        }
    }

    /// <summary>
    /// 是否有这个panel
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static bool HasPanel<T>() where T : PanelLogic
    {
        PanelLogic panel = null;
        panelMap.TryGetValue(typeof(T).ToString(), out panel);
        // Unity's null check counts a destroyed panel as absent, whereas HasPanel(string) below
        // reports any entry still in the map.
        if(panel != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 通过面板脚本名判断是否有这个panel, 使用这个方法请注意×命名规范×
    /// </summary>
    /// <returns></returns>
    public static bool HasPanel(string panelName)
    {
        return panelMap.ContainsKey(panelName);
    }

    /// <summary>
    /// 获取面板gameObject
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static GameObject GetPanelGameObject<T>() where T : PanelLogic
    {
        T panel = GetPanelScript<T>();
        if(panel != null)
        {
            return panel.gameObject;
        }

        return null;
    }

    public static T GetPanelScript<T>() where T : PanelLogic
    {
        PanelLogic script = null;
        if (panelMap.TryGetValue(typeof(T).ToString(), out script))
        {
            return script as T;
        }
        return null;
    }

    public static PanelLogic GetPanelScript(string panelScriptName)
    {
        PanelLogic script = null;
        if (panelMap.TryGetValue(panelScriptName, out script))
        {
            return script;
        }

        return null;
    }


    /// <summary>
    /// 是否正在运行
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static bool BPanelRunning<T>() where T : PanelLogic
    {
        GameObject go = GetPanelGameObject<T>();
        return go == null ? false : true;
    }

    /// <summary>
    /// 获取当前ui相机
    /// </summary>
    /// <returns></returns>
    public static Camera GetCurrentCamera()
    {
        return UIManager.uiCamera;
    }

    //---------------面板界面回调处理相关---------------

    class CallViewStruct
    {
        public string m_funcName;
        public OnCallView m_callBack;
        public object[] m_args;

        /// <summary>
        /// Two entries are equal only when they share the same non-null callback; function name and
        /// arguments are ignored, so entries without a callback never match and are always queued.
        /// </summary>
        public override bool Equals(object obj)
        {
            CallViewStruct other = obj as CallViewStruct;
            if (other == null)
                return false;
            if (other.m_callBack == null)
                return false;
            return other.m_callBack == m_callBack;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void Destroy()
        {
            m_funcName = string.Empty;
            m_callBack = null;
            m_args = null;
        }
    }

    //保存界面创建后进行的回调，先保存数据
    static Dictionary<string, List<CallViewStruct>> mViewCalls = new Dictionary<string, List<CallViewStruct>>();


    //当面板打开时的回调
    public delegate void OnCallView(PanelLogic pView, params object[] args);
    /// <summary>
    /// Flushes the queue stored under the panel's runtime type name, so calls queued under any
    /// other name are not run here.
    /// </summary>
    public static void OnPanelOpenFunc(PanelLogic panel)
    {
        if (panel == null)
            return;

        var panelType = panel.GetType();
        List<CallViewStruct> calls;
        var pName = panelType.ToString();
        if (mViewCalls.TryGetValue(pName, out calls))
        {
            if (calls != null)
            {
                for (int i = 0; i < calls.Count; i++)
                {
                    CallViewStruct pData = calls[i];
                    // A queued function name is sent to the panel's GameObject via SendMessage,
                    // with the whole args array delivered as one argument.
                    if (!string.IsNullOrEmpty(pData.m_funcName))
                    {
                        panel.SendMessage(pData.m_funcName, pData.m_args);
                    }
                    if (pData != null && pData.m_callBack != null && AsyncTrigger.IsTargetValid(pData.m_callBack.Target))
                    {
                        pData.m_callBack(panel, pData.m_args);
                    }

                }
            }
            // The queue is dropped after one pass, so each queued call runs at most once.
            mViewCalls.Remove(pName);
        }
    }

    //仅仅调用其中的函数
    public static void CallPanelFunc<T>(string funcName,OnCallView callback, params object[] args) where T : PanelLogic
    {
        Type type = typeof(T);
        string panelName = type.ToString();
        CallPanelFunc<T>(panelName, funcName, callback, args);
    }

    //仅仅调用界面创建后的回调
    public static void CallPanelFunc<T>(OnCallView callback, params object[] args) where T : PanelLogic
    {
        Type type = typeof(T);
        string panelName = type.ToString();
        CallPanelFunc<T>(panelName, null, callback, args);
    }


    //调用最核心的函数
    public static void CallPanelFunc<T>(string panelName, string funcName, OnCallView callback, params object[] args) where T : PanelLogic
    {
        // The panel counts as ready only if it is registered under panelName, is of type T and
        // reports IsShow; otherwise the call is queued.
        T panelComp = GetPanelScript(panelName) as T;
        if (panelComp != null && panelComp.IsShow())     //面板已经创建 或者 处于显示状态
        {
            if (!string.IsNullOrEmpty(funcName))            //信息中有函数名字，调用这个函数
            {
                panelComp.SendMessage(funcName, args);
            }
            if (callback != null)                           //回调不为空，回调这个回调    
            {
                callback(panelComp, args);
            }

        }
        else
        {
            CallViewStruct data = new CallViewStruct();   //前面的if语句中，可以实时的调用给与的函数，但是如果这个界面还没有被调用
            data.m_funcName = funcName;                   //则把函数名字和回调保存起来，等界面被创建的时候调用
            data.m_callBack = callback;
            data.m_args = args;
            // A callback is not queued twice for one name: a second call with the same delegate
            // keeps the first entry and its args.
            if (mViewCalls.ContainsKey(panelName))
            {
                if (!mViewCalls[panelName].Contains(data))
                    mViewCalls[panelName].Add(data);
            }
            else
            {
                List<CallViewStruct> calls = new List<CallViewStruct>();
                calls.Add(data);
                mViewCalls.Add(panelName, calls);
            }
        }
    }

    static public void ClearAllPanel()
    {
        // Clearing loadingPanels also cancels loads in flight: their callbacks find no entry and
        // drop the prefab.
        foreach (var p in panelMap)
        {
            PanelLogic panel = p.Value;
            if (panel != null)
            {
                if (GetPanelLayer(panel) == UILayer.Top)
                    topPanels.Remove(panel);
                panel.Close();
                Destroy(panel.gameObject);
            }
        }
        topPanels.Clear();
        panelMap.Clear();
        loadingPanels.Clear();
    }

}
