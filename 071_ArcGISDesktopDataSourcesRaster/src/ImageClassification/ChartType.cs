/*
 * Lists three internal chart kinds, numbered by default from Matrix as 0 to Histogram as 2.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    internal enum ChartType
    {
        Matrix,
        Scatter,
        Histogram
    }
}
