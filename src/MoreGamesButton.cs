/*
 * On click, opens one of two plugin game listings, chosen by otherGames, then shows an
 * interstitial.
 */
using UnityEngine;


public class MoreGamesButton : MonoBehaviour 
{
	public bool otherGames;
	
	#region UI generated methods
	void OnClick()
	{
		if (otherGames)
		{
			PluginScript.Instance.showOtherGames();
		}
		else
		{
			PluginScript.Instance.showMoreGames();
		}
		PluginScript.Instance.InterstitielShow();
	}
	#endregion
}
