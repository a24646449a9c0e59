namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// A textured mesh product (a folder of the mesh's format).
    /// </summary>
    internal abstract class MeshOutput : ProjectOutput
    {
        protected MeshOutput()
        {
            DataType = ProjectProductDataTypeEnum.Mesh;
        }
    }
}
