/*
 * Shows the app-of-the-day texture on the required RawImage, subscribing SetTexture to
 * AppOfTheDayU5's loaded callback while enabled. When AutoCallback is set, Start also links
 * AppOfTheDayU5.Instance.Clicked to a Button and to an AdvancedButton. Each is looked for on this
 * object first, then on its parent.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.RawImage))]
public class AppOfTheDayTexture : MonoBehaviour {

    public bool AutoCallback = true;

    void Start()
    {
        if (AutoCallback)
        {
            UnityEngine.UI.Button b = GetComponent<UnityEngine.UI.Button>();
            // The parent lookup lets the image sit as a child of the clickable button.
            if(b== null)
                b= transform.parent.GetComponent<UnityEngine.UI.Button>();
            if(b != null)
                b.onClick.AddListener(AppOfTheDayU5.Instance.Clicked);
			
			AdvancedButton ab = GetComponent<AdvancedButton>();
			if(ab == null)
				ab= transform.parent.GetComponent<AdvancedButton>();
            if(ab != null)
                ab.onClick.AddListener(AppOfTheDayU5.Instance.Clicked);
        }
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
        GetComponent<UnityEngine.UI.RawImage>().enabled = true;
        GetComponent<UnityEngine.UI.RawImage>().texture = t;
    }
}
