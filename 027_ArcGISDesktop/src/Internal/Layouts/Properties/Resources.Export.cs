/*
 * Gives the background and foreground export labels and their descriptions, each fetched by its
 * key through GetResourceString when the property is read.
 */
namespace ArcGIS.Desktop.Internal.Layouts.Properties
{
    internal partial class Resources
    {
        public static string BackgroundExport => GetResourceString("BackgroundExport");

        public static string BackgroundExportDescription => GetResourceString("BackgroundExportDescription");

        public static string ForegroundExport => GetResourceString("ForegroundExport");

        public static string ForegroundExportDescription => GetResourceString("ForegroundExportDescription");

    }
}
