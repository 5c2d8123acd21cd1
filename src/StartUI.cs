/*
 * Runs a main menu that switches between a main panel, a how-to-play panel and a score panel, and
 * turns sound on and off. Start finds the buttons by name in the scene, attaches their click
 * handlers and hides the two extra panels so only the main panel is visible. Each panel handler
 * turns on its panel and turns off the panel it replaces. The sound button stores its on/off state
 * in its own tag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class StartUI : MonoBehaviour {
	//开始游戏按钮
	private GameObject StartGame;
	//学习按钮
	private GameObject HowToPlay;
	//返回主菜单
	private GameObject Return;
	//排行版
	private GameObject Scouse;
	// OKbtu
	private GameObject Ok;
	//声音调节
	private GameObject soundCK;
	//主菜单 ui
	public GameObject MainUI;
	//如何玩
	public GameObject HowToPlayUI;
	//排行版
	public GameObject ScouseUI;

	/// <summary>
	/// Score labels in display order: items 0, 1 and 2 get the saved keys "one", "two" and "three".
	/// </summary>
	private List<GameObject> okScouse = new List<GameObject>();

	private string soundOnSprite = "btn_mute_off";
	private string soundOffSprite = "btn_mute_on";


	// Use this for initialization
	void Start () {
		soundCK = GameObject.Find ("SoundC&K");
		Ok = GameObject.Find ("OK");
		HowToPlay = GameObject.Find ("HowToPlay");
		StartGame = GameObject.Find ("StartGame");
		Return = GameObject.Find ("Return");
		Scouse = GameObject.Find ("ScouseButton");
		okScouse.Add(GameObject.Find("one"));
		okScouse.Add(GameObject.Find("two"));
		okScouse.Add(GameObject.Find("three"));

		// Every GameObject.Find above must have found its object first. Assigning with = replaces
		// any handler already set.
		UIEventListener.Get (StartGame).onClick = goButtonClick;
		UIEventListener.Get (HowToPlay).onClick = howButtonClick;
		UIEventListener.Get (Return).onClick = returnButtonClick;
		UIEventListener.Get (Scouse).onClick = scouseButtonClick;
		UIEventListener.Get (Ok).onClick = returnMianButtonClick;
		UIEventListener.Get (soundCK).onClick = soundCKClick;

		HowToPlayUI.SetActive (false);
		ScouseUI.SetActive (false);
	}

	public void returnMianButtonClick(GameObject go){
		ScouseUI.SetActive (false);
		MainUI.SetActive (true);
	}

	public void scouseButtonClick(GameObject go){
		for (int i = 0; i < okScouse.Count; i++) {
			switch (i) {
			case 0:
				// PlayerPrefs.GetInt returns 0 for a key that was never saved, so an empty slot
				// shows 0.
				okScouse [i].GetComponent<UILabel> ().text = PlayerPrefs.GetInt ("one").ToString ();
				break;
			case 1:
				okScouse [i].GetComponent<UILabel> ().text = PlayerPrefs.GetInt ("two").ToString ();
				break;
			case 2:
				okScouse [i].GetComponent<UILabel> ().text = PlayerPrefs.GetInt ("three").ToString ();
				break;
			}
		}
		ScouseUI.SetActive (true);
		MainUI.SetActive (false);
	}
	// 暂停开关声音
	public void soundCKClick(GameObject go){
		UnityEngine.Debug.Log ("ONClick");
		// Only the exact tags "ON" and "Off" are handled. Any other tag leaves the audio and the
		// sprite unchanged.
		if (soundCK.tag == "ON") {
			AudioManager._instance.endAudio ();
			soundCK.tag = "Off";
		} else if (soundCK.tag == "Off") {
			AudioManager._instance.startAudio ();
			soundCK.tag = "ON";
		}
		// Called after the tag changes, so the sprite shows the new state.
		changeName ();
	}


	//切换UI
	private void changeName(){
		// The sprite is set from the tag after it has been flipped.
		if (soundCK.tag == "ON") {
			soundCK.GetComponent<UISprite> ().spriteName = soundOnSprite;
		} else if (soundCK.tag == "Off") {
			soundCK.GetComponent<UISprite> ().spriteName = soundOffSprite;
		}
	}


	//返回主菜单
	public void returnButtonClick(GameObject go){
		HowToPlayUI.SetActive (false);
		MainUI.SetActive (true);
	}

	//如何玩
	public void howButtonClick(GameObject go){
		ScouseUI.SetActive (false);
		HowToPlayUI.SetActive (true);
		MainUI.SetActive (false);
	}

	//开始游戏
	public void goButtonClick(GameObject go){
		// The scene is loaded by name, so "Demo01" must be a scene included in the build.
		SceneManager.LoadScene ("Demo01");
	}

}
