namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// A mosaic dataset that the engine keeps the project's images in.
    /// </summary>
    internal abstract class MosaicDatasetOutput : ProjectOutput
    {
        protected MosaicDatasetOutput()
        {
            DataType = ProjectProductDataTypeEnum.MosaicDataset;
            PrependProjectNameToOutput = false;
        }
    }
}
