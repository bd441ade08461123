/*
 * Turns a tap on the board into a cell index and hands it to the rules, ignoring taps while the
 * side to move is played by the AI.
 */
using UnityEngine;


public class BoardScript : MonoBehaviour {
	public UICamera piecesCamera;
	public Rules r;
	
	private void Start()
	{
	}

	public static Vector3 TouchLocation(GameObject g)
	{
		Transform transform = g.transform;
		Camera camera = NGUITools.FindCameraForLayer(g.layer);
		Vector2 touchPos = UICamera.lastTouchPosition;

		Vector3 inWorldPosition = camera.ScreenToWorldPoint(touchPos);
		Vector3 inLocalPosition = transform.worldToLocalMatrix.MultiplyPoint3x4(inWorldPosition);

		return inLocalPosition;
	}

	void OnClick()
	{
		if (r.WhiteToPlay && Rules.AIPlayWhite) return;
		if (!r.WhiteToPlay && Rules.AIPlayBlack) return;
		
		var v = TouchLocation(gameObject);

		var x = v.x;
		var y = v.y; 

		// Local coordinates are scaled by 8 and shifted by 4, so a local x of 0.1 gives (int)4.8,
		// which is column 4. The lock on r keeps the move from interleaving with other code that
		// locks the same Rules object.
		lock (r) r.playCase((int)(4F + x*8), (int)(4F + y*8));
	}
	
}
