/*
 * Exposes saved settings and a coin count as static int properties, each reading or writing its
 * own PlayerPrefs key on every access and giving 0 when the key is absent.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour
{
    public static int coin
    {
        get { return PlayerPrefs.GetInt("XHZCoin", 0); }
        set { PlayerPrefs.SetInt("XHZCoin", value); }
    }

    public static int MusicOpen
    {
        get { return PlayerPrefs.GetInt("MusicOpen", 0); }
        set { PlayerPrefs.SetInt("MusicOpen", value); }
    }
    public static int SoundOpen
    {
        get { return PlayerPrefs.GetInt("SoundOpen", 0); }
        set { PlayerPrefs.SetInt("SoundOpen", value); }
    }
    public static int VibrateOpen
    {
        get { return PlayerPrefs.GetInt("VibrateOpen", 0); }
        set { PlayerPrefs.SetInt("VibrateOpen", value); }
    }
}
