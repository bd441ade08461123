/*
 * Shows the app-of-the-day texture on a UITexture. While enabled it registers SetTexture with
 * AppOfTheDayU5's load callback and removes it on disable. The callback makes the texture visible
 * with a white tint.
 */
using UnityEngine;

public class AppOfTheDay : MonoBehaviour {

    public UITexture spriteButton;

	public static AppOfTheDayU5 Instance{
        get { return AppOfTheDayU5.Instance; }
	}

    void OnEnable()
    {
        AppOfTheDayU5.Instance.addOnLoaded(SetTexture);
    }

    void OnDisable() 
    {
        AppOfTheDayU5.Instance.onloaded -= SetTexture;
    }

    public void SetTexture(Texture t)
    {
		spriteButton.enabled = true;
        spriteButton.mainTexture = t;
        spriteButton.color = Color.white;
    }
}
