/*
 * Every half second, tints this object's widget light green while signed in to game services and
 * white otherwise, keeping its alpha.
 */
using UnityEngine;

public class playservicesStatusColor : MonoBehaviour {

	private float lt;

	void Update(){
		if(Time.time-lt > 0.5f){
			lt=Time.time;
		UIWidget label = GetComponent<UIWidget>();
		label.color = AndroidPlugin.GameServices.isSignedIn() ? new Color(157.0f/255.0f, 255.0f/255.0f, 137.0f/255.0f, label.alpha) : new Color(1, 1, 1, label.alpha);
		}
	}
}
