/*
 * Reads the timelines and timeline layers selected in the active table of contents, copying each
 * set into a new list. The result is null, not empty, when the module, the active TOC or its
 * selection is missing.
 */
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal static class TimelineTOCHelper
    {
        internal static System.Collections.Generic.IReadOnlyList<Timeline> GetSelectedTimelines()
        {
            return ModuleICAP.InternalMappingModule?.ActiveTOC?.SelectedTimelines?.ToList();
        }
        internal static System.Collections.Generic.IReadOnlyList<TimelineLayer> GetSelectedTimelineLayers()
        {
            return ModuleICAP.InternalMappingModule?.ActiveTOC?.SelectedTimelineLayers?.ToList();
        }
    }
}
