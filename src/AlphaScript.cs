/*
 * Fades every label, sprite, sliced sprite and texture under this object over timeAnim seconds,
 * after a delay of dec seconds. With hide set, alpha falls from originAlpha to 0. Otherwise it
 * rises from originAlpha to 1.
 */
using UnityEngine;

public class AlphaScript : MonoBehaviour {

	
	public bool hide = false;
	
	UILabel[] label;
	UISprite[] sprite;	
	UITexture[] textures;
	UISlicedSprite[] slicedsprite;
	public float originAlpha;
	
	float start;
	
	public float dec = 0;

	public float timeAnim = 2;
	
	void OnEnable()
	{
		// Children are gathered only when the object is enabled, so widgets added later are not
		// faded.
		label = GetComponentsInChildren<UILabel>();
		sprite = GetComponentsInChildren<UISprite>();
		textures = GetComponentsInChildren<UITexture>();
		slicedsprite = GetComponentsInChildren<UISlicedSprite>();
		
		start = Time.time + dec;
		
		// Applies the starting alpha right away, before the first frame is drawn.
		Update();
	}
	void Update () 
	{
		float coeff = (Time.time - start)/timeAnim;
		
		if(coeff>1) coeff=1;
		if(coeff<0) coeff=0;
		
		float alpha;
		
		if(hide)
			alpha = originAlpha*(1-coeff);
		else
			alpha = originAlpha*(1-coeff) + coeff;
		
		foreach(UILabel l in label)
		{
			l.alpha = alpha;
		}
		
		foreach(UISprite s in sprite)
		{
			s.alpha = alpha;
		}
		foreach(UISlicedSprite s in slicedsprite)
		{
			s.alpha = alpha;
		}
		foreach(UITexture s in textures)
		{
			s.alpha = alpha;
		}
	}
}
