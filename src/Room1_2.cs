/*
 * Controls a room driven by one Animator: clicking the eraser or the bell plays a failure clip,
 * and dropping the big rabbit plays the success clip. Each outcome disables all three buttons, so
 * only one outcome plays per visit. Open returns the animator, buttons, rabbit and box to their
 * starting state. The rabbit is picked up through GetBigRabbit and arrives at PutBigRabbit through
 * the BigRabbit drag item.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Room1_2 : BaseRoom
{
    /// <summary>
    /// Set by Open; BigRabbit reaches the room through it, so it refers to the most recently opened
    /// Room1_2.
    /// </summary>
    public static Room1_2 ins;
    public BaseRoom nextRoom;
    public Animator m_Animator;
    public Button blackEraser;
    public Button bell;
    public Button door;
    public Sprite bigRabbitSprite;
    public GameObject BigRabbitOri;
    public DragItem bigRabbit;
    public GameObject boxopen;
    public GameObject boxclose;
    /// <summary>
    /// OpenBox and CloseBox keep exactly one of the open and closed box objects active.
    /// </summary>
    public void OpenBox(){
        SoundControl.Instance.PlaySound("2_OpenDoor",1);
        boxopen.SetActive(true);
        boxclose.SetActive(false);
    }
    public void CloseBox(){
        SoundControl.Instance.PlaySound("2_CloseDoor");
        boxopen.SetActive(false);
        boxclose.SetActive(true);
    }
    public override void Open()
    {
        m_Animator.Play("default");
        base.Open();
        ins = this;
        blackEraser.interactable = true;
        bell.interactable = true;
        door.interactable = true;
        BigRabbitOri.SetActive(true);
        boxopen.SetActive(false);
        boxclose.SetActive(true);
    }
    public void OnClickBlackEraser()
    {
        // Disabling all three buttons locks the room into this failure clip.
        door.interactable = false;
        blackEraser.interactable = false;
        bell.interactable = false;
        m_Animator.Play("default");
        m_Animator.Play("Fail1");
    }

    public void OnClickBell()
    {
        SoundControl.Instance.PlaySound("2_bell",1);
        door.interactable = false;
        blackEraser.interactable = false;
        bell.interactable = false;
        m_Animator.Play("default");
        m_Animator.Play("Fail2");
    }
    private void Update()
    {

    }
    public void ShowFail()
    {
        // Result panels appear 1 s after the call, through named delay timers.
        TimerManager.AddDelayTimer("Room1_2fail",1,(args) => {
            UIManager.CreatePanel<FailPanel>();

        });
    }
    public void ShowWin()
    {
         TimerManager.AddDelayTimer("Room1_2success",1,(args) => {
             UIManager.CreatePanel<SuccessPanel>();
         });
    }

    public bool PutBigRabbit()
    {
        // Reads the clip playing on layer 0; once a Fail or Success clip has started, this returns
        // false and BigRabbit is not destroyed.
        if (!m_Animator.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("default"))
        {
            return false;
        }
        PlaySuccess();
        return true;
    }
    public void PlaySuccess()
    {
        door.interactable = false;
        blackEraser.interactable = false;
        bell.interactable = false;
        m_Animator.Play("default");
        m_Animator.Play("Success");

    }

    public void GetBigRabbit()
    {
        // Hides the rabbit in the scene; the drag item is added only in the tip panel's callback.
        BigRabbitOri.SetActive(false);
        TipPanel.ins.Show(bigRabbitSprite, () =>
        {
            DragItemRoot.ins.AddItem(bigRabbit);
        });
    }

}
