/*
 * Adds a value to the hash set stored under a key, first creating and storing a one-element set if
 * the key is absent, and returns that set.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public static class Extensions
	{
		public static HashSet<TValue> AddOrUpdate<TKey, TValue>(this Dictionary<TKey, HashSet<TValue>> dictionary, TKey key, TValue value)
		{
			if (dictionary.ContainsKey(key)) 
			{
				HashSet<TValue> hashset = dictionary[key];
				hashset.Add(value);
				return hashset;
			}
			else
			{
				HashSet<TValue> hashset = new() { value };
				dictionary.Add(key, hashset);
				return hashset;
			}
		}
	}
}
