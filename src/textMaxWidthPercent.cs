/*
 * For its first ten frames, sets the label's line width to the fraction w of either g's x scale or
 * the screen width converted to UI units.
 */
using UnityEngine;

[ExecuteInEditMode]
public class textMaxWidthPercent : MonoBehaviour
{
    public float w;
    public GameObject g;
    private int n;

    // Update is called once per frame
    void Update ()
    {
        n++;
        if (n > 10)
        {
            return;
        }
        UILabel l = GetComponent<UILabel>();
        if (g != null)
        {
            l.lineWidth = (int)((g.transform.localScale.x * w));
        }
        else
        {
            // For example, 800 pixels with an adjustment of 1.5 and w of 0.5 gives 600.
            l.lineWidth = (int)(Screen.width * UIRoot.GetPixelSizeAdjustment(gameObject)* w);
        }
    }
}
