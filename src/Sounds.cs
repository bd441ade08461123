using UnityEngine;

public class Sounds : MonoBehaviour {
	/// <summary>
	/// Played when a disc is captured
	/// </summary>
	public AudioSource pris;
}
