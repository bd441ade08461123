/*
 * Holds inspector references to three labels and two sprites that present a move, with no logic.
 */
using UnityEngine;

public class MovePresentationScript : MonoBehaviour {
    public UILabel lbl1;
    public UILabel lbl2;
    public UILabel counter;
    public UISprite s1;
    public UISprite s2;
}
