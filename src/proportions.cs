using UnityEngine;


// Script adaptant une texture suivent les propotions d'origines.
// Fonctionne avec une sprite.
[ExecuteInEditMode]
public class proportions : MonoBehaviour
{
    // une sprite
    private UITexture t;
    private UISprite s;
    public bool debug;

    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // initialisation
        if (t == null)
        {
            t = gameObject.GetComponent<UITexture>();
        }
        if (s == null)
        {
            s = gameObject.GetComponent<UISprite>();
        }
        float width;
        float height;

        // on isole la plus grande
        if (s != null)
        {
            // Pixel-perfect sets the scale to the sprite's native size, which is then read back as
            // its dimensions.
            s.MakePixelPerfect();
            width = transform.localScale.x;
            height = transform.localScale.y;
        }
        else
        {
            // Without a sprite, the texture's pixel size is used.
            width = t.mainTexture.width;
            height = t.mainTexture.height;
        }

        if (debug)
        {
            Debug.Log("width : " + width + "height : " + height);
        }

        // The longer side becomes 100 and the other keeps the ratio, e.g. 1600x900 gives
        // 100x56.25.
        float plusgrande = Mathf.Max(width, height);
       // on ramene la plus grande dimension a 100
       // 1600 = 100
       // 900 = x
       transform.localScale = new Vector3(
                width*100/plusgrande, 
                height*100/plusgrande, 
                1);
	}
}
