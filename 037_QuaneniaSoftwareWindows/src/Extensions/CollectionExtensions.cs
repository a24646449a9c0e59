using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaneniaSoftware.Windows.Extensions
{
	/// <summary>Extensions of the collections.</summary>
	public static class CollectionExtensions
	{
		/// <summary>Adds the items, in their order, at the end of the collection.</summary>
		public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
		{
			if (items == null)
				return;
			foreach (T item in items)
				collection.Add(item);
		}

		/// <summary>Removes every item that matches; the count removed.</summary>
		public static int RemoveAll<T>(this ICollection<T> collection, Predicate<T> match)
		{
			var matches = collection.Where(item => match(item)).ToList();
			foreach (T item in matches)
				collection.Remove(item);
			return matches.Count;
		}
	}
}
