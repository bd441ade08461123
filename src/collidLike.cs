using UnityEngine;

[ExecuteInEditMode]
public class collidLike : MonoBehaviour
{
    /// <summary>
    /// creation de l'hitBox.
    /// </summary>
    private BoxCollider thisCollider;

    /// <summary>
    /// Collider a copier.
    /// </summary>
    public BoxCollider otherCollider;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (thisCollider == null)
        {
            thisCollider = gameObject.GetComponent<BoxCollider>();
        }

		// The centre goes through world space, so this box lands on the other box's centre even
		// with different parents or scales.
		thisCollider.center = gameObject.transform.InverseTransformPoint (
			this.otherCollider.gameObject.transform.TransformPoint (otherCollider.center));

		// Size is treated as a point and mapped like the centre. The other box's mapped origin is
		// then subtracted, leaving only the size vector in this local space.
		thisCollider.size = gameObject.transform.InverseTransformPoint (
			this.otherCollider.gameObject.transform.TransformPoint (otherCollider.size)) 
			- gameObject.transform.InverseTransformPoint (otherCollider.gameObject.transform.position);

    }
}
