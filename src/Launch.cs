/*
 * Boots the game from one scene object. Awake sets the static instance, adds the timer and sound
 * components, initialises UI, starts background music and loads sign-in data, then opens the title
 * panel, setting up each service before a later step uses it. It also quits on Escape and clears
 * timers on quit.
 */
using UnityEngine;

public class Launch : MonoBehaviour
{
    public GameType gameType;

    public static Launch ins;

    void Awake()
    {
        ins = this;
        gameObject.AddComponent<TimerManager>();
        UIManager.Init();
        SoundControl soundControl = gameObject.AddComponent<SoundControl>();
        soundControl.Init();
        SoundControl.Instance.PlaySoundBG("BGM");
        SignInPanel.InitSignData();

        UIManager.CreatePanel<TitlePanel>();
    }

    void GameStart()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TJApp.Quit();
        }
    }


    private void OnApplicationQuit()
    {
        TimerManager.ClearTimer();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
    }

    /// <summary>
    /// Returns false for game types without ads; otherwise it follows TJAds.RewardReady, forced
    /// true for one channel string.
    /// </summary>
    public bool CheckCanShowVedio()
    {
        bool isLoad = false;
        if (gameType == GameType.hasADhasPay || gameType == GameType.hasADnoPay)
        {
            isLoad = TJAds.RewardReady();
            if (!string.IsNullOrEmpty(TJApp.channel) && TJApp.channel.Equals("4399"))
            {
                isLoad = true;
            }
        }
        return isLoad;
    }
}
