/*
 * On click, creates a timeline for the active map: it gives it a unique caption from the module,
 * adds it to the map, registers it with TimelineService, and then raises a Caption change
 * notification.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Configuration.Services;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal sealed class TimelineMapPaneView_OpenButton : Button
    {
        public TimelineMapPaneView_OpenButton()
        {
        }

        protected override async void OnClick()
        {
            Map map = MapView.Active?.Map;

            if (map == null) return;

            TimelineProperties properties = new TimelineProperties
            {
                Caption = ModuleICAP.Instance.GetTimelineUniqueName(),
                MapURI = map.URI
            };

            ArcGIS.Desktop.Internal.Mapping.Timeline timeline = await ModuleICAP.Instance.AddTimelineToMapAsync(map, properties);

            // A null timeline, or a null result from TimelineService.Create, stops the method
            // before the Caption notification.
            if (timeline == null) return;

            if (await TimelineService.Create(map, timeline) == null) return;

            NotifyPropertyChanged(() => Caption);
        }
    }
}
