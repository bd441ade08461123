using UnityEngine;

[ExecuteInEditMode]
public class sameposition : MonoBehaviour
{
	public GameObject g;

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
	{ 
		if (g == null) return;
		transform.position = g.transform.position;
        // Follows g in world x and y, but local z is forced to 0.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
	}
}
