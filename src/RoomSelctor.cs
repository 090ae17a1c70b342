/*
 * Drives one level button, backed by PlayerPrefs keys with RoomID appended. On enable it shows the
 * play count, binds the click and shows the lock image for locked rooms. A click either opens
 * UnlockLevelPanel with this selector or sets currentLevelID and changes to rooms[RoomID],
 * counting the play when the switch happens. UnLockSuccess stores the unlock and spins the button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class RoomSelctor : UIBase
{

	[SerializeField]    public int RoomID;    public Text playTimes;   
public GameObject selected;    public BaseRoom targetRoom;    public GameObject unLockImage;
    bool playingAni;

    public void OnEnable()
    {
        SyncInfos();
        SyncUnLockState();
        playingAni = false;
    }

    public void SyncInfos()
    {
        playTimes.text = UtilTools.StringBuilder("已游玩", PlayerPrefs.GetInt("HavePlay" + RoomID), "次");
        BindButton(GetComponent<Button>(), ClickRoom, ButtonAniType.shake);
    }

    public void SyncUnLockState()
    {
        // Rooms below ID 5 are never locked; from 5 up, the lock shows until the LevelUnlockState
        // value for this RoomID is 1.
        if (RoomID >= 5)
            unLockImage.SetActive(CheckUnLockState());
        else 
            unLockImage.SetActive(false);
    }


    public void ClickRoom()
    {
        // Room 4 only shows a notice and cannot be entered.
        if (RoomID == 4)
        {
            SystemTipPanel.ShowTip("本关稍后开放");
            return;
        }
        // Blocks clicks during the unlock spin.
        if (playingAni) return;
        if (unLockImage.activeSelf)
        {
            UIManager.CreatePanel<UnlockLevelPanel>(showParams: new object[] { this });
        }
        else
        {
            RoomManager.ins.currentLevelID = RoomID;
            // RoomID also serves as the index into rooms.
            RoomManager.ins.ChangeRoom(RoomManager.ins.rooms[RoomID], () =>
            {
                UIManager.GetPanelScript<TitlePanel>().HideSelf();
                UIManager.GetPanelScript<SelectLevelPanel>().HideSelf();
                PlayerPrefs.SetInt("HavePlay" + RoomID,PlayerPrefs.GetInt("HavePlay" + RoomID)+1);
            });
        }
       
    }

    public bool CheckUnLockState()
    {
        // True means locked: any value other than 1, including the default 0.
        return PlayerPrefs.GetInt("LevelUnlockState" + RoomID, 0) != 1;
    }

    public void UnLockSuccess()
    {
        UIManager.GetPanelScript<SelectLevelPanel>().coinUnit.SyncCoin();
        playingAni = true;
        PlayerPrefs.SetInt("LevelUnlockState" + RoomID,1);
        // Two 0.5 s full turns, 1 s in all, before the lock image hides and clicks work again.
        transform.DOLocalRotate(new Vector3(0, 360, 0), 0.5f, RotateMode.FastBeyond360).SetLoops(2).OnComplete(() =>
        {
            unLockImage.SetActive(false) ;
            playingAni = false; }
        );
    }
}
