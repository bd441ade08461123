/*
 * Keeps one ad slot visible while the object is enabled. Enabling hides the slot in
 * showAtExitIndex and shows adsIndex through the plugin. Disabling hides adsIndex and shows the
 * exit slot again. Setting skip lets one disable pass with no effect.
 */
using UnityEngine;

public class AdsShower : MonoBehaviour {

	public int adsIndex;
	
	
	public bool skip = false;
	public int showAtExitIndex = -1;

	// Use this for initialization
	void Start () {
		if(enabled) OnEnable();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable()
	{
		if(PluginScript.Instance!=null)
		{
			PluginScript.Instance.hidePub(showAtExitIndex);
			PluginScript.Instance.showPub(adsIndex,0,0);
		}
	}
	void OnDisable()
	{
		if (skip) {
			skip=false;
			return;
		}
		if(PluginScript.Instance!=null)
		{
			PluginScript.Instance.hidePub(adsIndex);
			// The value -1 means no exit slot, so nothing is shown again.
			if(showAtExitIndex!=-1)
				PluginScript.Instance.showPub(showAtExitIndex,0,0);
		}
	}
}
