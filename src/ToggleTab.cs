/*
 * Plain holder for one tab's button, label, active and inactive visuals, content panel, toggle
 * callbacks and protect time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleTab
{
    public Button m_TabBtn;
    public Text m_TabText;
    public Image m_ActiveObj;
    public GameObject m_NoActiveObj;
    public GameObject m_TabPanel;
    public System.Action m_ToggleAction;
    public ToggleEnableAction m_ToggleEnableAction;
    public float m_ProtectTime;

    public delegate bool ToggleEnableAction();
}
