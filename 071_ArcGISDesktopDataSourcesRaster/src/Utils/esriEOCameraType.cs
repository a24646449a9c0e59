/*
 * Source kinds for camera information: an EO file, a camera file or a local string.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.Utils
{
    internal enum esriEOCameraType
    {
        EOFile,
        CameraFile,
        LocalString,
    }
}
