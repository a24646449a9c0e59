/*
 * Updates the filter flags of timeline items, where each item's IsFilteredBy holds one flag per
 * filter kind. Each method walks items with Parallel.ForEach, sets or clears a single flag through
 * the enum extensions, and writes the result back to the item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
	internal static class ExtensionsForTemporalItemCollection
	{
		/// <summary>
		/// Selected items have the Selection flag cleared and unselected items have it set, so the
		/// flag follows each item's current selection state.
		/// </summary>
		internal static void UpdateFilteredBySelection(this ObservableCollection<ITemporalItem> temporalItems)
		{
			Parallel.ForEach(temporalItems, p =>
			{
				if (p.IsSelected)
				{
					p.IsFilteredBy = p.IsFilteredBy.ClearFilteredBy(TimelineFilteredByEnum.Selection);
				}
				else
				{
					p.IsFilteredBy = p.IsFilteredBy.SetFilteredBy(TimelineFilteredByEnum.Selection);
				}
			});
		}

		internal static void ClearFilteredBy(this ObservableCollection<ITemporalItem> temporalItems, TimelineFilteredByEnum filteredByEnum)
		{
			Parallel.ForEach(temporalItems, p =>
			{
				p.IsFilteredBy = p.IsFilteredBy.ClearFilteredBy(filteredByEnum);
			});
		}

		internal static void SetFilteredBy(this ObservableCollection<ITemporalItem> temporalItems, TimelineFilteredByEnum filteredByEnum)
		{
			Parallel.ForEach(temporalItems, p =>
			{
				p.IsFilteredBy = p.IsFilteredBy.SetFilteredBy(filteredByEnum);
			});
		}

		internal static void UpdateFilteredByRange(this ObservableCollection<ITemporalItem> temporalItems, List<long> objectIDs, CIMLayerRange layerRange)
		{
			// Only items on the range's layer are touched. The XOR flips the test for exclusion
			// ranges: an OID in the list with IsExclusion false clears Range, while the same OID
			// with IsExclusion true sets it.
			Parallel.ForEach(temporalItems.Where(t => t.LayerInfo.URI == layerRange.LayerURI), p =>
			{
				p.IsFilteredBy = objectIDs.Contains(p.OID) ^ layerRange.IsExclusion
					? p.IsFilteredBy.ClearFilteredBy(TimelineFilteredByEnum.Range)
					: p.IsFilteredBy.SetFilteredBy(TimelineFilteredByEnum.Range);
			});
		}

		internal static void UpdateFilteredByExtent(this ObservableCollection<ITemporalItem> temporalItems, List<(string LayerURI, List<long> OIDs)> layerURI2OIDs)
		{
			// If no layer has items in the extent then every item is filtered by extent
			if (!layerURI2OIDs.Any())
			{
				temporalItems.SetFilteredBy(TimelineFilteredByEnum.Extent);
				return;
			}

			// When the list is not empty, items on layers that are not in it keep their current
			// Extent flag.
			Parallel.ForEach(layerURI2OIDs, item =>
			{
				Parallel.ForEach(temporalItems.Where(t => t.LayerInfo.URI == item.LayerURI), p =>
				{
					if (item.OIDs.Contains(p.OID))
					{
						p.IsFilteredBy = p.IsFilteredBy.ClearFilteredBy(TimelineFilteredByEnum.Extent);
					}
					else
					{
						p.IsFilteredBy = p.IsFilteredBy.SetFilteredBy(TimelineFilteredByEnum.Extent);
					}
				});
			});
		}
	}
}
