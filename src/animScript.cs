using UnityEngine;

public class animScript : MonoBehaviour
{
    /// <summary>
    /// Debut de l'anim
    /// </summary>
    private float start;

    /// <summary>
    /// Duree de l'anim
    /// </summary>
    public float lenAnim;

    /// <summary>
    /// delais de depart
    /// </summary>
    public float decAnim;

    /// <summary>
    /// Taille finale
    /// </summary>
    Vector3 t;

    /// <summary>
    /// Taille a atteindre
    /// </summary>
    public UISprite ObjectSized;

    /// <summary>
    /// Assure que l'animation n'attend pas l'objet
    /// </summary>
    public UICamera camera;

    /// <summary>
    /// Defini une marge sur la taile des caméras pour éviter que le texte débort.
    /// </summary>
    public float relativeMargin;

    private int n;

    void Start()
    {
        // Nothing.
    }

    /// <summary>
    /// Binary search on this scale that keeps point v of ObjectSized inside the camera rect, less
    /// the margin on all sides. It ends on f2, the upper bound.
    /// </summary>
    private void find(float f1, float f2, Vector3 v, int n)
    {
        n--;
        if (n == 0) {
            transform.localScale = f2 * Vector3.one;
            return;
        }
		float t = (f1 + f2) / 2;
        transform.localScale = t * Vector3.one;
        Vector3 wspos = ObjectSized.transform.TransformPoint(v);
        Vector2 viewPort = camera.GetComponent<Camera>().WorldToViewportPoint(wspos);
        if (viewPort.x < camera.GetComponent<Camera>().rect.xMin + relativeMargin ||
            viewPort.x > camera.GetComponent<Camera>().rect.xMax - relativeMargin ||
            viewPort.y < camera.GetComponent<Camera>().rect.yMin + relativeMargin ||
            viewPort.y > camera.GetComponent<Camera>().rect.yMax - relativeMargin
            )
        {
            find(f1, t, v,n);
        }
        else {
            find(t, f2, v, n);
        }
    }
    void Update()
    {
        n++;
        // init runs once, on the first Update.
        if (n == 1)
        {
            init();
        }
        float nographtime = Time.time - start;
        // During the decAnim delay the scale stays at the zero set by init.
        if (nographtime > 0) {
            float pct = nographtime / lenAnim;
            // Easing exp(-0.1/pct): 0.37 at a tenth of lenAnim, 0.82 at half, 0.90 at the end. It
            // keeps creeping toward t after that.
            pct = Mathf.Exp(-0.1f / pct);
            transform.localScale = t * pct;
        }
    }

    public void init()
    {
        UIStretch stretch = GetComponent<UIStretch>();
        if (stretch != null)
        {
            // Disabled so that only this script drives the scale.
            stretch.enabled = false;
        }
        if (ObjectSized != null)
        {
            // Nine probes over 0..2, leaving a bracket of 2/512.
            find(0, 2, Vector3.one / 2,10);
        }
        start = Time.time + decAnim;
        // The fitted scale becomes the target, then the object starts from zero.
        t = transform.localScale;
        transform.localScale = Vector3.zero;
    }
}
