/*
 * Kinds of keyframe import: bookmark fly-through or tour, time or range slider steps, circle modes
 * around the center or the selection in CW and CCW pairs, and flying along a path.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Core;
using System.Windows;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using Geom = ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon;

public enum ImportKeyframeType
{
    BookmarkFlyThrough,
    BookmarkTour,
    TimeSliderStep,
    RangeSliderStep,
    CircleCenterCW,
    CircleCenterCCW,
    CircleSelectionCW,
    CircleSelectionCCW,
    FlyAlongPath
}
