/*
 * Plain holder of three settable strings with no logic of its own.
 */
namespace ArcGIS.Desktop.Internal.GeoProcessing
{
   internal class AIToolCacheItem
    {
        public string ElementTag { get; set; }
        public string ToolParameterName { get; set; }
        public string AIOriginalValue { get; set; }
    }
}
