using UnityEngine;

public class grille : MonoBehaviour {

	public int x;
	public int y;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void fixme(Rules metrics){
		// Places the item at column x, row y from board metrics, half a cell higher than the row
		// origin.
		transform.localPosition = metrics.zero() + metrics.dx ()*Vector3.right*x + metrics.dy ()*Vector3.up*(y+0.5f);
	}

}
