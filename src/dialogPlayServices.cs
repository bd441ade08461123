/*
 * Game-services menu. While enabled it scales in from zero, turns off piece touches and zeroes the
 * event masks of other UICameras, restoring them on disable. Every half second Update greys the
 * achievements and leaderboards labels and switches the connect or disconnect text by sign-in
 * state. The two show handlers act only when signed in. hide scales back to zero and deactivates
 * the object through hide_aux.
 */
using UnityEngine;
using System.Collections.Generic;

public class dialogPlayServices : MonoBehaviour {
	
	private List<int> list;
	public UICamera mycam;
	
	public Camera[] cameras;

	public UILabel connection;
	public UILabel leaderboards;
	public UILabel achievments;

	public Color gray;

	public TranslatedString connect;
	public TranslatedString disconnect;

	private float lt;

	public TweenScale tw;

	void Update(){
		// Polls sign-in state at most twice a second.
		if(Time.time-lt > 0.5f){
			lt=Time.time;
		bool signed = AndroidPlugin.GameServices.isSignedIn();
		achievments.color = signed ? Color.white : gray;
		leaderboards.color = signed ? Color.white : gray; 
		connection.text = signed ? disconnect.str : connect.str;
		}
	}

	void OnSignInSignOut(){
		if(AndroidPlugin.GameServices.isSignedIn()){
			AndroidPlugin.GameServices.signOut();
		} else AndroidPlugin.GameServices.signIn();
	} 

	void OnAchievments(){
		if(AndroidPlugin.GameServices.isSignedIn()) AndroidPlugin.GameServices.Achievements.show ();
	}

	void OnLeaderboards(){
		if(AndroidPlugin.GameServices.isSignedIn()) AndroidPlugin.GameServices.Leaderboards.showAll ();
	}


	void OnEnable(){

		// The tween calls finishedLoading when it reaches full scale, so the labels are resized
		// once the dialog is at its final size.
		tw.callWhenFinished ="finishedLoading";
				tw.from = Vector3.zero;
				tw.to = Vector3.one;
				tw.Reset ();
				tw.enabled = true;

		Piece.touch_enabled = false;

		list = new List<int>();
		cameras=Camera.allCameras;
		
		foreach(Camera c in cameras){
			UICamera uic = c.gameObject.GetComponent<UICamera>();
			if(uic==null) continue;
			if(uic==mycam) continue;
			// OnDisable restores these in this same order.
			list.Add((int)uic.eventReceiverMask);
			uic.eventReceiverMask = 0;
		}
	}

	void finishedLoading () {
		achievments.gameObject.GetComponent<TextScale> ().resize ();
		leaderboards.gameObject.GetComponent<TextScale> ().resize ();
		connection.gameObject.GetComponent<TextScale> ().resize ();
	}


	void OnDisable(){
		Debug.Log ("disabled");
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
	
	/// <summary>
	/// The tween is reset before from and to are swapped, so it plays from full size down to zero
	/// and ends by calling hide_aux.
	/// </summary>
	public void hide(){
		tw.Reset ();
		tw.callWhenFinished = "hide_aux";
		tw.from = Vector3.one;
		tw.to = Vector3.zero;
		tw.enabled = true;
	}
	
	public void hide_aux(){
		Debug.Log ("aux");
		this.gameObject.SetActive(false);
	}
}
