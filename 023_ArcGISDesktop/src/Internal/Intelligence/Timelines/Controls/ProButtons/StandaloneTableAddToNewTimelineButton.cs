/*
 * Ribbon button that creates a new timeline from the first selected standalone table of the active
 * map and opens it in a new timeline pane, stopping quietly when any step yields null.
 */
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls.ProButtons
{
    internal class StandaloneTableAddToNewTimelineButton : Button
    {
        protected override async void OnClick()
        {
            var mapView = MapView.Active;
            var map = mapView?.Map;
            if (map == null)
                return;

            var standaloneTable = mapView.GetSelectedStandaloneTables()?.FirstOrDefault();
            if (standaloneTable == null)
                return;

            // Creation needs both the map and the table, which is why each is checked first.
            var timeline = await TimelineModule.CreateTimelineInternalAsync(map, standaloneTable, false, true);
            if (timeline == null)
                return;

            var pane = await TimelineMapPaneViewModel.CreatePane(map, timeline);
            if (pane == null)
                return;

            // The Caption change is announced only after both the timeline and its pane were
            // created.
            NotifyPropertyChanged("Caption");
        }
    }
}
