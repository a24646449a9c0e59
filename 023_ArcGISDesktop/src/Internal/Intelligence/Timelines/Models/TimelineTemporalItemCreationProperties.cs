/*
 * Holds the values used to create one temporal item on a timeline: its identity, data source,
 * start and end times, display value and image. Optional values default to no filter value, not
 * selected, a 32 by 32 viewbox, cascade rows at zero with cascading off, and no styles.
 */
using System;
using ArcGIS.Desktop.Intelligence.Common.Models;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Models
{
 internal readonly record struct TimelineTemporalItemCreationProperties(
     TimelineTemporalItemIdentity ItemIdentity,
     TimelineLaneMapMemberDataSourceProperties MapMemberDataSourceProperties,
     DateTime StartDateTime,
     DateTime EndDateTime,
     string DisplayFieldValue,
     ImageSourceCacheItem ImageSource,
     object FilterValue = null,
     bool IsSelected = false,
     int ViewboxWidth = 32,
     int ViewboxHeight = 32,
     long ExpandedCascadeRowPosition = 0,
     long CollapsedCascadeRowPosition = 0,
     Enums.CascadeRowSetting CascadeRowSetting = Enums.CascadeRowSetting.Off,
     TimespanStylePair SwimlaneStyles = null,
     TimespanStylePair TimelineLayerStyles = null);
}
