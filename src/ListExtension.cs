/*
 * Shuffles any IList in place with Fisher–Yates, swapping each slot from the end with a random
 * slot at or before it.
 */
using System;
using System.Collections.Generic;

public static class ListExtension
{
    public static void Shuffle<T>(this IList<T> list)
    {
        
        int n = list.Count;
        while (n > 1) {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
