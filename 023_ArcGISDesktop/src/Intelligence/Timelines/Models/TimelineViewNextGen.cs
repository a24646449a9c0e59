/*
 * Holds a reference to a timeline view model. The reference is set by the constructor that takes
 * one, stays null with the parameterless constructor, and is released by Uninitialize.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Intelligence.Common;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System.Windows;

namespace ArcGIS.Desktop.Intelligence.Timelines.Models
{
    internal sealed class TimelineViewNextGen
    {
        internal TimelineViewNextGen()
        {
        }

        internal TimelineViewNextGen(TimelineNextGenViewModel timelineViewModel)
        {
            TimelineViewModel = timelineViewModel;
        }

        /// <summary>
        /// Dropping the reference means this object no longer keeps the view model alive.
        /// </summary>
        internal void Uninitialize()
        {
            TimelineViewModel = null;
        }

        private TimelineNextGenViewModel TimelineViewModel { get; set; }
    }
}
