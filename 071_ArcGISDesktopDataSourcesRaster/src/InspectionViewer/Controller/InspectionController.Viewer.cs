using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Panes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer
{
    /// <summary>
    /// The viewer and the measurements of sketched geometries.
    /// </summary>
    internal sealed partial class InspectionController
    {
        /// <summary>
        /// Shows the inspection viewer: its open pane is activated (or the pane is opened) and shows the current image.
        /// </summary>
        internal Task ShowInspectionViewerAsync()
        {
            var pane = FrameworkApplication.Panes.Find(InspectionViewerPaneViewModel.PaneID).OfType<InspectionViewerPaneViewModel>().FirstOrDefault();
            if (pane == null)
                return (FrameworkApplication.Panes.Create(InspectionViewerPaneViewModel.PaneID) as InspectionViewerPaneViewModel)?.ShowCurrentImageAsync() ?? Task.CompletedTask;
            pane.Activate();
            return pane.ShowCurrentImageAsync();
        }

        /// <summary>
        /// Measures the sketched geometry in its spatial reference's unit: a distance is the line's
        /// length, an area the polygon's area, a height the difference of the line's end heights.
        /// </summary>
        internal Task CalculateMeasurementForInspectionGeometryAsync(IImageSourceInfo image, InspectionFeatureEntryMeasurementGeometryInfo feature)
        {
            if (feature?.Geometry == null)
                return Task.CompletedTask;
            return QueuedTask.Run(() =>
            {
                Geometry geometry = feature.Geometry;
                string unit = geometry.SpatialReference?.Unit?.Name ?? string.Empty;
                switch (feature.FeatureType)
                {
                    case InspectionFeatureType.DistanceMeasurement:
                        feature.SetMeasurement(geometry.HasZ ? GeometryEngine.Instance.Length3D(geometry) : GeometryEngine.Instance.Length(geometry), unit);
                        break;
                    case InspectionFeatureType.AreaMeasurement:
                        feature.SetMeasurement(GeometryEngine.Instance.Area(geometry), unit);
                        break;
                    case InspectionFeatureType.HeightMeasurement:
                        if (geometry is Polyline line && line.PointCount > 1)
                            feature.SetMeasurement(Math.Abs(line.Points[line.PointCount - 1].Z - line.Points[0].Z), unit);
                        break;
                }
            });
        }
    }
}
