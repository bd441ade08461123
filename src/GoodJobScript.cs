/*
 * Holds inspector references for a result panel's title and points labels, sound objects, button
 * and difficulty object, with no logic.
 */
using UnityEngine;

public class GoodJobScript : MonoBehaviour {
	public UILabel title;
    public UILabel points;
    public GameObject sound1;
    public GameObject sound2;
    public GameObject button;
    public GameObject difficulty;
}
