/*
 * Scales a label evenly in x and y as large as it can go while its far corner stays inside the
 * camera's horizontal viewport range or, when a collider is set, inside that collider as seen from
 * the camera. Update reruns resize for ten frames after start or after the parent's scale changes,
 * and again whenever the text differs from the text seen at the last resize. Each bisection in
 * find writes trial scales straight to the transform before resize sets the final one.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextScale : MonoBehaviour
{
    private UILabel label;
    /// <summary>
    /// Si non nul s'assurer que le texte rentre dans la camera
    /// </summary>
    public Camera camera;
    /// <summary>
    /// Si different de null verifie que le texte rentre dans le trigger pour l'affichage.
    /// </summary>
    public BoxCollider collider;
    /// <summary>
    /// Defini une marge sur la taile des caméras pour éviter que le texte débort.
    /// </summary>
    public float relativeMargin;

    private string extext;
    private Vector2 exrelativeSize;
    private Vector3 exParentLocalScale;
    /// <summary>
    /// Counts calls since start or since the last parent scale change.
    /// </summary>
    private int n;
    public bool debug;
    /// <summary>
    /// Multiplies the 96 upper bound of every search, so 2 lets the label grow up to 192.
    /// </summary>
    public float fstRedim = 1;

    // Use this for initialization
    void Start()
    {
        n = 0;
        resize();
    }

    // Update is called once per frame
    void Update()
    {
        if (camera == null)
        {
            camera = NGUITools.FindCameraForLayer(this.gameObject.layer);
        }
        if (label == null)
        {
            label = gameObject.GetComponent<UILabel>();
        }
        if (label == null)
        {
            return;
        }
        if (transform.parent.localScale != exParentLocalScale)
        {
            n = 0;
            exParentLocalScale = transform.parent.localScale;
        }
        // n++ < 10 holds for the first ten calls after a reset (n 0 to 9); after that only a text
        // change resizes.
        if (n++ < 10 || label.text != extext)
        {
            resize();
        }
    }

    /// <summary>
    /// A appeller pour obliger la redimentionnement
    /// </summary>
    public void resize()
    {
        if (label == null)
        {
            label = gameObject.GetComponent<UILabel>();
        }
        if (label == null)
        {
            return;
        }
        extext = label.text;
        if (camera == null)
        {
            return;
        }
        // The collider's enabled state is saved here and restored at the end; it is forced on
        // meanwhile so that find's ray tests run against it.
        bool b = collider == null ? true : collider.enabled;
        if (collider != null)
        {
            collider.enabled = true;
        }
        Vector2 relativeSize = label.relativeSize;
        float s = 96;
        // Each case probes the label corners farthest from its pivot, in local units, because
        // those leave the bounds first as the scale grows. Where two corners are equally far, both
        // are searched and the smaller scale is kept. For example, a TopLeft pivot tests (x, -y),
        // the bottom-right corner.
        switch (label.pivot)
        {
            case UIWidget.Pivot.Bottom:
                s = Mathf.Min(find(0, 96 * fstRedim, new Vector3(relativeSize.x / 2, relativeSize.y, 1), 7),
                        find(0, 96 * fstRedim, new Vector3(-relativeSize.x / 2, relativeSize.y, 1), 7)
                    );
                break;
            case UIWidget.Pivot.BottomLeft:
                s = find(0, 96 * fstRedim, new Vector3(relativeSize.x, relativeSize.y, 1), 7);
                break;
            case UIWidget.Pivot.BottomRight:
                s = find(0, 96 * fstRedim, new Vector3(-relativeSize.x, relativeSize.y, 1), 7);
                break;
            case UIWidget.Pivot.Center:
                s = Mathf.Min(find(0, 96 * fstRedim, new Vector3(relativeSize.x / 2, relativeSize.y / 2, 1), 7),
                        find(0, 96 * fstRedim, new Vector3(-relativeSize.x / 2, -relativeSize.y / 2, 1), 7)
                    );
                break;
            case UIWidget.Pivot.Left:
                s = Mathf.Min(find(0, 96 * fstRedim, new Vector3(relativeSize.x, relativeSize.y / 2, 1), 7),
                        find(0, 96 * fstRedim, new Vector3(relativeSize.x, -relativeSize.y / 2, 1), 7)
                    );
                break;
            case UIWidget.Pivot.Right:
                s = Mathf.Min(find(0, 96 * fstRedim, new Vector3(-relativeSize.x, relativeSize.y / 2, 1), 7),
                        find(0, 96 * fstRedim, new Vector3(-relativeSize.x, -relativeSize.y / 2, 1), 7)
                    );
                break;
            case UIWidget.Pivot.Top:
                s = Mathf.Min(find(0, 96 * fstRedim, new Vector3(relativeSize.x / 2, -relativeSize.y, 1), 7),
                        find(0, 96 * fstRedim, new Vector3(-relativeSize.x / 2, -relativeSize.y, 1), 7)
                    );
                break;
            case UIWidget.Pivot.TopLeft:
                s = find(0, 96 * fstRedim, new Vector3(relativeSize.x, -relativeSize.y, 1), 7);
                break;
            case UIWidget.Pivot.TopRight:
                s = find(0, 96 * fstRedim, new Vector3(-relativeSize.x, -relativeSize.y, 1), 7);
                break;
        }
        if (collider != null)
        {
            // With a collider, relativeMargin acts as a factor on the found scale, whereas without
            // one it is a viewport inset in find; 0.9 turns a found 40 into 36.
            s *= relativeMargin;
        }
        // The z scale is kept at 1, and this replaces whatever scale the last probe left.
        transform.localScale = s * Vector3.up + s * Vector3.right + Vector3.forward;
        if (debug)
        {
            Debug.Log("---------");
        }
        if (collider != null)
        {
            collider.enabled = b;
        }
    }

    /// <summary>
    /// Bisection over a uniform scale with n counting down, so n = 7 gives six probes. From [0, 96]
    /// it probes 48; on a fit it moves to [48, 96] and probes 72; on a miss it moves to [48, 72].
    /// Once the range is 1.5 wide, the rounded-up midpoint is returned.
    /// </summary>
    private float find(float f1, float f2, Vector3 v, int n)
    {
        n--;
        if (n == 0)
        {
            f2 = (f1 + f2) / 2;
            f2 = Mathf.Ceil(f2);
            return f2;
        }
        float t = (f1 + f2) / 2;
        transform.localScale = t * Vector3.one;
        Vector3 wspos = transform.TransformPoint(v);
        Vector2 viewPort = camera.WorldToViewportPoint(wspos);
        bool b = true;
        if (debug)
        {
            Debug.Log("f1=" + f1 + "  \tf2=" + f2 + " (viewPort.x=" + viewPort.x + " / " + (camera.rect.xMax - relativeMargin) + ")");
        }
        if (collider != null)
        {
            // With a collider, a probe fits only if the camera ray through the corner's viewport
            // point hits that collider.
            Ray ray = camera.ViewportPointToRay(viewPort);
            RaycastHit hit;
            if (!collider.Raycast(ray, out hit, 100000000f))
            {
                b = false;
            }
        }
        else
        {
            // Without a collider, only x is checked, against the camera rect shrunk by
            // relativeMargin on each side.
            if (viewPort.x < camera.rect.xMin + relativeMargin)
            {
                if (debug)
                {
                    Debug.Log("trop gauche");
                }
                b = false;
            }
            if (viewPort.x > camera.rect.xMax - relativeMargin)
            {
                if (debug)
                {
                    Debug.Log("trop droite");
                }
                b = false;
            }
        }

        if (!b)
        {
            return find(f1, t, v, n);
        }
        else
        {
            return find(t, f2, v, n);
        }
    }
}
