/*
 * Builds a label's text from a translated format string. Its %1$s to %3$s placeholders take the
 * translations of the non-null parameter keys. Also formats second counts as mm:ss.
 */
using UnityEngine;

public class txtFormat : MonoBehaviour
{

	public string format;
	public string param1;
	public string param2;
	public string param3;
	public UILabel lbl;
	
	
	public static string timerMinutes(float s){return timerMinutes(Mathf.RoundToInt(s));}
	public static string timerMinutes(int secondes){
		// Example: 125 seconds gives 2 minutes and 5 seconds, shown as 02:05. Minutes are not
		// capped, so 6000 gives 100:00.
		int minutes = secondes/60;
		secondes = secondes%60;
		return (minutes<10?"0":"")+minutes+":"+(secondes<10?"0":"")+secondes;
	}
	
		
	// Use this for initialization
	public void Start ()
	{
		
		string txt = TextManager.translate[format];
		if(param1!=null)
			txt = txt.Replace("%1$s", TextManager.translate[param1]);
		if(param2!=null)
			txt = txt.Replace("%2$s", TextManager.translate[param2]);
		if(param3!=null)
			txt = txt.Replace("%3$s", TextManager.translate[param3]);
		
		lbl.text = txt;
		
		
	}
	
	
}
