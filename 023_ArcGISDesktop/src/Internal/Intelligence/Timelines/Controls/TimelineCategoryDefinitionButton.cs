/*
 * Opens the category-definition property page for timeline swimlanes chosen in the active table of
 * contents. Selected swimlanes, with duplicates removed, take priority. When none are selected,
 * the swimlane of the first selected layer is used. With nothing selected, or no active table of
 * contents, nothing happens.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Common;
using ArcGIS.Desktop.Internal.Mapping;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal class TimelineCategoryDefinitionButton : TimelineRibbonButtonBase
	{
		protected override void OnClick()
		{
			MapTOC activeTOC = Modules.InternalMappingModule?.ActiveTOC;
			List<TimelineSwimlane> selectedSwimlanes = ((activeTOC != null) ? activeTOC.SelectedTimelineSwimlanes : null)?.Distinct().ToList() ?? new List<TimelineSwimlane>();
			if (selectedSwimlanes.Count != 0)
			{
				// The timeline list is built one per swimlane, in the same order, so two swimlanes
				// of one timeline put that timeline in the list twice.
				Modules.InternalMappingModule?.ShowTimelineSwimlaneProperties(selectedSwimlanes.Select((TimelineSwimlane x) => x.Timeline).ToList(), selectedSwimlanes, null, "esri_mapping_categoryDefinitionTimelineSwimlanePropertyPage");
				return;
			}
			MapTOC layersTOC = Modules.InternalMappingModule?.ActiveTOC;
			List<TimelineLayer> selectedLayers = ((layersTOC != null) ? layersTOC.SelectedTimelineLayers : null)?.Distinct().ToList() ?? new List<TimelineLayer>();
			if (selectedLayers.Count == 0)
			{
				return;
			}
			// Only the first selected layer counts. If layers from several swimlanes are selected,
			// the others are ignored.
			TimelineSwimlane swimlane = selectedLayers.FirstOrDefault()?.Swimlane;
			if (swimlane != null)
			{
				Modules.InternalMappingModule?.ShowTimelineSwimlaneProperties(new List<Timeline> { swimlane.Timeline }, new List<TimelineSwimlane> { swimlane }, null, "esri_mapping_categoryDefinitionTimelineSwimlanePropertyPage");
			}
		}
	}
}
