/*
 * Keeps the current room and switches rooms through a timed transition. Start sets the static ins,
 * opens the room already in CurrentRoom and initializes the item bar and tip panel. ChangeRoom
 * plays the transition and swaps rooms at 0.5 s. At 1 s it hides the transition, reports a level
 * start if needed and restarts the per-second level timer. Callers set currentLevelID before
 * calling it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Room Manager
/// </summary>
public class RoomManager : MonoBehaviour {

	public static RoomManager ins;

	/// <summary>
	/// 物品栏
	/// </summary>
	public DragItemRoot dragItemRoot;

	/// <summary>
	/// 提示窗
	/// </summary>
	public TipPanel tipPanel;



	/// <summary>
	/// 当前房间
	/// </summary>
	public BaseRoom CurrentRoom;

	public GameObject commonRoot;

	/// <summary>
	/// 转场Pannel
	/// </summary>
	public Animation change;

	/// <summary>
	///房间集合
	/// </summary>
	public List<BaseRoom> rooms;

	[Serializable]
	public class LevelTips
	{
		public List<string> tips;
	}


	public List<LevelTips> levelTips;
	//记录通关时间
	public int levelTime;
	public int currentLevelID;

	// Use this for initialization
	void Start () {
		ins = this;
		if (CurrentRoom != null)
			CurrentRoom.Open ();
		dragItemRoot.Init ();
		tipPanel.Init ();

		commonRoot.gameObject.SetActive (true);
		dragItemRoot.gameObject.SetActive (true);
	}

	/// <summary>
    /// 房间切换
    /// </summary>
    /// <param name="room"></param>
    /// <param name="action"></param>
	public void ChangeRoom(BaseRoom room,Action action=null)
	{
		change.gameObject.SetActive (true);
		change.Play ();
		SoundControl.Instance.PlaySound ("change");

		// The old room is hidden, action runs, and then the new room opens; a null room hides the
		// current one but leaves it as CurrentRoom.
		TimerManager.AddDelayTimer ("waitChange", 0.5f, (args) => {
			SoundControl.Instance.PlaySound ("change");
			if (CurrentRoom != null) {
				CurrentRoom.gameObject.SetActive (false);
			}
			if (action != null)
				action.Invoke ();
			if (room != null) {
				CurrentRoom = room;
				CurrentRoom.Open ();
			}

		});


		TimerManager.AddDelayTimer ("waitClose", 1, (args) => {
			// Reported only while no success is stored for this level; for currentLevelID 3 the
			// key is SuccessCount3 and the id is level3.
			int successCount = PlayerPrefs.GetInt ("SuccessCount" + ins.currentLevelID, 0);
			if (successCount == 0) {
				TJGsa.Param param = new TJGsa.Param ();
				param.id = "level" + ins.currentLevelID;
				Debug.Log ("LevelStart:" + param.id);
				TJGsa.LevelStart (param);
			}
			change.gameObject.SetActive (false);
			levelTime = 0;
			// levelTime counts whole seconds from this point.
			TimerManager.AddTimerRepeat ("LevelTime", 1, (LevelArgs) => {
				levelTime++;
			});

		});
	}



	// Update is called once per frame
	void Update () {
		
	}


}
