using System;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    /// <summary>
    /// The stored settings of a timeline kept in the project settings before timelines were kept
    /// in the map; they are converted into the map's timelines when a project opens.
    /// </summary>
    internal class TimelineProperties : ITimelineProperties
    {
        public Guid GUID { get; set; } = Guid.NewGuid();

        public string Caption { get; set; }

        public string MapURI { get; set; }

        public bool RenderSwimlanes { get; set; } = true;

        public bool RenderSwimlaneLabels { get; set; } = true;

        public TimelineLaneOption SelectedTimelineLaneOption { get; set; } = TimelineLaneOption.Collapsed;

        public ObservableCollection<TimelineLayerInfo> Layers { get; set; } = new ObservableCollection<TimelineLayerInfo>();

        public TimelineScaleType SelectedTimelineScaleType { get; set; } = TimelineScaleType.FullExtent;

        /// <summary>
        /// Readies settings read back from a project: a missing layer list becomes empty and a
        /// missing id is given a new one.
        /// </summary>
        public void Initialize()
        {
            Layers ??= new ObservableCollection<TimelineLayerInfo>();
            if (GUID == Guid.Empty)
                GUID = Guid.NewGuid();
        }
    }
}
