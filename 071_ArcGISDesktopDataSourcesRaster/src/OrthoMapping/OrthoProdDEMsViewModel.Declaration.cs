namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;

internal partial class OrthoProdDEMsViewModel : OrthoProdProviderBase
{
}
