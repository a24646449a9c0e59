/*
 * Orders vertical connectivity source rows for a sortable grid column, by source name or by data
 * source field name. Any other column, a pair the base class cannot compare, or a thrown exception
 * counts as equal. The base constructor receives the custom sort property names and a fallback
 * name.
 */
using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	#region VerticalConnectivityFieldsModeNetworkSourceViewModelSorter

	public sealed class VerticalConnectivityFieldsModeNetworkSourceViewModelSorter : NetworkSourceViewModelSorterBase<VerticalConnectivityFieldsModeNetworkSourceViewModel>
	{
		public VerticalConnectivityFieldsModeNetworkSourceViewModelSorter()
			: base(
				  VerticalConnectivityFieldsModeNetworkSourceViewModel.CustomSortPropertyNamesSet,
				  VerticalConnectivityFieldsModeNetworkSourceViewModel.CustomSortFallbackPropertyName)
		{
		}

		protected override int CompareInternal(VerticalConnectivityFieldsModeNetworkSourceViewModel a, VerticalConnectivityFieldsModeNetworkSourceViewModel b, string sortMemberPath, bool isDescendingSortDirection)
		{
			int r = 0;

			if (!this.CanCompareInternal(a, b, sortMemberPath)) return 0;

			try
			{
				switch (sortMemberPath)
				{
					case "Name":
						r = StringsComparer.Compare(a.SourceName, b.SourceName);
						// On equal names the start-node row goes first. The inner flip for
						// descending undoes the final flip at the end, so the start node stays
						// first in both directions.
						if (r == 0 && a.IsStartNode != b.IsStartNode)
						{
							r = (a.IsStartNode == false) ? +1 : -1;
							if (isDescendingSortDirection) r *= -1;
						}
						break;
					case "DataSourceField":
						r = StringsComparer.Compare(a.SourceField?.Name, b.SourceField?.Name);
						break;
					default:
						r = 0;
						break;
				}
			}
			catch (Exception exc) { r = 0; ExceptionLogger.Log(exc); }

			// Reverses every result, including the start-node tie-break already flipped above.
			if (isDescendingSortDirection) r *= -1;

			return r;
		}
	}

	#endregion
}
