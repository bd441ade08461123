/*
 * At start, switches every UIRoot to fixed-size scaling, with a height that keeps the screen's
 * aspect ratio at a width of minWidth.
 */
using UnityEngine;

public class uiroot2 : MonoBehaviour
{
    public int minWidth;
	// Use this for initialization
	void Start ()
    {
        UIRoot[] list = UIRoot.list.ToArray();
        foreach (UIRoot ur in list)
        {
			// Integer math: a 1080x1920 screen with minWidth 720 gives 1280.
			ur.manualHeight = Screen.height * minWidth / Screen.width;
            ur.scalingStyle = UIRoot.Scaling.FixedSize;
        }
    }
}
