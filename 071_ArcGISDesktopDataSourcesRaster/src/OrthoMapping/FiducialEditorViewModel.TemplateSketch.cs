/*
 * Handles a finished template-capture sketch in the fiducial editor. Outside coordinates-edit
 * mode, the sketched polygon's extent supplies the template's center and upper-right corner, and
 * the template is rendered. The center is then converted to image coordinates and recorded per
 * camera and template OID, and the template is saved through the fiducial support object.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Linq;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Dialogs;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;


namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class FiducialEditorViewModel : ViewModelBase
    {
        private async void OnSketchCompleted(object sender, EventingSketchToolEventArgs e)
        {
            try
            {
                string toolContextID = e.ToolContextID;
                // Sketches from any other tool context are ignored, so this handler reacts only to
                // template capture.
                if (toolContextID != c_CaptureTemplate_ContextID)
                    return;

                MapControlView mapControlView = this._viewerControl?.GetMapControlView();
                if (mapControlView == null)
                    return;

                if (!IsCoordsEditMode)
                {
                    // Cleared first so that a non-polygon sketch or missing selection leaves no
                    // stale template geometry.
                    _templateCenter = _templateCorner = null;
                    Envelope envelope = (e.FinishedSketch as ArcGIS.Core.Geometry.Polygon)?.Extent;
                    // A template row and an image must both be selected; otherwise nothing is
                    // stored.
                    if (envelope != null && _templateIndex >= 0 && CurrentImageIndex >= 0)
                    {
                        _templateCenter = envelope.Center;
                        // For an extent spanning X 10..30 and Y 20..40, the center is (20,30) and
                        // the corner is (30,40).
                        _templateCorner = MapPointBuilder.CreateMapPoint(envelope.XMax, envelope.YMax, envelope.SpatialReference);
                        await RenderTemplateAsync();
                        var camera = _templatesTable[_templateIndex].Camera;
                        var imageID = SelectedImages[CurrentImageIndex].ImageID;
                        // The per-camera map is created on first use, keyed by template OID.
                        if (!_cameraTemplateCoords.ContainsKey(camera))
                            _cameraTemplateCoords[camera] = new Dictionary<int, Tuple<int, MapPoint>>();
                        // If LayerDefinitions is empty, First throws and the catch below handles
                        // it.
                        double[] imageCoords = await DataSourcesRasterModule.MappingInternal.QueryImageCoordsFromMapAsync(MapControlView.TempProjectId,
                            mapControlView.MapDefinition.URI, mapControlView.LayerDefinitions?.First().URI, this._templateCenter.X, this._templateCenter.Y, true);
                        var oid = _templatesTable[_templateIndex].OID;
                        _templatesTable[_templateIndex].ImageId = imageID;
                        // The image coordinates are stored without a spatial reference, since they
                        // are not map coordinates.
                        _cameraTemplateCoords[camera][oid] = new Tuple<int, MapPoint>(imageID, MapPointBuilder.CreateMapPoint(imageCoords[0], imageCoords[1], (SpatialReference) null));
                        _templateCoords[oid] = this._templateCenter;
                        await _fiducialSupport.UpdateTemplateAsync(oid, imageID, this._templateCenter, this._templateCorner, _templatesTable[this._templateIndex].Type);
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch is needed because exceptions from an async void handler would
                // otherwise go unobserved.
                OrthoUtils.ProcessException(nameof(FiducialEditorViewModel), nameof(OnSketchCompleted), ex);
            }
        }
    }
}
