/*
 * Sets a sprite's name from a color every frame, in edit mode too. The helpers map White to
 * "Coin01" and other colors to "Coin07", or a frame number i to "Coin0" followed by i, and neither
 * uses the atlas argument.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PieceSprite : MonoBehaviour {
	public Piece.Color color_;
	public UISprite ui;
	
	void Update() {
        ui.spriteName = PieceSprite.spriteName(color_, ui.atlas);
	}

    public static string spriteName(Piece.Color color_, UIAtlas atlas)
    {
        string atlng = (color_ == Piece.Color.White) ? "01" : "07";
        return "Coin"+atlng;
    }

    public static string spriteName(int i, UIAtlas atlas)
    {
        return "Coin0" + i;
    }
}
