/*
 * On Start, replaces the UILabel's text with its TextManager translation, using the current text
 * as the key and turning literal backslash-n pairs into newlines.
 */
using UnityEngine;

public class TranslationCCText : MonoBehaviour {

	public bool translateMe = true;

	// Use this for initialization
	void Start () {
	
		if(GetComponent<UILabel>() != null && translateMe &&  GetComponent<UILabel>() != null)
		{
			string s =GetComponent<UILabel>().text;
			
			GetComponent<UILabel>().text = TextManager.translate[s].Replace("\\n", "\n");
		}
	}
	
	
}
