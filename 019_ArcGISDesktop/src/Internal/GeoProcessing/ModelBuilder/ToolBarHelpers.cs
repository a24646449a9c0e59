/*
 * Declares an empty ToolBarHelpers class with no members or behavior.
 */
namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
    internal class ToolBarHelpers
    {
    }
}
