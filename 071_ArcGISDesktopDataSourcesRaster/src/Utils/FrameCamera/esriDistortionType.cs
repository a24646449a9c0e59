/*
 * Whether distortion is described by a model or by a table.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.Utils.FrameCamera
{
    internal enum esriDistortionType
    {
        Model,
        Table,
    }
}
