namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification;

internal partial class ReclassifierViewModel : ImageClassificationContentsProviderBase
{
}
