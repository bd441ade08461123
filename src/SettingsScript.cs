using UnityEngine;

public class SettingsScript : SettingsHome
{
	/// <summary>
	/// Hides the panel at once, without the slide
	/// </summary>
	public void hideNow()
	{
		if (!gameObject.activeSelf) return;
		hide();
		if (tween != null)
		{
			tween.transform.localPosition = tween.to;
			tween.enabled = false;
		}
		gameObject.SetActive(false);
	}
}
