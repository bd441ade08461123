/*
 * Each frame, sets the panel's clip rectangle from viewport fractions. The left/top and
 * right/bottom points are mapped through the camera into world space, then into this object's
 * local space.
 */
using UnityEngine;

[ExecuteInEditMode]
public class clipPercent : MonoBehaviour
{
    public float top;
    public float bottom;
    public float left;
    public float right;
    
    public UICamera cam;
    private UIPanel pannel;

    // Use this for initialization
    void Start ()
    {
    }
    
    // Update is called once per frame
    void Update ()
    {
        if (pannel == null)
        {
            pannel = this.gameObject.GetComponent<UIPanel>();
        }

        Vector3 hg = new Vector3(left, top, 0);
        Vector3 bd = new Vector3(right, bottom, 0);

        hg = cam.GetComponent<Camera>().ViewportToWorldPoint(hg);
        bd = cam.GetComponent<Camera>().ViewportToWorldPoint(bd);
        hg = gameObject.transform.InverseTransformPoint(hg);
        bd = gameObject.transform.InverseTransformPoint(bd);

        // Center is the midpoint of the two corners and size is their difference; local corners
        // (-100, 50) and (100, -50) give (0, 0, 200, -100).
        pannel.clipRange = new Vector4(
            (hg.x + bd.x) / 2,
            (hg.y + bd.y) / 2,
            bd.x - hg.x,
            bd.y - hg.y
            );
    }
}
