/*
 * Describes each inspection kind the user can sketch and connects it to the shared eventing sketch
 * tool. MarkImageLocationAsync can show the viewer first, then subscribes once to
 * SketchCompletedEvent, sets the tool's context and sketch type, and reactivates the tool.
 * OnSketchCompleted takes only finished sketches from its own context, wraps the geometry with the
 * viewer's current image through the kind's factory, and publishes
 * InspectionViewerGeometrySketchedEvent with the kind's hint. The static table lists six kinds:
 * three plain and three measurements.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Creation.Feature
{
    /// <summary>
    /// One kind of inspection feature the user sketches: the eventing sketch tool's context for it, its
    /// sketch type, and the sketched-geometry hint its finished sketches are published with.
    /// </summary>
    internal class AddFeatureCreationInfo
    {
        /// <summary>
        /// Turns the viewer image and the finished sketch into entry geometry info; each kind
        /// supplies its own, so measurement kinds produce their measurement types.
        /// </summary>
        private readonly Func<IImageSourceInfo, Geometry, InspectionFeatureEntryGeometryInfo> _createGeometryInfo;
        /// <summary>
        /// Set on the first MarkImageLocationAsync call and kept afterwards; the ??= stops repeated
        /// calls from adding a second handler, which would publish each sketch twice.
        /// </summary>
        private SubscriptionToken _sketchCompletedToken;

        internal AddFeatureCreationInfo(string toolContextID, InspectionViewerSketchType addEventHint, SketchGeometryType sketchType,
            Func<IImageSourceInfo, Geometry, InspectionFeatureEntryGeometryInfo> createGeometryInfo)
        {
            ToolContextID = toolContextID;
            AddEventHint = addEventHint;
            SketchType = sketchType;
            _createGeometryInfo = createGeometryInfo;
        }

        /// <summary>
        /// Compared with the completed sketch's context in OnSketchCompleted;
        /// CancelSketchingForInspectionToolsAsync also searches the table by it.
        /// </summary>
        internal string ToolContextID { get; }

        internal InspectionViewerSketchType AddEventHint { get; }

        internal SketchGeometryType SketchType { get; }

        /// <summary>
        /// Starts this kind's sketch (showing the viewer first when asked); each finished sketch is
        /// published with the viewer's current image as this kind's sketched geometry.
        /// </summary>
        internal async Task MarkImageLocationAsync(bool showImage)
        {
            // Awaited first, so the viewer pane is open or activated before the tool starts.
            if (showImage)
                await InspectionController.Instance.ShowInspectionViewerAsync();
            _sketchCompletedToken ??= SketchCompletedEvent.Subscribe(OnSketchCompleted, true);
            // The context must name this kind before the tool reactivates, because
            // OnSketchCompleted uses it to recognise this kind's sketches.
            EventingSketchTool.SetContext(ToolContextID, null, null);
            EventingSketchTool.SetSketchType(SketchType, null);
            await EventingSketchTool.ReactivateAsync();
        }

        private void OnSketchCompleted(EventingSketchToolEventArgs args)
        {
            // Every kind's handler receives every completed sketch. Each one ignores sketches from
            // other contexts and any event without a finished geometry.
            if (args?.ToolContextID != ToolContextID || args.FinishedSketch == null)
                return;
            // Read when the sketch finishes, not when it starts, so the entry is tied to the image
            // shown at completion; a null image is passed along as it is.
            IImageSourceInfo image = InspectionViewerMapPaneController.Instance.CurrentInspectionViewerImage;
            InspectionViewerGeometrySketchedEvent.Publish(image, _createGeometryInfo(image, args.FinishedSketch), AddEventHint);
        }
    }

    /// <summary>A measurement kind: its sketches are measured before they are drawn.</summary>
    internal class AddMeasurementFeatureCreationInfo : AddFeatureCreationInfo
    {
        /// <summary>
        /// Only its type sets it apart from the base class.
        /// </summary>
        internal AddMeasurementFeatureCreationInfo(string toolContextID, InspectionViewerSketchType addEventHint, SketchGeometryType sketchType,
            Func<IImageSourceInfo, Geometry, InspectionFeatureEntryGeometryInfo> createGeometryInfo)
            : base(toolContextID, addEventHint, sketchType, createGeometryInfo)
        {
        }
    }

    /// <summary>The kinds of inspection features and measurements the user can sketch.</summary>
    internal static class InspectionFeatureCreationInfo
    {
        /// <summary>
        /// Six entries, each with a distinct tool context. Point, line and area all build
        /// InspectionFeatureEntryGeometryInfo. Distance and height both sketch lines and area
        /// sketches a polygon, but each builds its own measurement type.
        /// </summary>
        internal static IReadOnlyList<AddFeatureCreationInfo> FeatureCreationInfos { get; } = new AddFeatureCreationInfo[]
        {
            new AddFeatureCreationInfo("esri_datasourcesraster_inspectionAddPoint", InspectionViewerSketchType.PointAdded, SketchGeometryType.Point,
                (image, geometry) => new InspectionFeatureEntryGeometryInfo(image, geometry, GeometrySource.User)),
            new AddFeatureCreationInfo("esri_datasourcesraster_inspectionAddLine", InspectionViewerSketchType.LineAdded, SketchGeometryType.Line,
                (image, geometry) => new InspectionFeatureEntryGeometryInfo(image, geometry, GeometrySource.User)),
            new AddFeatureCreationInfo("esri_datasourcesraster_inspectionAddArea", InspectionViewerSketchType.AOIAdded, SketchGeometryType.Polygon,
                (image, geometry) => new InspectionFeatureEntryGeometryInfo(image, geometry, GeometrySource.User)),
            new AddMeasurementFeatureCreationInfo("esri_datasourcesraster_inspectionMeasureDistance", InspectionViewerSketchType.DistanceMeasurement, SketchGeometryType.Line,
                (image, geometry) => new InspectionDistanceMeasurementFeatureImage(image, geometry, GeometrySource.User)),
            new AddMeasurementFeatureCreationInfo("esri_datasourcesraster_inspectionMeasureArea", InspectionViewerSketchType.AreaMeasurement, SketchGeometryType.Polygon,
                (image, geometry) => new InspectionAreaMeasurementFeatureImage(image, geometry, GeometrySource.User)),
            new AddMeasurementFeatureCreationInfo("esri_datasourcesraster_inspectionMeasureHeight", InspectionViewerSketchType.HeightMeasurement, SketchGeometryType.Line,
                (image, geometry) => new InspectionHeightMeasurementFeatureImage(image, geometry, GeometrySource.User)),
        };
    }
}
