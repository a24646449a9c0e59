using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Common;
using ArcGIS.Desktop.Internal.Mapping;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	/// <summary>
	/// Opens the category definition property page for the lanes selected in the table of contents,
	/// falling back to the lane of a selected timeline layer.
	/// </summary>
	internal class TimelineCategoryDefinitionButton : TimelineRibbonButtonBase
	{
		protected override void OnClick()
		{
			MapTOC activeTOC = Modules.InternalMappingModule?.ActiveTOC;
			// Distinct drops duplicate selections of the same lane; a missing TOC yields an empty
			// list, not null.
			List<TimelineSwimlane> obj = ((activeTOC != null) ? activeTOC.SelectedTimelineSwimlanes : null)?.Distinct().ToList() ?? new List<TimelineSwimlane>();
			if (obj.Count != 0)
			{
				// One timeline per lane, so two lanes of one timeline pass that timeline twice.
				Modules.InternalMappingModule?.ShowTimelineSwimlaneProperties(obj.Select((TimelineSwimlane x) => x.Timeline).ToList(), obj, null, "esri_mapping_categoryDefinitionTimelineSwimlanePropertyPage");
				return;
			}
			MapTOC activeTOC2 = Modules.InternalMappingModule?.ActiveTOC;
			List<TimelineLayer> obj2 = ((activeTOC2 != null) ? activeTOC2.SelectedTimelineLayers : null)?.Distinct().ToList() ?? new List<TimelineLayer>();
			if (obj2.Count == 0)
			{
				return;
			}
			// Only the first selected layer's lane is opened; the other selected layers are
			// ignored.
			TimelineSwimlane swimlane = obj2.FirstOrDefault()?.Swimlane;
			if (swimlane != null)
			{
				Modules.InternalMappingModule?.ShowTimelineSwimlaneProperties(new List<Timeline> { swimlane.Timeline }, new List<TimelineSwimlane> { swimlane }, null, "esri_mapping_categoryDefinitionTimelineSwimlanePropertyPage");
			}
		}
	}
}
