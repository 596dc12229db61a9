/*
 * Removes the item at a given index from a list and returns it, holding a lock on the list while
 * doing so.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class ListExtensions
{
    public static T RemoveAndGetItem<T>(this IList<T> list, int iIndexToRemove)
    {
        lock (list)
        {
            T temp = list[iIndexToRemove];
            list.RemoveAt(iIndexToRemove);

            return temp;
        }
    }
}
