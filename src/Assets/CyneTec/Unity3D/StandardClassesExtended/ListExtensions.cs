/*
 * Adds an in-place Fisher–Yates shuffle to lists, drawing from one shared Random.
 */
using System;
using System.Collections.Generic;

namespace Assets.CyneTec.Unity3D.StandardClassesExtended
{
    public static class ListExtensions
    {
        private static readonly Random Random = new Random();

        /// <summary>Puts the items in a random order, in place.</summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                // j ranges over 0..i, so an item can stay where it is; lists of 0 or 1 items skip
                // the loop.
                int j = Random.Next(i + 1);
                T item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }
    }
}
