/*
 * Extension helper that turns any sequence into an ObservableCollection for binding.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Core
{
	internal static class BrowseUtil
	{
		public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
		{
			// A null source gives an empty collection instead of an exception.
			if (source == null)
			{
				return new ObservableCollection<T>();
			}

			return new ObservableCollection<T>(source);
		}

	}
}
