namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class DroneImageCollectionViewModel : ImageCollectionViewModelBase
    {
    }
}
