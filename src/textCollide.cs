/*
 * Each frame, including in edit mode, sizes this object's BoxCollider to the label's relativeSize
 * and offsets its center so the box covers the text from the label's pivot.
 */
using UnityEngine;

[ExecuteInEditMode]
public class textCollide : MonoBehaviour
{
    /// <summary>
    /// collider a redimensionner
    /// </summary>
    private BoxCollider b;

    private UILabel lbl;

    // Use this for initialization
    void Start ()
    {
    }
    
    // Update is called once per frame
    void Update ()
    {
        if (b == null)
        {
            b = GetComponent<BoxCollider>();
        }
        if (lbl == null)
        {
            lbl = GetComponent<UILabel>();
        }
        b.size = lbl.relativeSize;
        // The center starts as the half extents. Axes the pivot centers on are then zeroed, and
        // the sign is flipped on axes where the text extends negatively. A TopLeft pivot with size
        // (4, 2) gives (2, 1), then (2, -1).
        b.center = b.size / 2f;
        if (lbl.pivot == UIWidget.Pivot.Center ||
            lbl.pivot == UIWidget.Pivot.Top ||
            lbl.pivot == UIWidget.Pivot.Bottom)
        {
            b.center = new Vector2(0, b.center.y);
        }
        if (lbl.pivot == UIWidget.Pivot.Center ||
            lbl.pivot == UIWidget.Pivot.Left ||
            lbl.pivot == UIWidget.Pivot.Right)
        {
            b.center = new Vector2(b.center.x, 0);
        }
        // Text extends left of any pivot not on the left edge, so the x offset becomes negative.
        if (lbl.pivot != UIWidget.Pivot.Left && 
            lbl.pivot != UIWidget.Pivot.TopLeft &&
            lbl.pivot != UIWidget.Pivot.BottomLeft)
        {
            b.center = new Vector2(-b.center.x, b.center.y);
        }
        if (lbl.pivot != UIWidget.Pivot.Bottom &&
            lbl.pivot != UIWidget.Pivot.BottomLeft &&
            lbl.pivot != UIWidget.Pivot.BottomRight)
        {
            b.center = new Vector2(b.center.x, -b.center.y);
        }
    }
}
