/*
 * A component holding a Rules reference and a target position.
 */
using UnityEngine;

public class PieceCapturee : MonoBehaviour {
	public Rules rules;
	public Vector3 target;
}
