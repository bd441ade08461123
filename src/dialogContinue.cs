/*
 * Resume-game dialog that hides itself at start when the "last_game" pref is 0. While active it
 * turns off piece touches and zeroes the event masks of every UICamera except mycam, restoring
 * both on disable. hide_continue_last_game clears the pref and starts tw, and
 * hide_continue_last_game_aux deactivates the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class dialogContinue : MonoBehaviour {

	private List<int> list;
	public UICamera mycam;
	
	public Camera[] cameras;

	public UITweener tw;

	// Use this for initialization
	void Start () {
		// An absent key also reads as 0.
		if(PlayerPrefs.GetInt("last_game")==0) this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable(){
		Piece.touch_enabled = false;

		list = new List<int>();
		cameras=Camera.allCameras;
		
		foreach(Camera c in cameras){
			UICamera uic = c.gameObject.GetComponent<UICamera>();
			if(uic==null) continue;
			if(uic==mycam) continue;
			// Masks are saved in camera order; OnDisable repeats the same walk and skips to
			// restore them by index.
			list.Add((int)uic.eventReceiverMask);
			uic.eventReceiverMask = 0;
		}
	}

	void OnDisable(){
		Piece.touch_enabled = true;
		int i=0;
		foreach(Camera c in cameras){
			if(!c) continue;
			UICamera uic = c.gameObject.GetComponent<UICamera>();
			if(uic==null) continue;
			if(uic==mycam) continue;
			uic.eventReceiverMask = list[i++];
		}
	}
	
	void continue_last_game(){
		LoadSceneScript.LoadLevel ("ingame");
	}
	
	public void hide_continue_last_game(){
		PlayerPrefs.SetInt ("last_game", 0);
		PlayerPrefs.Save ();
		tw.enabled = true;
	}
	
	public void hide_continue_last_game_aux(){
		this.gameObject.SetActive(false);
	}
}
