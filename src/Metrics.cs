using UnityEngine;

/// <summary>
/// Board geometry that places a piece: the first square's corner, a square's size and the board's scale.
/// </summary>
public interface Metrics
{
	Vector3 zero();
	float dx();
	float dy();
	float boardScale();
}
