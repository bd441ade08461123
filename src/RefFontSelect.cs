/*
 * On its first Update only, sets the replacement of the shared font f from the device's system
 * language, using elseFont for anything but Chinese, Japanese, Korean or Thai.
 */
using UnityEngine;


public class RefFontSelect : MonoBehaviour {


	public UIFont f;
	public UIFont fontChinese;
	public UIFont fontKO;
	public UIFont fontJA;
	public UIFont fontTH;
	public UIFont elseFont;

	private int n;

	void Update () {
		if(n!=0) return;
		n++;
		SystemLanguage sl = Application.systemLanguage;
		if(sl==SystemLanguage.Chinese) {
			f.replacement = fontChinese;
		} else if( sl==SystemLanguage.Japanese){
			f.replacement = fontJA;
		} else if( sl == SystemLanguage.Korean) {
			f.replacement = fontKO;
		} else if( sl==SystemLanguage.Thai) {
			f.replacement = fontTH;
		} else {
			f.replacement = elseFont;
		}
		
	}
}
