/*
 * Quit or leave confirmation that blocks piece touches and other UICameras while active. Cancel
 * closes it and resumes the rules timer if one is set. Home either quits the application when quit
 * is true, or clears the saved game, sets skip on any AdsShower here and loads the home scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class dialogQuit : MonoBehaviour {

	private List<int> list;
	public bool quit;
	
	public Rules rules;
	
	public UICamera mycam;
	
	public Camera[] cameras;
	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnEnable(){
		Piece.touch_enabled = false;
		Debug.Log ("enable");
		list = new List<int>();
		cameras=Camera.allCameras;
		
		foreach(Camera c in cameras){
			UICamera uic = c.gameObject.GetComponent<UICamera>();
			if(uic==null) continue;
			if(uic==mycam) continue;
			list.Add((int)uic.eventReceiverMask);
			uic.eventReceiverMask = 0;
		}
	}

	
	void OnDisable(){
		Piece.touch_enabled = true;
		Debug.Log ("disable");

		int i=0;
		foreach(Camera c in cameras){
			if(!c) continue;
			UICamera uic = c.gameObject.GetComponent<UICamera>();
			if(uic==null) continue;
			if(uic==mycam) continue;
			uic.eventReceiverMask = list[i++];
		}
	}
	
	public void onCancel(){
		Debug.Log ("OnCancel");
		this.gameObject.SetActive(false);
		
		if(rules!=null) rules.continueTimer ();
		
	}
	
	public void onHome(){
		Debug.Log ("onHome");
		if(quit) Application.Quit ();
		else {
			
			// With last_game at 0, dialogContinue hides itself, so no resume is offered.
			PlayerPrefs.SetInt ("last_game", 0);
			PlayerPrefs.Save ();
			
			if(GetComponent<AdsShower>()!=null) GetComponent<AdsShower> ().skip = true;
			
			LoadSceneScript.LoadLevel ("home");
		}		
	}
}
