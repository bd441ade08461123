/*
 * Restores a checkbox from a PlayerPrefs int: 0 means unset and uses checkedByDefault, 1 means
 * checked, 2 means unchecked. It saves the state on click and sends functionName, with this object
 * as the argument, to target or to itself.
 */
using UnityEngine;

public class CheckBoxScript : MonoBehaviour {
	
	UICheckbox box;
	
	public string pref;
	
	public bool checkedByDefault = false;
	
	public GameObject target;
	public string functionName;
	
	// Use this for initialization
	void Start () {
		box = GetComponent<UICheckbox>();
		int pos = PlayerPrefs.GetInt(pref);
		box.isChecked = pos==0 ? checkedByDefault : pos==1;
		Send();
	}
	
	void OnClick()
	{
		PlayerPrefs.SetInt(pref, box.isChecked ? 1:2);
		Send();
	}
	
	private void Send()
	{
		// A null or empty name means no message is sent.
		if(functionName==null || functionName=="")
     		return;
   			
		if(target==null)
		{
			target = gameObject;
		}
		target.SendMessage(functionName, this.gameObject, SendMessageOptions.DontRequireReceiver);	
	}
}
