/*
 * Drives one board disc. Its sprite steps one frame per 1/24 s tick toward the frame for its
 * color, after an optional wait counted in ticks, and a sound plays on the tick where the frame
 * index is 4. Once metrics is set, it is rescaled every frame and eased toward the position of its
 * cell. Equality is by reference only.
 */
using UnityEngine;
using System;

public class Piece : MonoBehaviour {

	public static bool touch_enabled;

    static System.Random r = new System.Random();
	
	[Serializable]
	public enum Color {None=0, White=1, Black=2}
    Color color_ = Color.Black;
	public Rules rules;
	public Metrics metrics;
	public int caseX, caseY;
	
	public int bitmapIndex = 1;
	public int toBitmap = 1;
	
	public BoxCollider collider;
	
	public int wait;
	
	public UISprite ui;
	public Vector3 normalScale;
	public UIAtlas angledAtlas;
	
	int n;
	float lastTick;
	float angle;
	
	/// <summary>
	/// Any color other than White, None included, maps to White.
	/// </summary>
	static public Color other(Color c){
		if (c == Color.White) return Color.Black;
		return Color.White;
	}
	
	public Color color {
		get {
			return color_;
		}
		set {
            color_ = value;
            // White targets frame 1 and every other color frame 7. A flip from black to white
            // therefore steps 7 to 1 over six ticks, about a quarter of a second.
            toBitmap = (value == Color.White) ? 1 : 7;
		}
	}
	
	public void resetBitmap(){
        if (ui == null) return;
        ui.spriteName = PieceSprite.spriteName(bitmapIndex, ui.atlas);
		if (collider != null) {
			collider.size = new Vector3(1f, 1f, 1f);
			collider.center = new Vector3(0f, 0f, 0f);
		}
	}

	public void reScale() {
		transform.localScale = (new Vector3(160, 160, 1) * metrics.boardScale());
	}
	
	void Update() {
		// n only increases once metrics is set, so a new random angle from 0 to 359 is drawn on
		// every frame until then. The angle is applied only while the atlas's replacement is the
		// angled atlas.
		if (n == 0) angle = r.Next(360);

		if (ui.atlas.replacement == angledAtlas) {
			transform.localEulerAngles = new Vector3(0f, 0f, angle);
		} else {
			transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		}
		
		if (Time.time - lastTick > 1f/24f) {
			lastTick = Time.time;
			if (wait > 0) {
				wait--;
			} else {
                if (bitmapIndex == 4 && rules != null) {
                    rules.sounds.pris.Play();
                }
				if (bitmapIndex < toBitmap) {
					bitmapIndex++;
					resetBitmap();
				}
				if (bitmapIndex > toBitmap) {
					bitmapIndex--;
					resetBitmap();
				}
			}
		}

        if (metrics == null) return;

		n++;
		if (n == 1) { 
			resetBitmap();
		}
		
		reScale();
		normalScale = transform.localScale;
		var target = target_position();
		gameObject.name = "" + color + " " + caseX + "-" + caseY;
		// The blend factor is capped at 0.2. At 60 fps, deltaTime*15 is 0.25, so each frame covers
		// 20% of the remaining distance; at 100 fps it is 0.15.
		var alpha = Time.deltaTime * 15;
		if (alpha > 0.2f) alpha = 0.2f;
		transform.localPosition = transform.localPosition*(1 - alpha) + target*alpha;
	}

	public void place(){
		var target = target_position();
		transform.localPosition = target;
	}

	public Vector3 target_position(){
		// The y coordinate adds half a cell, so position_caseY can truncate without rounding:
		// caseY 3 sits at 3.5*dy and maps back to 3. position_caseX instead adds 0.5 before
		// truncating, which rounds to the nearest column.
		return metrics.zero() + metrics.dx()
			* Vector3.right*caseX + metrics.dy()*Vector3.up*(caseY + 0.5F);
	}

	public int position_caseX(){
		return (int)((transform.localPosition - metrics.zero()).x/metrics.dx() + 0.5f);
	}
	
	public int position_caseY(){
		return (int)((transform.localPosition - metrics.zero()).y/metrics.dy());
	}

	public bool inAnim(){
		if (wait != 0) return true;
		if (bitmapIndex != toBitmap) return true;
		if (metrics == null) return true; 
		var target = metrics.zero() + metrics.dx()
			* Vector3.right*caseX + metrics.dy()*Vector3.up*(caseY + 0.5F);
		var dist = target - transform.localPosition;
		var dist2 = dist.sqrMagnitude;
		// A squared distance above 3 means the piece is still more than about 1.73 units from its
		// cell, so it counts as still animating.
		return dist2 > 3;
	}
	
	public override bool Equals (object y)
	{
		return System.Object.ReferenceEquals(this, y);
	}
	
	public override int GetHashCode ()
	{
		return base.GetHashCode ();
	}
	
	/// <summary>
	/// These operators replace UnityEngine.Object's comparison with a plain reference test.
	/// </summary>
	public static bool operator == (Piece x, Piece y)
	{
		return System.Object.ReferenceEquals(x, y);
	}
	
	public static bool operator != (Piece x, Piece y) {
		return !System.Object.ReferenceEquals(x, y);
	}
}
