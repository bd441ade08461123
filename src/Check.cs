/*
 * Wiggles the object about its z axis one second after start. The swing is a sine of up to 60
 * degrees at two cycles per second, fading to zero over one second. It then waits Add_ more
 * seconds before the next wiggle.
 */
using UnityEngine;

public class Check : MonoBehaviour {

	float start;
	
	public float dec;
	
	public float Add_ = 10;
	// Use this for initialization
	void Start () {
		start = Time.time + dec;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time - start > 1) {
			
			float t = Time.time - start - 1;
			float angle = Mathf.Sin(t*Mathf.PI*4)*60;
			
			float intensite = (1 - t);
			
			if(t>1) {
				start = Time.time + Add_;
				angle = 0;
				intensite = 0;
			}
			
			transform.localEulerAngles = angle*Vector3.back * intensite;
		}
	}
}
