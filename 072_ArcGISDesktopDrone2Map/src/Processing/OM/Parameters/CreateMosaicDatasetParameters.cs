namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    /// <summary>
    /// The options of the image collection's (workspace mosaic dataset's) creation: none beyond the
    /// project's own cameras and spatial reference.
    /// </summary>
    internal class CreateMosaicDatasetParameters : IOrthoMappingProcessingParameters
    {
    }
}
