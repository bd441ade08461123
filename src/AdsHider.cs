using UnityEngine;

public class AdsHider : MonoBehaviour {

	public int adsIndex;
	
	public bool skip = false;
	// Use this for initialization
	void Start () {
		if(enabled) OnEnable();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable()
	{
		if(skip) return;
		if(PluginScript.Instance!=null)
			PluginScript.Instance.hidePub(adsIndex);
	}
	void OnDisable()
	{
		// A set skip suppresses exactly one re-show, then clears itself so the next disable shows
		// the ad again.
		if (skip) {
						skip=false;
						return;
				}
		if(PluginScript.Instance!=null)
			PluginScript.Instance.showPub(adsIndex,0,0);
	}
}
