namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A raster product (an orthomosaic, an elevation model, an index).
    /// </summary>
    internal abstract class RasterOutput : ProjectOutput
    {
        protected RasterOutput()
        {
            DataType = ProjectProductDataTypeEnum.Raster;
            DefaultExtension = Constants.c_TiffExtension;
        }
    }
}
