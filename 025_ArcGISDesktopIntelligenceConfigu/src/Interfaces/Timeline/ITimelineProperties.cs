/*
 * Contract for a timeline's properties: a GUID and caption, the map URI, swimlane and label
 * rendering flags, the chosen lane option and scale, and its layers. Initialize is its only
 * method.
 */
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using System;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline
{
    internal interface ITimelineProperties
    {
        void Initialize();
        Guid GUID { get; set; }
        string Caption { get; set; }
        string MapURI { get; set; }
        bool RenderSwimlanes { get; set; }
        bool RenderSwimlaneLabels { get; set; }
        TimelineLaneOption SelectedTimelineLaneOption { get; set; }
        ObservableCollection<TimelineLayerInfo> Layers { get; set; }
        TimelineScaleType SelectedTimelineScaleType { get; set; }
    }
}
