using UnityEngine;

/// <summary>
/// Taile une sprite pour ce calquer sur deux labels, tout en etant fullscreen
/// </summary>
[ExecuteInEditMode]
public class SpriteSizeBetween1 : MonoBehaviour
{
	/// <summary>
	/// Debuggage
	/// </summary>
    public bool debug;

	/// <summary>
	/// Camera de rendu de la sprite
	/// </summary>
    public UICamera cameraRender;

	/// <summary>
	/// Label sur sprite
	/// </summary>
    public UILabel top;

	/// <summary>    
	/// Label sous sprite
	/// </summary>
    public UILabel bottom;

	/// <summary>
	/// Sprite a taille
	/// </summary>
    public UISprite sprite;

	/// <summary>
	/// Calcul du redimensionnement
	/// </summary>
    public bool repos;
    /// <summary>
    /// Frame counter. It forces resize during the first ten frames.
    /// </summary>
    private int n;

	/// <summary>
	/// Si non zero force la taille de la sprite pour quel ne rentre pas dans les camera.
	/// </summary>
    public float relativeMargin;

	/// <summary>
	/// points terminal de la camera
	/// </summary>
    public Vector2 viewPorttop, viewPortbottom;

	/// <summary>
	/// Retourne point d'une surface avec un pivot
	/// </summary>
	/// <returns>The point.</returns>
	/// <param name="relativeSize">Relative size.</param>
	/// <param name="p">Pivot</param>
    public Vector3 getPoint(Vector3 relativeSize, UIWidget.Pivot p)
    {
        // Offset of a pivot point from the centre for a given size, e.g. size (200,100) with
        // TopLeft gives (-100,50,0).
        Vector3 ret = Vector3.zero;
        switch (p)
        {
            case UIWidget.Pivot.Center:
                ret = Vector3.zero;
                break;
            case UIWidget.Pivot.Left:
                ret = new Vector3(-relativeSize.x / 2, 0, 0);
                break;
            case UIWidget.Pivot.Right:
                ret = new Vector3(relativeSize.x / 2, 0, 0);
                break;
            case UIWidget.Pivot.Top:
                ret = new Vector3(0, relativeSize.y / 2, 0);
                break;
            case UIWidget.Pivot.TopLeft:
                ret = new Vector3(-relativeSize.x / 2, relativeSize.y / 2, 0);
                break;
            case UIWidget.Pivot.TopRight:
                ret = new Vector3(relativeSize.x / 2, relativeSize.y / 2, 0);
                break;
            case UIWidget.Pivot.Bottom:
                ret = new Vector3(0, -relativeSize.y / 2, 0);
                break;
            case UIWidget.Pivot.BottomLeft:
                ret = new Vector3(-relativeSize.x / 2, -relativeSize.y / 2, 0);
                break;
            case UIWidget.Pivot.BottomRight:
                ret = new Vector3(relativeSize.x / 2, -relativeSize.y / 2, 0);
                break;
        }
        return ret;
    }

	/// <summary>
	/// Retourne un point d'un sprite en reperentiel local
	/// </summary>
	/// <returns>The point.</returns>
	/// <param name="s">Surface</param>
	/// <param name="p">Pivot</param>
    public Vector3 getPoint(UISprite s, UIWidget.Pivot p)
    {
        return getPoint(s.relativeSize, p);
    }

	/// <summary>
	/// Retourne un point d'un label en reperentiel local
	/// </summary>
	/// <returns>The point.</returns>
	/// <param name="s">Surface</param>
	/// <param name="p">Pivot</param>
    public Vector3 getPoint(UILabel s, UIWidget.Pivot p)
    {
        return getPoint(s.relativeSize, p);
    }

	/// <summary>
	/// Retourne le point par rapport a la camera d'un objet (en WorldSpace)
	/// </summary>
	/// <returns>The view port.</returns>
	/// <param name="cameraRender">Camera de rendu</param>
	/// <param name="s">Surface</param>
	/// <param name="p">Pivot</param>
    public Vector2 getViewPort(UICamera cameraRender, UISprite s, UIWidget.Pivot p)
    {
        // Subtracting the widget's own pivot offset moves a centre-based point into local space,
        // whose origin is the pivot. For example, a TopLeft sprite asked for BottomRight gives
        // (w,-h).
        Vector3 pivotEnd = getPoint(s, p); // coordonnées si pivot au centre
        Vector3 pivotInital = getPoint(s, s.pivot); // coordonnées reel
        Vector3 pos = pivotEnd - pivotInital;
        Vector3 wspos = s.transform.TransformPoint(pos);
        // The result is in viewport units, where 0..1 spans the camera.
        return cameraRender.GetComponent<Camera>().WorldToViewportPoint(wspos);
    }

	/// <summary>
	/// Retourne le point par rapport a la camera d'un objet (en WorldSpace)
	/// </summary>
	/// <returns>The view port.</returns>
	/// <param name="cameraRender">Camera de rendu</param>
	/// <param name="s">Surface</param>
	/// <param name="p">Pivot</param>
    public Vector2 getViewPort(UICamera cameraRender, UILabel s, UIWidget.Pivot p)
    {
        Vector3 p1 = getPoint(s, p); // coordonnées si pivot au centre
        Vector3 p0 = getPoint(s, s.pivot); // coordonnées reel
        Vector3 pos = p1 - p0;
        Vector3 wspos = s.transform.TransformPoint(pos);
        return cameraRender.GetComponent<Camera>().WorldToViewportPoint(wspos);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // When idle, resize runs on frames 2 through 10: repos is set on frames 1 to 9 and used
        // the frame after. It also runs whenever repos is set from outside, in edit mode too.
        n++;
        if (repos)
        {
            repos = false;
            resize();
        }
        if (n < 10)
        {
            repos = true;
        }
    }

    /// <summary>
    /// A appeller pour obliger la redimentionnement
    /// </summary>
    public void resize()
    {
        if (cameraRender == null)
        {
            return;
        }
        // The bottom edge of the top label is the limit that checkTopBottom uses.
        viewPorttop = getViewPort(cameraRender, top, UIWidget.Pivot.Bottom);
        viewPortbottom = getViewPort(cameraRender, bottom, UIWidget.Pivot.Top);
        // This is a binary search of the uniform scale in 0..2000. It makes 19 probes, leaving a
        // bracket of 2000/2^19, about 0.004.
        find(0, 2000, 20);
        if (debug)
        {
            Debug.Log("---------");
        }
    }

    private void find(float f1, float f2, int n)
    {
        n--;
        if (n == 0)
        {
            // The search keeps f1, the largest scale found to fit, or 0 if none did. Z is restored
            // to 1.
            transform.localScale = f1 * Vector3.up + f1 * Vector3.right + Vector3.forward;
            return;
        }
        float t = (f1 + f2) / 2;
        // A trial scale on this transform. The sprite's corners follow it only if the sprite is
        // this object or a descendant.
        transform.localScale = t * Vector3.one;
        bool inb = inBounds();
        if (!inb)
        {
            find(f1, t, n);
        }
        else
        {
            find(t, f2, n);
        }
    }

    /// <summary>
    /// The sprite fits only if all four of its corners pass.
    /// </summary>
    private bool inBounds()
    {
        Vector2 viewPortHG = getViewPort(cameraRender, sprite, UIWidget.Pivot.TopLeft);
        Vector2 viewPortHD = getViewPort(cameraRender, sprite, UIWidget.Pivot.TopRight);
        Vector2 viewPortBG = getViewPort(cameraRender, sprite, UIWidget.Pivot.BottomLeft);
        Vector2 viewPortBD = getViewPort(cameraRender, sprite, UIWidget.Pivot.BottomRight);

        return inBounds(viewPortHG) && inBounds(viewPortHD) && inBounds(viewPortBG) && inBounds(viewPortBD);
    }

    private bool inBounds(Vector2 pt)
    {
        return checkCam(pt) && checkTopBottom(pt);
    }

    private bool checkCam(Vector2 viewPort)
    {
        // The margin is in viewport units. With a full rect and margin 0.05, x must lie between
        // 0.05 and 0.95.
        if (viewPort.x < cameraRender.GetComponent<Camera>().rect.xMin + relativeMargin)
        {
            if (debug)
            {
                Debug.Log("trop gauche");
            }
            return false;
        }
        if (viewPort.x > cameraRender.GetComponent<Camera>().rect.xMax - relativeMargin)
        {
            if (debug)
            {
                Debug.Log("trop droite");
            }
            return false;
        }

        return true;
    }

    private bool checkTopBottom(Vector2 viewPort)
    {
        // A corner fails only when it rises above the bottom edge of the top label.
        if (viewPort.y > viewPorttop.y)
        {
            if (debug)
            {
                Debug.Log("trop haut " + viewPort.y + " --- " + viewPorttop.y);
            }
            return false;
        }
        return true;
    }
}
