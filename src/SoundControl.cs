/// <summary>
/// 声音类
/// </summary>
using UnityEngine;
using System.Collections.Generic;

public class SoundControl : MonoBehaviour{
	public static SoundControl Instance;
	UnityEngine.AudioSource BG;
	UnityEngine.AudioSource needToDestroy;
	List<UnityEngine.AudioSource> audioSources = new List<UnityEngine.AudioSource>();//循环播放音效列表，便于停止
	/// <summary>
	/// Must be called to set Instance and create the vibrator, because this class has no Awake or
	/// Start.
	/// </summary>
	public void Init()
	{
		Instance = this;
		vibrator = new Vibrator();
	}

	/// <summary>
	/// 播放音效
	/// </summary>
	/// <param name="s"></param>
	public void PlaySound(string s,float _pitch = 1)
	{
		// A stored value of 1 turns sound effects off.
		if (PlayerData.SoundOpen == 1)
			return;

		ResourceManager.LoadRes(ResourceDefine.Sounds+s,(args)=>{
			UnityEngine.AudioClip clip=args[0] as UnityEngine.AudioClip;
			// Each call adds its own AudioSource, so effects can overlap; Update destroys a source
			// once it stops playing.
			UnityEngine.AudioSource source = gameObject.AddComponent<UnityEngine.AudioSource>();
			audioSources.Add(source);
			source.clip = clip;
			source.volume = 0.5f;
			source.pitch = _pitch;
			source.Play();
		});


	}

	/// <summary>
	/// 停止音效
	/// </summary>
	/// <param name="s"></param>
	public void StopSound(string s)
	{
		// Matches by clip name and stops every source using that clip; Update then removes the
		// stopped sources.
		for (int i = 0; i < audioSources.Count; i++)
		{
			if (audioSources[i].clip.name.Equals(s))
			{
				audioSources[i].Stop();
			}
		}
	}

	/// <summary>
	/// 播放背景音乐(循环播放)
	/// </summary>
	/// <param name="s"></param>
	public void PlaySoundBG(string s, float _pitch = 1)
	{
		// As with effects, a value of 1 turns music off.
		if (PlayerData.MusicOpen == 1)
			return;
		//如果播放了其它的背景音乐将其关闭
		if (BG != null) {
			// The previous track is destroyed before the new one starts loading.
			StopBG ();
		}

		ResourceManager.LoadRes(ResourceDefine.Sounds+s,(args)=>{
			UnityEngine.AudioClip clip=args[0] as UnityEngine.AudioClip;
			BG = gameObject.AddComponent<UnityEngine.AudioSource>();
			BG.loop = true;
			BG.clip = clip;
			BG.pitch = _pitch;
			BG.Play();
		});


	}

	public void SetBGPitch(float _pitch = 0)
    {
		if (BG == null)
			return;
		BG.pitch = _pitch;
    }

	/// <summary>
	/// 关闭背景音乐
	/// </summary>
	public void StopBG()
	{
		// Destroys only the AudioSource component; BG then tests as null in SetBGPitch.
		Destroy (BG);
	}
	void Update()
	{
		for(int i=0;i<audioSources.Count;i++)
		{
			needToDestroy =audioSources[i];
			if (!needToDestroy.isPlaying)
			{
				audioSources.Remove(needToDestroy);
				Destroy(needToDestroy);
			}

		}
	}
	/// <summary>
    /// 震动相关
    /// </summary>
	private Vibrator vibrator;
	/// <summary>
	/// 调用震动
	/// </summary>
	public void PlayVibrate()
	{
		// A value of 1 turns vibration off; the call is also skipped when Init has not run.
		if (PlayerData.VibrateOpen == 1)
			return;
		if (vibrator != null)
		{
			vibrator.vibrate(20);
		}
	}
}
