/*
 * Sorts network source view models for a list or grid. Compare puts null items last, then groups
 * by NetworkElementTypeSortOrder in ascending order whatever the direction. Inside a group it
 * calls the subclass's CompareInternal on SortMemberPath, and on a tie it retries with
 * SortFallbackPropertyName. The vertical connectivity sorter handles the Name and DataSourceField
 * columns. It applies the direction itself and keeps each pair's first mapping before its partner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;


namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public abstract class NetworkSourceViewModelSorterBase<T> : ICustomSorter, IComparer 
		where T : NetworkSourceViewModelBase
	{
		protected NetworkSourceViewModelSorterBase(IEnumerable<string> supportedSortMemberPaths,
												   string sortFallbackPropertyName = null)
		{
			// Blank paths are discarded, and a null sequence yields an empty set, so CanSort is
			// then always false.
			var arg = supportedSortMemberPaths?.Where(p => !string.IsNullOrWhiteSpace(p)) ??
					  new string[0];
			this.SupportedSortMemberPathsSet = new HashSet<string>(arg);
			// The fallback is kept only if it is itself a supported path. This relies on the set
			// being filled on the line above.
			this.SortFallbackPropertyName = (CanSortInternal(sortFallbackPropertyName)
												 ? sortFallbackPropertyName
												 : null);
			this.StringsComparer = new EmptyStringsLastComparer();
		}
		#region Properties

		public ListSortDirection SortDirection { get; set; }
		public string SortMemberPath { get; set; }
		public bool CanSort => CanSortInternal(this.SortMemberPath);
		protected HashSet<string> SupportedSortMemberPathsSet { get; }
		/// <summary>
		/// Used to differentiate cases in which the result would otherwise be zero, when comparing by using unique view model properties.
		/// </summary>
		protected string SortFallbackPropertyName { get; }
		protected IComparer<string> StringsComparer { get; }

		#endregion //Properties


		#region Private methods

		protected bool CanSortInternal(string sortMemberPath)
		{
			if (string.IsNullOrWhiteSpace(sortMemberPath) ||
				!this.SupportedSortMemberPathsSet.Contains(sortMemberPath))
			{
				return false;
			}
			return true;
		}

		protected bool CanCompareInternal(T a, T b, string sortMemberPath)
		{
			if (!CanSortInternal(sortMemberPath))
			{
				return false;
			}
			if (a == null || b == null ||
				 a.NetworkElementType != b.NetworkElementType)
			{
				return false;
			}
			return true;
		}

		#endregion //Private methods		

		#region IComparer implementation

		public int Compare(object a, object b)
		{
			// An unsupported or blank SortMemberPath makes every pair compare equal.
			if (!CanSort)
			{
				return 0;
			}
			int result;
			var typedA = a as T;
			var typedB = b as T;
			if (typedA == null || typedB == null)
			{
				if (typedA == null && typedB == null)
				{
					result = 0;
				}
				else if (typedA == null)
				{
					// A null or wrongly typed item sorts after any typed item.
					result = 1;
				}
				else
				{
					result = -1;
				}
				return result;
			}
			var netElemSortOrderA = typedA.NetworkElementTypeSortOrder;
			var netElemSortOrderB = typedB.NetworkElementTypeSortOrder;
			if (netElemSortOrderA == netElemSortOrderB)
			{
				var isDescendingSortDirection = 
						(this.SortDirection == ListSortDirection.Descending);
				result = CompareInternal(typedA,
										 typedB,
										 this.SortMemberPath,
										 isDescendingSortDirection);
				// The fallback runs only on a tie and only when it differs, ignoring case, from
				// the current path.
				if (result == 0 && this.SortFallbackPropertyName != null &&
					!string.Equals(this.SortMemberPath,
								   this.SortFallbackPropertyName,
								   StringComparison.OrdinalIgnoreCase))
				{
					result = CompareInternal(typedA,
											 typedB,
											 this.SortFallbackPropertyName,
											 isDescendingSortDirection);
				}
			}
			else
			{
				// Type groups keep ascending order in both directions, because the direction is
				// applied only inside CompareInternal.
				result = (netElemSortOrderA < netElemSortOrderB) ? -1 : 1;			 
			}
			return result;
		}

		/// <summary>
		/// The base returns 0, so without an override only the type grouping orders items.
		/// </summary>
		protected virtual int CompareInternal(T a, T b, string sortMemberPath, bool isDescendingSortDirection)
		{
			return 0;
		}
		
		#endregion //IComparer implementation
	}

	public sealed class VerticalConnectivityFieldsModeSourceViewModelBaseSorter : 
						NetworkSourceViewModelSorterBase<VerticalConnectivityFieldsModeNetworkSourceViewModel>
	{
		public VerticalConnectivityFieldsModeSourceViewModelBaseSorter() : 
			this(VerticalConnectivityFieldsModeNetworkSourceViewModel.CustomSortPropertyNamesSet,
				 VerticalConnectivityFieldsModeNetworkSourceViewModel.CustomSortFallbackPropertyName)
		{
		}

		internal VerticalConnectivityFieldsModeSourceViewModelBaseSorter(
			HashSet<string> customSortPropertyNamesSet,
			string customSortFallbackPropertyName) : 
				base(customSortPropertyNamesSet, customSortFallbackPropertyName) 
		{
		}

		/// <summary>
		/// Returns 0 for an unsupported path or for items of different element types. The sign is
		/// flipped once at the end for descending order.
		/// </summary>
		protected override int CompareInternal(VerticalConnectivityFieldsModeNetworkSourceViewModel a, 
											   VerticalConnectivityFieldsModeNetworkSourceViewModel b, 
											   string sortMemberPath, 
											   bool isDescendingSortDirection)
		{
			var result = 0;
			if (!CanCompareInternal(a, b, sortMemberPath))
			{
				return result;
			}
			try
			{
				switch (sortMemberPath)
				{
					case nameof(VerticalConnectivityFieldsModeNetworkSourceViewModel.Name):
						// The Name column compares SourceName values.
						result = this.StringsComparer.Compare(a.SourceName, b.SourceName);
						// Passes b as c. With equal names and b the pair's first mapping, aux is
						// 1, which becomes -1 for descending and is flipped back to 1 below, so
						// the first mapping sorts after a in both directions.
						result = CheckReverseForDescendingSort(b, result, isDescendingSortDirection);
						break;
					case "DataSourceField":
						var aValue = a.SourceField?.Name;
						var bValue = b.SourceField?.Name;
						// The DataSourceField case has no pair tie-break, and a null field compares
						// through the same empty-last string comparer.
						result = this.StringsComparer.Compare(aValue, bValue);
						break;
					default:
						result = 0;
						break;
				}
			}
			catch (Exception exc)
			{
				// A failed comparison is logged and treated as equal.
				result = 0;
				ExceptionLogger.Log(exc);
			}
			if (isDescendingSortDirection)
			{
				result *= -1;
			}
			return result;

			int CheckReverseForDescendingSort(VerticalConnectivityFieldsModeNetworkSourceViewModel c,
											  int res,
											  bool isDescending)
			{
				var aux = res;
				if (aux == 0 && c.IsFirstMappingOfPair !=
								a.IsFirstMappingOfPair)
				{
					aux = c.IsFirstMappingOfPair ? 1 : -1;
					if (isDescending)
					{
						aux *= -1;
					}
				}
				return aux;
			}
		}
	}
}
