using System.Collections.Generic;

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
	}
}
