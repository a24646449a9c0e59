using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	#region "class TravelModeCategoryTypeEnumManager"
	public static class TravelModeCategoryTypeEnumManager
	{
		static TravelModeCategoryTypeEnumManager()
		{
			var enumValues = Enum.GetValues(typeof(TravelModeCategoryType)).Cast<TravelModeCategoryType>().ToList();
			// Sorting here fixes the display order of the collection; values not listed in the
			// comparer keep no guaranteed order among themselves.
			enumValues.Sort(DefaultSortComparerT);
			TravelModeCategoryCollection = enumValues.Select(enumValue => new TravelModeCategoryViewModel(enumValue)).ToArray();
		}

		public static IEnumerable<TravelModeCategoryViewModel> TravelModeCategoryCollection { get; }

		public static Comparer<TravelModeCategoryType> DefaultSortComparerT
		{
			get
			{
				// Builds a new comparer on every get. Order is Automobile, Walk, Truck, Other,
				// then any unlisted value after all listed ones.
				return Comparer<TravelModeCategoryType>.Create((x, y) =>
				{
					TravelModeCategoryType[] DefaultSortOrderSequence = {
								TravelModeCategoryType.Automobile,
								TravelModeCategoryType.Walk,
								TravelModeCategoryType.Truck,
							 	TravelModeCategoryType.Other
																};
					if (x == y)
					{
						return 0;
					}

					// find the index in the above array that matches the value
					var indexOfX = Array.FindIndex(DefaultSortOrderSequence, value => value == x);
					var indexOfY = Array.FindIndex(DefaultSortOrderSequence, value => value == y);
					// if either are not found, they have no specified order, give them the end to the end of the array
					if (indexOfX < 0)
					{
						indexOfX = DefaultSortOrderSequence.Length;
					}
					if (indexOfY < 0)
					{
						indexOfY = DefaultSortOrderSequence.Length;
					}
					//at this point, if the compare is 0, then they are "equal" (both were not found AND all enumValues have an index), so order does not matter
					if (indexOfX == indexOfY)
					{
						return 0;
					}
					// the smaller the index in the array the closer to the top it should be
					if (indexOfX >= indexOfY)
					{
						return 1;
					}
					return -1;
				});
			}
		}
		public static IComparer DefaultSortComparer
		{
			get
			{
				return DefaultSortComparerT;
			}
		}

		public static TravelModeCategoryViewModel Find(TravelModeCategoryType searchEnumValue)
		{
			foreach (var viewModel in TravelModeCategoryCollection)
			{
				if (viewModel.Type == searchEnumValue)
				{
					return viewModel;
				}
			}
			// this should never happen since the class is initialized with values for all valid enums.
			return Find(TravelModeCategoryType.Other);
		}

		public static int Compare(TravelModeCategoryViewModel x, TravelModeCategoryViewModel y)
		{
			// A null view model sorts as Other, so nulls fall with Other after the named
			// categories.
			var xType = x?.Type ?? TravelModeCategoryType.Other;
			var yType = y?.Type ?? TravelModeCategoryType.Other;
			return DefaultSortComparerT.Compare(xType, yType);
		}
	}
	#endregion
}
