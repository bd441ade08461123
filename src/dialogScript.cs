/*
 * Number picker. On enable it zeroes the event masks of other UICameras and shows valeurInt; incr
 * and decr step it by one. ok closes and passes the value to selector.insert, and no closes
 * without passing it.
 */
using UnityEngine;
using System.Collections.Generic;

public class dialogScript:MonoBehaviour
{
		private List<int> list;
		public UICamera mycam;
		
		public UILabel titre;
		public UILabel valeurLbl;
		
		public textSelector selector;
	
		public int valeurInt;
		
		void OnEnable(){
				list = new List<int>();
				
				foreach(Camera c in Camera.allCameras){
				UICamera uic = c.gameObject.GetComponent<UICamera>();
				if(uic==null) continue;
				if(uic==mycam) continue;
				list.Add((int)uic.eventReceiverMask);
				uic.eventReceiverMask = 0;
				}
				
				if(valeurLbl!=null) valeurLbl.text = "" + valeurInt;
		}
		
		void OnDisable(){
		int i=0;
		// Cameras are fetched again, so the restored masks line up only if the same UICameras
		// exist, in the same order, as at enable.
		foreach(Camera c in Camera.allCameras){
		UICamera uic = c.gameObject.GetComponent<UICamera>();
		if(uic==null) continue;
		if(uic==mycam) continue;
		uic.eventReceiverMask = list[i++];
		}
		}
		
		public void incr(){
		Debug.Log ("incr");	
		valeurInt++;
		valeurLbl.text = ""+valeurInt;
		}
		
		public void decr(){
		Debug.Log ("decr");	
		valeurInt--;
		valeurLbl.text = ""+valeurInt;
		}
		
		public void ok(){
		// Deactivating first gives the other cameras their input back before the value reaches
		// selector.
		this.gameObject.SetActive(false);
		selector.insert (valeurInt);
		}
		
		public void no(){
		this.gameObject.SetActive(false);
		}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
