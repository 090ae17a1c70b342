/*
 * A settings screen with three toggles for music, sound effects and vibration, stored in
 * PlayerData. Each flag uses 0 for on and 1 for off. A toggle flips it with 1 minus the value,
 * then resyncs the matching pair of on/off objects. Opening animates the board in and syncs all
 * three pairs, so the panel reflects values changed elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class SettingPanel : PanelLogic
{
    public CoinUnit coinUnit;
    public Transform Tran_Board;
    public CanvasGroup CG;
    public Transform coinFactory;

    public GameObject MusicOn;
    public GameObject MusicOff;
    public GameObject SoundOn;
    public GameObject SoundOff;
    public GameObject VibrateOn;
    public GameObject VibrateOff;
    public SettingPanel() : base("SettingPanel")
    {

    }

    protected override void OnInit()
    {
    }

    protected override void OnOpen(object[] showParams)
    {
        SoundControl.Instance.PlaySound("ClickJump");
        coinUnit.SyncCoin();
        Tran_Board.localScale = Vector3.zero;
        CG.DOKill();
        CG.alpha = 0;
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        Tran_Board.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
       

        SyncMusicBtnState();
        SyncSoundBtnState();
        SyncVibrateBtnState();
    }

    protected override void OnClose(bool pushSelf)
    {
        base.OnClose(pushSelf);
    }

    public void OpenSign()
    {
    }
    public void ClosePanel()
    {
        SoundControl.Instance.PlaySound("ClickNoJump");
        CG.DOKill();
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        Tran_Board.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            HideSelf();
        });
        
    }

    public void Tip(string s)
    {
    }
    public void SyncMusicBtnState()
    {
        // 0 means on, so for the values 0 and 1 exactly one object of the pair is active; any
        // other value hides both.
        MusicOn.SetActive(PlayerData.MusicOpen==0);
        MusicOff.SetActive(PlayerData.MusicOpen == 1);
    }

    public void SyncSoundBtnState()
    {
        SoundOn.SetActive(PlayerData.SoundOpen == 0);
        SoundOff.SetActive(PlayerData.SoundOpen == 1);
    }

    public void SyncVibrateBtnState()
    {
        VibrateOn.SetActive(PlayerData.VibrateOpen == 0);
        VibrateOff.SetActive(PlayerData.VibrateOpen == 1);
    }

    public void ChangeMusic()
    {
        // Example: 0 becomes 1, so music is off and the background track stops. 1 becomes 0, and
        // BGM starts again.
        PlayerData.MusicOpen = 1 - PlayerData.MusicOpen;
        SyncMusicBtnState();
        if(PlayerData.MusicOpen==0)
        {
            SoundControl.Instance.PlaySoundBG("BGM");
        }
        else
        {
            SoundControl.Instance.StopBG();
        }
            SoundControl.Instance.PlaySound("ClickNoJump");
    }

    public void ChangeSound()
    {
        // No audio is started or stopped here; only the stored flag and the button pair change.
        PlayerData.SoundOpen = 1 - PlayerData.SoundOpen;
        SyncSoundBtnState();
        SoundControl.Instance.PlaySound("ClickNoJump");
    }

    public void ChangeVibrate()
    {
        PlayerData.VibrateOpen = 1 - PlayerData.VibrateOpen;
        SyncVibrateBtnState();
        if (PlayerData.VibrateOpen==0)
        {
            // A short vibration confirms the setting, and only when vibration was just switched
            // on.
            SoundControl.Instance.PlayVibrate();
        }
        SoundControl.Instance.PlaySound("ClickNoJump");
    }
}
