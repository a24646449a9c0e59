using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.Services
{
    /// <summary>
    /// The selection and drawing state of the map that the project's services reset.
    /// </summary>
    internal class MapSelectionService
    {
        private static readonly Lazy<MapSelectionService> _instance = new Lazy<MapSelectionService>(() => new MapSelectionService());

        internal static MapSelectionService Instance => _instance.Value;

        /// <summary>
        /// Ends a sketch that a tool of the editing module is drawing by making the explore tool
        /// current; any other current tool is left alone.
        /// </summary>
        internal async Task CancelEditingModuleDrawAsync()
        {
            var currentTool = FrameworkApplication.CurrentTool;
            if (!string.IsNullOrEmpty(currentTool) && currentTool.StartsWith("esri_editing_", StringComparison.Ordinal))
            {
                await FrameworkApplication.SetCurrentToolAsync(Constants.c_esri_mapping_exploreTool);
            }
        }
    }
}
