/*
 * Opens the Define Projection geoprocessing tool dialog for one layer, which is either passed in
 * or taken from the layer selected in the table of contents.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class Cad_Commands
    {
        private static readonly IInternalMappingModule _mappingModule = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

        private static IInternalMappingModule MappingInternal => _mappingModule;

        /// <summary>
        /// False when there is no active table of contents, since the count is then treated as 0,
        /// and also when zero or several layers are selected.
        /// </summary>
        internal static bool CanDefineProjection => (MappingInternal.ActiveTOC?.SelectedLayers.Count ?? 0) == 1;

        internal static void DefineProjection(string inputLayer = null)
        {
            // A null or empty argument falls back to the selected feature layer's URI.
            var layerUri = string.IsNullOrEmpty(inputLayer) ? GeoprocessingModule.GetTOCSelectedFeatureLayerURI() : inputLayer;

            GeoprocessingModule.Current?.openToolDialogLocal("management.DefineProjection", null, new string[] { layerUri }, null);
        }
    }
}
