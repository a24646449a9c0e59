/*
 * Handles the "To" side of a measure pick. When Measure changes, the measure point, clicked map
 * point and measure are copied into the extension's To fields, and a finished sketch goes to the
 * shared mouse-down handling with a route ID chosen by network type.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.LocationReferencing
{
    //This is the tool that accepts user input for the "To" event
    internal class IdentifyToMeasureTool : IdentifyMeasureTool
    {
        public IdentifyToMeasureTool() : base()
        {
            IsFrom = false;
            this.PropertyChanged += IdentifyToMeasureTool_PropertyChanged;
        }

        private void IdentifyToMeasureTool_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Measure changes trigger the copy, and null event args are skipped.
            if (e?.PropertyName == nameof(Measure))
            {
                LRExtension.ToMeasurePoint = MeasurePoint;
                LRExtension.ToClickedMapPoint = ClickedMapPoint;
                LRExtension.ToMeasure = Measure;
            }
        }

        protected override async Task<bool> OnSketchCompleteAsync(ArcGIS.Core.Geometry.Geometry geometry)
        {
            string routeId = LRExtension.SelectedToRouteId;
            if (LRExtension.SelectedNetwork != null && LRExtension.SelectedNetwork.Network != null)
            {
                // Networks without line support, and postmile networks, use the single selected
                // route ID instead of the separate To route ID.
                if (!LRExtension.SelectedNetwork.Network.SupportsLines() || LRExtension.SelectedNetwork.Network.IsPostmile())
                {
                    routeId = LRExtension.SelectedRouteId;
                }
            }

            // A non-point geometry becomes null through the as cast.
            await OnMouseDownAsync(geometry as MapPoint, routeId);
            return true;
        }
    }
}
