/*
 * Ribbon button that adds the first selected layer of the active map view to the timeline in the
 * base class's current timeline pane. It does nothing when no timeline pane is open, no layer is
 * selected or there is no current timeline.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Intelligence.Helpers;
using ArcGIS.Desktop.Mapping;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls.ProButtons
{
    internal class LayerAddToCurrentTimelineButton : TimelineButtonBase
    {
        protected override void OnClick()
        {
            var timelinePanes = ArcGIS.Desktop.Framework.FrameworkApplication.Panes?.GetTimelinePanes();
            if ((timelinePanes == null) || (!timelinePanes.Any()))
                return;

            var layer = MapView.Active.GetSelectedLayers().FirstOrDefault();
            if (layer == null)
                return;

            var timeline = CurrentTimelinePane?.TimelineMapping;
            if (timeline == null)
                return;

            // The add is started without being awaited, so the click returns before the layer is
            // added.
            ProHelper.NonAwaitCall(TimelineModule.Instance.AddMapMemberToTimelineAsync(timeline, layer));
        }
    }
}
