/*
 * Every frame, spreads the direct-child UIAnchors evenly across the width by setting their x
 * relative offsets, leaving y untouched.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class alignXAnchors : MonoBehaviour
{
    public bool toUpdate;

    private void Update()
    {
        toUpdate = false;
        var k = new List<UIAnchor>(gameObject.GetComponentsInChildren<UIAnchor>(false));
        k = k.FindAll(delegate(UIAnchor x) { return x.transform.parent == transform; });
        for (int i=0; i < k.Count; i++)
        {
            // With three anchors the offsets are -0.25, 0 and 0.25.
            float f1 = ((i + 1)/(k.Count + 1f)) - 0.5f;
            k[i].relativeOffset = new Vector2(f1, k[i].relativeOffset.y);
        }
    }
}
