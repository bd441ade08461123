using UnityEngine;

[ExecuteInEditMode]
public class FillWithMargin : MonoBehaviour
{
    /// <summary>
    /// Le bord externe à droite du board
    /// </summary>
    public UITexture borderLeft;

    /// <summary>
    /// Le board.
    /// </summary>
    public UITexture board;

    void Start ()
    {
    }
    
    void Update ()
    {
        // la position du bord droit est l'opposée de la position top du board
        // donc la position du top du board est l'opposée de la position du bord droit
        Vector3 pos = - 2f * (borderLeft.transform.localPosition + borderLeft.transform.localScale);
        // on a donc notre scale
        this.transform.localScale = new Vector3(pos.x,pos.x,1f);
    }
}
