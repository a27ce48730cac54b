/*
 * Randomly reorders lists and char arrays in place with Unity's Random, so results follow its
 * global seed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
 
public static class Utility
{
    /// <summary>
    /// Shuffles the element order of the specified list.
    /// </summary>
    /// <usage>List<string> ls; ls.Shuffle();</usage>
    public static void Shuffle<T>(this IList<T> list) 
    {
        for ( int i=0; i<list.Count; ++i)
		{
			int idx1 = i;
			// Integer Random.Range excludes its max, so idx2 lies in [i, Count-1]; swapping from
			// the unfixed tail, i included, makes every order equally likely.
			int idx2 = Random.Range( i, list.Count );
			T tmp = list[ idx1 ];
			list[ idx1 ] = list[ idx2 ];
			list[ idx2 ] = tmp;
		}
    }

    public static void ShuffleArray(char[] char_array) 
    {
        for (int i = 0; i < char_array.Length; ++i)
        {
            int idx1 = i;
            int idx2 = Random.Range(i, char_array.Length);
            char tmp = char_array[idx1];

            char_array[idx1] = char_array[idx2];
            char_array[idx2] = tmp;
        }
    }
}
