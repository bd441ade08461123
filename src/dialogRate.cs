/*
 * Rate prompt that blocks piece touches and every UICamera but mycam while shown. rate opens the
 * Play Store page for this package and closes; hide only closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class dialogRate : MonoBehaviour {

	private List<int> list;
	public UICamera mycam;
	
	public Camera[] cameras;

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
	
	void rate(){
		// Deactivating runs OnDisable, which hands the saved event masks back to the other
		// cameras.
		Application.OpenURL ("https://play.google.com/store/apps/details?id="+PluginScript.Instance.getPName());
		this.gameObject.SetActive(false);
	}
	
	public void hide(){
		this.gameObject.SetActive(false);
	}

}
