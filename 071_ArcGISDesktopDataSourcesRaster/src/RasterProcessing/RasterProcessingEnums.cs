/*
 * Enumerations for raster processing. One lists the band-arithmetic choices, with UserDefined
 * first and the named spectral indices after it; the other lists the copy, move, delete and
 * create-from-selected-layer modes for managing raster functions.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing
{
    internal enum esriBandArithmeticMethod
    {
        /// <summary>
        /// Values are implicit from 0, so UserDefined is 0 and NDVI is 1, and inserting a member
        /// shifts every later value.
        /// </summary>
        UserDefined,
        NDVI,
        SAVI,
        TSAVI,
        MSAVI,
        GEMI,
        PVI,
        GVI,
        Sultan,
        VARI,
        GNDVI,
        SR,
        NDVIre,
        SRre,
        MTVI2,
        RTVICore,
        CIre,
        CIg,
    }

    internal enum esriRasterFunctionManageMode
    {
        esriRasterFunctionManageModeCopy,
        esriRasterFunctionManageModeMove,
        esriRasterFunctionManageModeDelete,
        esriRasterFunctionManageModeCreateFromSelectedLayer,
    }
}
