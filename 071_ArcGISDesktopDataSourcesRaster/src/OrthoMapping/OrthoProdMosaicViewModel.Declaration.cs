namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;

internal partial class OrthoProdMosaicViewModel : OrthoProdProviderBase
{
}
