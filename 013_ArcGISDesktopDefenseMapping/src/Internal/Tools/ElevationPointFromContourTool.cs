/*
 * Creates elevation point features from heights computed by the defense mapping service for
 * contour features chosen in the embeddable control. Execute reads the elevation layer URI, the
 * field for heights and the selection from the control's view model. It resolves a raster from
 * that layer and picks a target spatial reference from the template layer or the map. For each
 * selected layer, the service returns heights with X/Y coordinates in the raster's spatial
 * reference. Each point is projected and created with template defaults through PopulateAttribute.
 * Status is reported back through the view model's message properties.
 */
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DefenseMapping.Internal.Utilities;
using ArcGIS.Desktop.DefenseMapping.Internal.ViewModels;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Attribute = ArcGIS.Desktop.Editing.Attributes.Attribute;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Tools
{
    internal sealed class ElevationPointFromContourTool : MapTool
    {
        /// <summary>
        /// The embeddable control ID is set only when licensed, so an unlicensed tool shows no
        /// control.
        /// </summary>
        public ElevationPointFromContourTool()
        {
            Initialize();
            if (DefenseMappingModule.IsLicensed)
                ControlID = "esri_defensemapping_elevationpointfromcontour_embeddablecontrol";
        }

        /// <summary>
        /// Non-sketch tool that uses the current template. Its control stays open after the tool is
        /// deactivated.
        /// </summary>
        private void Initialize()
        {
            IsSketchTool = false;
            SketchOutputMode = SketchOutputMode.Map;
            Cursor = Cursors.Arrow;
            UseSnapping = true;
            KeepControlOpenAfterDeactivation = true;
            UseSelection = false;
            UsesCurrentTemplate = true;
        }

        internal async Task<bool> Execute()
        {
            // A missing view, map or layer leaves layer null, which ends in the elevation layer
            // error below.
            var layer = MapView.Active?.Map?.FindLayer(ElevationLayerURI);
            RasterLayer? rasterLayer = layer as RasterLayer;
            // Raster, mosaic (through its image layer) and image service layers are accepted; any
            // other layer type gives null.
            Raster raster = await QueuedTask.Run(() =>
            {
                if (rasterLayer is not null)
                    return rasterLayer.GetRaster();

                if (layer is MosaicLayer)
                {
                    var la = layer as MosaicLayer;
                    var imageLayer = la?.GetImageLayer();
                    return imageLayer?.GetRaster();
                }
                if (layer is ImageServiceLayer)
                {
                    return ((layer as ImageServiceLayer) as ImageServiceLayer).GetRaster();
                }
                return null;
            });
            if (raster is null)
            {
                SetMessage(MessageType.Error, Properties.Resources.ElevationPointElevationLayerError);
                return false;
            }
            // The template set on the tool is preferred; the global current template is the
            // fallback.
            var currentTemplate = CurrentTemplate;
            if (currentTemplate is null)
            {
                currentTemplate = EditingTemplate.Current;
                if (currentTemplate is null)
                {
                    SetMessage(MessageType.Error, Properties.Resources.ElevationPointToolFailed);
                    return false;
                }
            }
            // Points are created in the template layer's spatial reference, or in the map's when
            // the layer has none.
            var sr = await QueuedTask.Run(() =>
            {
                var sr = currentTemplate?.Layer?.GetSpatialReference();
                if (sr is null)
                {
                    sr = MapView.Active?.Map?.SpatialReference;
                }
                return sr;
            });
            // The service's coordinates are interpreted in this raster spatial reference, so a
            // missing value stops the run.
            SpatialReference? rasterSpatialReference = await QueuedTask.Run(() =>
            {
                return raster.GetSpatialReference();
            });
            if (sr is null || rasterSpatialReference is null)
            {
                SetMessage(MessageType.Error, Properties.Resources.ElevationPointToolFailed);
                return false;
            }
            // Each entry maps a layer to its selected object IDs and is processed separately. A
            // failure in one entry is reported and the loop moves on.
            foreach (var item in Selection)
            {
                try
                {
                    bool created = await QueuedTask.Run(() =>
                    {
                        var selectedOIDs = item.Value.Select(i => (int)i).ToArray();
                        ElevationPointFromContourViewModel? view = EmbeddableControl as ElevationPointFromContourViewModel;
                        view.IsCancelEnabled = true;
                        // The service fills xCoords and yCoords in step with heights, so index i
                        // of all three arrays describes one point. Cancel is enabled only for the
                        // length of this call.
                        var heights = DefenseMappingManager.DefenseMappingService.GetSpotHeight(ArcGIS.Desktop.Internal.Core.InternalProjectExtensions.GetID(ArcGIS.Desktop.Core.Project.Current), MapView.Active?.Map?.URI, ElevationLayerURI, item.Key.URI, item.Value.ToArray(), view, out double[] xCoords, out double[] yCoords);
                        view.IsCancelEnabled = false;
                        // The shape field name becomes the dictionary key for the point geometry,
                        // so the point is written to that field.
                        string? shapeFieldFC = ((currentTemplate?.Layer as FeatureLayer)?.GetFeatureClass()?.GetDefinition()?.GetShapeField());
                        if (heights.Length > 0)
                        {
                            EditOperation editOperation = new() { Name = Properties.Resources.ElevationPointFromContourUndo };
                            for (int i = 0; i < xCoords.Length; i++)
                            {
                                // The point is built in the raster's spatial reference, then
                                // projected to the target spatial reference.
                                MapPoint mapPoint = MapPointBuilderEx.CreateMapPoint(xCoords[i], yCoords[i], rasterSpatialReference);
                                mapPoint = GeometryEngine.Instance.Project(mapPoint, sr) as MapPoint;

                                // The keys must match the field names produced by
                                // PopulateAttribute, because that dictionary is keyed by field name.
                                Dictionary<string, object> fields = new()
                                    {
                                        {ElevationField.FieldName, heights[i]},
                                        {shapeFieldFC,mapPoint }
                                    };
                                // Each point is queued as its own create in the shared edit
                                // operation, which the lambda executes once after the loop.
                                PopulateAttribute(editOperation, currentTemplate, fields, Properties.Resources.ElevationPointFromContourUndo);

                            }
                            // This is the check when create spots fail or create spots less elevationspots 
                            if (selectedOIDs.Length != heights.Length)
                                view.HasCreatedAllSpots = false;
                            // The lambda returns the execution task, so created reflects whether
                            // the edit operation succeeded.
                            return editOperation.ExecuteAsync();
                        }
                        else
                        {
                            // No heights is not a failure: the view model is flagged and true is
                            // returned, so no error message is shown.
                            view.NoSpotsCreated = true;
                            return Task.FromResult(true);
                        }
                    });
                    if (!created)
                    {
                        EventLog.Write(EventLog.EventType.Error, Properties.Resources.ElevationPointToolFailed);
                        SetMessage(MessageType.Error, Properties.Resources.ElevationPointToolFailed);
                    }
                }
                catch (System.Exception ex)
                {
                    // Cancel is turned off after an exception so the control does not stay in its
                    // running state.
                    if (EmbeddableControl is ElevationPointFromContourViewModel cancelView)
                        cancelView.IsCancelEnabled = false;
                    EventLog.Write(EventLog.EventType.Error, ex.ToString());
                    SetMessage(MessageType.Error, Properties.Resources.ElevationPointToolFailed);
                }

            }

            // Returns true once every selection entry has been attempted, even if some failed;
            // false comes only from the early checks.
            return true;
        }

        /// <summary>
        /// The values passed in are applied last, so the height and shape win over template
        /// defaults for the same field.
        /// </summary>
        private void PopulateAttribute(EditOperation editOperation, EditingTemplate editingTemplate, Dictionary<string, object> updatedAttributes, string undoText)
        {
            // Defaults come from the template's editable, non-system fields, keyed by field name. The
            // supplied values then overwrite or add to these entries.
            Dictionary<string, object>? properties = editingTemplate?.Inspector
                                               ?.ToList()
                                               .Where(a => a.IsEditable && !a.IsSystemField)
                                               .ToDictionary(a => a.FieldName, a => (object)a.CurrentValue);
            foreach (var item in updatedAttributes)
            {
                properties[item.Key] = item.Value;
            }
            // The feature is created on the template's map member, using the merged field values.
            editOperation.Create(editingTemplate.MapMember, properties);

        }

        /// <summary>
        /// Licensing is checked first and sets the tooltip; otherwise the tool is enabled exactly
        /// when the current template is a row template.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (!DefenseMappingModule.IsLicensed)
            {
                Enabled = false;
                Utils.SetUnlicensedTooltip(ID, true);
                return;
            }

            if (EditingTemplate.Current is not EditingRowTemplate)
            {
                Enabled = false;
                return;
            }
            Enabled = true;
        }

        /// <summary>
        /// Without the view model this is an empty string, so the layer lookup in Execute finds
        /// nothing.
        /// </summary>
        public string ElevationLayerURI
        {
            get
            {
                return (EmbeddableControl as ElevationPointFromContourViewModel)?.ElevationLayerURI ?? string.Empty;
            }
        }

        public Attribute? ElevationField
        {
            get
            {
                return (EmbeddableControl as ElevationPointFromContourViewModel)?.ElevationField;
            }
        }

        /// <summary>
        /// Null when no view model is attached.
        /// </summary>
        public Dictionary<MapMember, List<long>>? Selection
        {
            get
            {
                return (EmbeddableControl as ElevationPointFromContourViewModel)?.Selection;
            }
        }

        /// <summary>
        /// Does nothing when no view model is attached; otherwise it sets the flag, type and text
        /// the control displays.
        /// </summary>
        public void SetMessage(MessageType messageType, string message)
        {
            var v = EmbeddableControl as ElevationPointFromContourViewModel;
            if (v is not null)
            {
                v.HasMessage = true;
                v.MessageType = messageType;
                v.Message = message;
            }
        }




    }
}
