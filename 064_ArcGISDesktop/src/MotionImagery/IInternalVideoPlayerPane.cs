/*
 * Internal video player pane calls: toggle the metadata display, set the timeline viewport and
 * switch a timeline range asynchronously, plus the annotation and measurement kinds.
 */
using System;
using System.Threading.Tasks;

#nullable enable

namespace ArcGIS.Desktop.MotionImagery
{
  internal enum AnnotationType
  {
    Point,
    Polyline,
    Polygon
  }

  internal enum MeasureType
  {
    Area,
    Height,
    Distance,
    Speed
  }

  internal interface IInternalVideoPlayerPane
  {
    void EnableMetadataDisplay(bool enabled);

    void SetTimelineViewport(TimeSpan vMin, TimeSpan vMax);

    Task<Tuple<TimeSpan, TimeSpan>> ActivateTimelineRange(bool activate);
  }
}
