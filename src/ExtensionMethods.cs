/*
 * Adds an in-place list shuffle and a layer setter that reaches a transform and all of its
 * descendants.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ExtensionMethods
{
    // Fisher-Yates.
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            // The upper bound is exclusive, so j lies in 0..i. With 3 items, i = 2 picks from
            // 0..2, then i = 1 picks from 0..1.
            int j = Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    public static void SetLayersRecursively(this Transform trans, int layer)
    {
        trans.gameObject.layer = layer;
        for (int i = 0; i < trans.childCount; i++)
        {
            trans.GetChild(i).SetLayersRecursively(layer);
        }
    }
}
