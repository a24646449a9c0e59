/*
 * The name and path of an image, plus a settable thumbnail name.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Image
{
    internal interface IThumbnailSource
    {
        string Name { get; }

        string Path { get; }

        string ThumbnailName { get; set; }
    }
}
