/*
 * Caches its BoxCollider at start, then switches it off every frame.
 */
using UnityEngine;

public class autodisableCollider : MonoBehaviour
{
    private BoxCollider b;

    void Start()
    {
        b = GetComponent<BoxCollider>();
    }

    void Update()
    {
        b.enabled = false;
    }
}
