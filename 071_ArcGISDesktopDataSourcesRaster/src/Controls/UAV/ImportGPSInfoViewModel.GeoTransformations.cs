/*
 * Lets the user choose horizontal geographic transformations for GPS data. Candidate
 * transformations are cached in _allGTs. The cache is rebuilt only when _gpsSRChanged is set or
 * nothing is cached yet. With a workspace spatial reference, the list covers the GPS-to-workspace
 * pair near the GPS point; otherwise the default list is fetched. The chosen set is then written
 * to OrientationParameters and shown as Defined or None.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    internal partial class ImportGPSInfoViewModel : ViewModelBase
    {
        private async Task OnEditGTsAsync()
        {
            try
            {
                // If the flag is set but there is no workspace reference and a list is already
                // cached, the old list is kept.
                if (_gpsSRChanged || null == _allGTs)
                {
                    if (_orientationParams.ContainsKey("OMWorkspaceSR"))
                    {
                        var spsFrom = new List<SpatialReference>()
                        {
                            OrientationParameters.GPSSRS as SpatialReference
                        };
                        SpatialReference spsTo = OrientationParameters.OMWorkspaceSR as SpatialReference;

                        Envelope env = null;

                        // Without Lon, env stays null and the query is not limited to an area.
                        if (OrientationParameters.Lon != null)
                        {
                            MapPoint gpsMapPoint = MapPointBuilderEx.CreateMapPoint(OrientationParameters.Lon, OrientationParameters.Lat, SpatialReferenceBuilder.CreateSpatialReference(4326));
                            // The point is in WGS84 (4326), so the 0.01 buffer is in degrees; its
                            // extent is a box about 0.02 degrees on a side.
                            var gpsMapPointGeom = GeometryEngine.Instance.Buffer(gpsMapPoint, 0.01) as Geometry;
                            env = gpsMapPointGeom.Extent;
                        }

                        _allGTs = await DataSourcesRasterModule.GetAllGeoTransformationsAsync(spsFrom, spsTo, env);
                    }
                    // if we don't have a list of transformations - get the default list
                    else if (null == _allGTs)
                        _allGTs = await DataSourcesRasterModule.GetAllGeoTransformationsAsync(null, null, null);
                }

                // The currently defined transformations are passed along with the candidates.
                var retVal = CSPickerUtils.ShowCoordinateSystemTransformationsDialog(_allGTs, OrientationParameters.HorizontalGeoTransformations);
                // If cancel button wasn't clicked
                if (retVal != null)
                {
                    // Update the list of transformations
                    OrientationParameters.HorizontalGeoTransformations = retVal.GetDefinedGeoTransformations();

                    // set the PropertyValue of the CS Transformations CIMPropertyInfo
                    string varVal = (OrientationParameters.HorizontalGeoTransformations != null) ? RasterResources.Defined : RasterResources.None;
                    OrientationParameters.CSTransformationsPropInfo.PropertyValue = varVal;
                }
            }
            catch (Exception exc)
            {
                OrthoUtils.ProcessException(nameof(ImportGPSInfoViewModel), nameof(OnEditGTsAsync), exc);
            }
            finally
            {
                // This runs even after an exception, so the next call reuses _allGTs instead of
                // rebuilding it.
                _gpsSRChanged = false;
            }
        }
        #region Fields
        #endregion Fields
    }
}
