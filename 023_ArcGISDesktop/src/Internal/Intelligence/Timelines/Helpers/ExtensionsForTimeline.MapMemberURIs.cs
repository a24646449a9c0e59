using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers;

// The piece of the timeline extensions that TimelineModule calls. The whole class
// (Helpers\Extensions.TimelineProperties.cs) is held; when it comes in, this piece goes.
internal static partial class ExtensionsForTimeline
{
    /// <summary>
    /// The map member URIs of the timeline's swimlane layers, as a set (a new empty set for no timeline).
    /// </summary>
    internal static HashSet<string> GetMapMemberURIsAsHashSet(this Timeline? timeline)
    {
        if (timeline is null)
            return new HashSet<string>();

        return timeline.Swimlanes
            .SelectMany(swimlane => swimlane?.TimelineLayers ?? Enumerable.Empty<TimelineLayer>())
            .SelectMany(timelineLayer => timelineLayer.InternalDataSourceMapMembers(true))
            .ToHashSet();
    }
}
