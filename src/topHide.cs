using UnityEngine;

/// <summary>
/// Script deploiment pour les tutos.
/// </summary>
public class topHide : MonoBehaviour
{
	/// <summary>
	/// delai de notification
	/// </summary>
	public float dt;


	/// <summary>
	/// debut de deploiment
	/// </summary>
	public float start;

    /// <summary>
    /// duree de l'animation
    /// </summary>
    public float duration;

    /// <summary>
    /// Cadre allonge pour simuler le deploiement.
    /// </summary>
    public Transform scale;

    /// <summary>
    /// position de depart a maintenir.
    /// </summary>
    public Vector3 fstPos;

    /// <summary>
    /// initialisation.
    /// </summary>
	void Start ()
	{
	}

	/// <summary>
	/// Reactive l'anim
	/// </summary>
	void OnEnable()
	{
		// Each enable restarts the animation after a delay of dt.
		start = Time.time + dt;
	}

	/// <summary>
	/// Deroulement de l'anim
	/// </summary>
	void Update ()
	{
		if(start<Time.time && Time.time < start + duration)
		{
            // Zero means not yet captured. Once captured, the value is kept across re-enables.
            if (fstPos == Vector3.zero)
            {
                fstPos = transform.localPosition;
            }
            float f = (Time.time - start) / duration;
			// Rises by the scale's y times progress, e.g. y scale 200 at halfway gives 100 up.
			transform.localPosition = fstPos +scale.localScale.y*f* Vector3.up;
		}
        // After the animation it snaps back to the start position and hides itself until it is
        // enabled again.
        if (Time.time > start + duration)
        {
            transform.localPosition = fstPos;
            gameObject.SetActive(false);
        }
	}

}
