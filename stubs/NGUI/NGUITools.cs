// Stand-in for NGUI's NGUITools helpers: removing every child of a transform.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    // The children are detached at once (childCount is 0 afterwards) and destroyed.
    public static void DestroyChildren(Transform t)
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
        {
            children.Add(t.GetChild(i));
        }
        foreach (Transform child in children)
        {
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }
}
