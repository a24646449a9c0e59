namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// A vector product (features of a geodatabase or a shapefile).
    /// </summary>
    internal abstract class VectorOutput : ProjectOutput
    {
        protected VectorOutput()
        {
            DataType = ProjectProductDataTypeEnum.Vector;
        }
    }
}
