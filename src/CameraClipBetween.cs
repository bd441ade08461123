/*
 * Each frame, sets this camera's viewport rect so it draws only the screen area below the top
 * collider's lower edge.
 */
using UnityEngine;

[ExecuteInEditMode]

public class CameraClipBetween : MonoBehaviour
{
	
	public UICamera cameraRenderTop;
    public BoxCollider top;
	
	public UICamera cameraRenderBottom;
	public BoxCollider bottom;
	
    void Update()
    {
		Vector3 t =  top.center - top.size*.5f;
		Vector3 b =  bottom.center + bottom.size*.5f;
		
		Vector2 itop = cameraRenderTop.GetComponent<Camera>().WorldToViewportPoint(top.gameObject.transform.TransformPoint(t));
		Vector2 ibottom = cameraRenderBottom.GetComponent<Camera>().WorldToViewportPoint(bottom.gameObject.transform.TransformPoint(b));
		ibottom = new Vector2(0, 0);
		
		UICamera cameraMain = GetComponent<UICamera>();
		
		// Because ibottom is zero, the rect starts at the bottom of the screen and its height
		// equals the top edge's viewport y.
		Rect r = new Rect(0, ibottom.y, 1, itop.y - ibottom.y);
		cameraMain.GetComponent<Camera>().rect = r;
    }

}
