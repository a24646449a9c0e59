namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing
{
    using ArcGIS.Desktop.Framework.Contracts;

    internal partial class LinkTableViewModel : ViewModelBase
    {
    }
}
