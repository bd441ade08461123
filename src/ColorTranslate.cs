/*
 * Starts the attached texture or sprite as transparent black, then moves its colour 5% of the way
 * to opaque white each frame. After 60 frames about 0.95^60 ≈ 4.6% of the gap remains, so the
 * speed depends on frame rate.
 */
using UnityEngine;

public class ColorTranslate : MonoBehaviour {

	UITexture texture;
	UISprite sprite;

	// Use this for initialization
	void Start () {
		texture = gameObject.GetComponent<UITexture>();
		if(texture!=null)
			texture.color = new Color(0,0,0,0);
		
		sprite = gameObject.GetComponent<UISprite>();
		if(sprite!=null)
			sprite.color = new Color(0,0,0,0);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		float value = .05f;
		
		if(texture!=null)
			texture.color = Color.white*value + texture.color*(1-value);
			
		if(sprite!=null)
			sprite.color = Color.white*value + sprite.color*(1-value);
	}
}
