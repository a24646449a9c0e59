using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Creation.Feature;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer
{
    /// <summary>
    /// The controller of the inspection viewer's map pane: the image it shows, the inspection
    /// geometries overlaid on it and the inspection sketch tools' cancelling.
    /// </summary>
    internal sealed class InspectionViewerMapPaneController
    {
        private static readonly Lazy<InspectionViewerMapPaneController> _instance =
            new Lazy<InspectionViewerMapPaneController>(() => new InspectionViewerMapPaneController());

        internal static InspectionViewerMapPaneController Instance => _instance.Value;

        private readonly List<IDisposable> _overlays = new List<IDisposable>();

        private InspectionViewerMapPaneController()
        {
        }

        /// <summary>The image the viewer shows; null while it shows none (no file holds the viewer's pane yet).</summary>
        internal IImageSourceInfo CurrentInspectionViewerImage { get; set; }

        /// <summary>
        /// The colour of the current inspection state's value of the symbolized field (the schema's field whose coded
        /// values colour the features): the open feature's value, else the value entered for a new entry. Null where
        /// no field is symbolized or the value is none of its codes: features keep their symbol's own colour.
        /// </summary>
        internal CIMColor GetCurrentInspectionStateSymbolizedDomainColor()
        {
            var field = InspectionController.Instance.GetCurrentInspectionSchema()?.InspectionFields.FirstOrDefault(x => x.IsSymbolizedField);
            if (field == null)
                return null;
            var state = CurrentInspectionState.Instance;
            object value;
            if (state.CurrentActiveInspectionFeature != null)
            {
                var attribute = state.CurrentActiveInspectionFeature.Details?.Values.FirstOrDefault(x => x.FieldId == field.Id);
                value = attribute?.DomainValue ?? attribute?.Value;
            }
            else
                value = state.EntryFields.FirstOrDefault(x => x.Field == field)?.FieldValue?.Value;
            return value is IConvertible && int.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), out int code)
                ? field.Domain.FirstOrDefault(x => x.Value == code)?.Color
                : null;
        }

        internal Task ClearAllInspectionOverlaysAsync()
        {
            foreach (var overlay in _overlays)
                overlay?.Dispose();
            _overlays.Clear();
            return Task.CompletedTask;
        }

        /// <summary>Draws the feature's geometry over the active view (on the worker thread).</summary>
        internal Task OverlayInspectionGeometryAsync(InspectionFeatureEntryGeometryInfo feature, CIMSymbolReference symbol)
        {
            if (feature?.Geometry != null && MapView.Active != null)
                _overlays.Add(MapView.Active.AddOverlay(feature.Geometry, symbol));
            return Task.CompletedTask;
        }

        /// <summary>Stops an inspection sketch in progress and clears what it drew.</summary>
        internal async Task CancelSketchingForInspectionToolsAsync()
        {
            if (InspectionFeatureCreationInfo.FeatureCreationInfos.Any(x => x.ToolContextID == EventingSketchTool.ToolContextID))
                await EventingSketchTool.TryForcedDeactivateAsync();
            await ClearAllInspectionOverlaysAsync();
        }
    }
}
