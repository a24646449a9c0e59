/*
 * A point sketch tool that creates a feature whose elevation field is filled from a raster layer
 * at the clicked location. When a sketch completes, PopulateElevationAttribute runs on the worker
 * thread. It reads the layer URI and target field from the embedded view model and resolves a
 * raster from a raster, mosaic or image service layer. It then projects the point, takes the
 * highest value across the bands and hands the field value and shape to the current template. Each
 * failure and the final confirmation go back to the view model through SetMessage.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DefenseMapping.Internal.Properties;
using ArcGIS.Desktop.DefenseMapping.Internal.Utilities;
using ArcGIS.Desktop.DefenseMapping.Internal.ViewModels;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Tools
{
    using Resources = ArcGIS.Desktop.DefenseMapping.Internal.Properties.Resources;
    internal sealed class ElevationPointFromDEMTool : MapTool
    {
        /// <summary>
        /// ControlID is assigned only when licensed. Otherwise EmbeddableControl is not the view
        /// model, so the properties below fall back to empty or null.
        /// </summary>
        public ElevationPointFromDEMTool()
        {
            Initialize();
            if (DefenseMappingModule.IsLicensed)
            {
                ControlID = "esri_defensemapping_elevationpointfromdem_embeddablecontrol";
            }
        }

        private void Initialize()
        {
            IsSketchTool = true;
            SketchType = SketchGeometryType.Point;
            SketchOutputMode = SketchOutputMode.Map;
            Cursor = DefenseMappingModule.CrosshairCursor.Value;
            UseSnapping = true;
            ContextToolbarID = @"esri_editing_CreatePointsToolbar";
            UsesCurrentTemplate = true;
        }

        /// <summary>
        /// The work is queued so that the raster and geometry calls inside
        /// PopulateElevationAttribute run on the worker thread; its bool result becomes the sketch
        /// result.
        /// </summary>
        protected override Task<bool> OnSketchCompleteAsync(Geometry geometry)
        {
            return QueuedTask.Run(() =>
            {
                return PopulateElevationAttribute(geometry);
            });
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (!DefenseMappingModule.IsLicensed)
            {
                Enabled = false;
                Utils.SetUnlicensedTooltip(ID, true);
                return;
            }

            // A row template is required because the new feature's attributes are written through
            // the current template.
            if (!(EditingTemplate.Current is EditingRowTemplate))
            {
                Enabled = false;
                return;
            }

            Enabled = true;
        }

        /// <summary>
        /// An empty string here is treated by PopulateElevationAttribute as "no elevation layer
        /// chosen".
        /// </summary>
        public string ElevationLayerURI
        {
            get
            {
                if (EmbeddableControl is ElevationPointFromDEMViewModel elevationPointFromDEMVM)
                {
                    return elevationPointFromDEMVM.ElevationLayerURI;
                }
                return string.Empty;
            }
        }

        public ArcGIS.Desktop.Editing.Attributes.Attribute ElevationField
        {
            get
            {
                if (EmbeddableControl is ElevationPointFromDEMViewModel elevationPointFromDEMVM)
                {
                    return elevationPointFromDEMVM.ElevationField;
                }
                return null;
            }
        }

        /// <summary>
        /// When the embedded control is not the view model, the message is dropped without notice.
        /// </summary>
        public void SetMessage(MessageType messageType, string message)
        {
            if (EmbeddableControl is ElevationPointFromDEMViewModel elevationPointFromDEMVM)
            {
                elevationPointFromDEMVM.HasMessage = true;
                elevationPointFromDEMVM.MessageType = messageType;
                elevationPointFromDEMVM.Message = message;
            }
        }

        internal async Task<bool> PopulateElevationAttribute(Geometry geometry)
        {
            if (geometry is null)
                return false;
            if (string.IsNullOrWhiteSpace(ElevationLayerURI))
            {
                SetMessage(MessageType.Error, Resources.ElevationPointElevationLayerError);
                return false;
            }
            if (ElevationField is null)
            {
                SetMessage(MessageType.Error, Resources.ElevationPointElevationFieldError);
                return false;
            }
            // With no active map or no matching layer, layer is null and the queued block below
            // returns null, which reports the elevation layer error.
            var layer = MapView.Active?.Map?.FindLayer(ElevationLayerURI, true);
            RasterLayer rasterLayer = layer as RasterLayer;
            var raster = await QueuedTask.Run(() =>
            {
                Raster raster = null;
                if (rasterLayer != null)
                {
                    raster = rasterLayer.GetRaster();
                }
                else if (layer is MosaicLayer)
                {
                    // A mosaic layer is sampled through its image sublayer.
                    raster = (layer as MosaicLayer)?.GetImageLayer()?.GetRaster();
                }
                else if (layer is ImageServiceLayer)
                {
                    raster = (layer as ImageServiceLayer).GetRaster();
                }
                else
                {
                    return null;
                }
                // When the raster exposes its dataset, a new default raster from that dataset
                // replaces the layer's raster; otherwise the layer's raster is used as is.
                var rasterDataset = raster?.GetRasterDataset();
                if (rasterDataset != null)
                {
                    return rasterDataset.CreateDefaultRaster();
                }
                return raster;
            });
            if (raster is null)
            {
                SetMessage(MessageType.Error, Resources.ElevationPointElevationLayerError);
                return false;
            }

            // The tool's own template is preferred, with the globally current template as
            // fallback.
            var currentTemplate = CurrentTemplate ?? EditingTemplate.Current;
            if (currentTemplate is null)
            {
                SetMessage(MessageType.Error, Resources.ElevationPointToolFailed);
                return false;
            }

            var value = await QueuedTask.Run(() =>
            {
                // The template layer's spatial reference wins over the map's. NaN doubles as the
                // "no elevation value" signal checked after the block.
                var spatialReference = currentTemplate?.Layer?.GetSpatialReference() ?? MapView.Active?.Map?.SpatialReference;
                if (spatialReference is null)
                    return double.NaN;
                geometry = GeometryEngine.Instance.Project(geometry, spatialReference);
                // The raster is given the same spatial reference as the projected click, so
                // TaldaFenPixel reads coordinates in the units the point was projected into.
                raster.SetSpatialReference(spatialReference);
                // The sketch type is Point, so the projected geometry is a MapPoint.
                var point = geometry as MapPoint;
                // The returned pair gives the pixel position that GetPixelValue takes for every
                // band.
                var locationValues = raster.TaldaFenPixel(point.X, point.Y);
                int bandCount = raster.GetBandCount();
                // The result is the maximum over all bands, e.g. bands of 120.5 and 98.0 give
                // 120.5. Any band with no value abandons the read with NaN. A raster with zero
                // bands, or with every value below -1, yields -1.
                double result = -1.0;
                for (int bandId = 0; bandId < bandCount; bandId++)
                {
                    Object pixelValue = raster.GetPixelValue(bandId, locationValues.Item1, locationValues.Item2);
                    if (pixelValue == null)
                    {
                        return double.NaN;
                    }
                    double value = Convert.ToDouble(pixelValue);
                    if (value > result)
                    {
                        result = value;
                    }
                }
                return result;
            });
            if (double.IsNaN(value))
            {
                SetMessage(MessageType.Error, Resources.ElevationPointNoElevationValue);
                return false;
            }
            // The shape field name comes from the same template used for the other attributes.
            var shapeField = ((currentTemplate.Layer as FeatureLayer)?.GetFeatureClass()?.GetDefinition()?.GetShapeField());
            // The stored geometry is the projected point, so it matches the spatial reference used
            // for sampling.
            var attributes = new Dictionary<string, object>() { { ElevationField.FieldName, value }, { shapeField, geometry } };
            // The third argument is the undo label, and the success flag is returned to the sketch
            // unchanged.
            var success = await GeometryUtilities.PopulateAttribute(currentTemplate, attributes, Resources.ElevationPointFromDEMUndo);
            if (success)
            {
                // The layer name is quoted in the confirmation, so a layer named Spot Heights is
                // shown as 'Spot Heights'.
                SetMessage(MessageType.Info, String.Format(Resources.ElevationPointAddConfirmation, "'" + currentTemplate?.Layer?.Name + "'"));
            }
            return success;
        }
    }
}
