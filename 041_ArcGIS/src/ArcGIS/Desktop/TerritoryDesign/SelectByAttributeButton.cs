/*
 * Opens the standard select-layer-by-attribute dialog on the solution's base-level primary layer,
 * rather than on the active level's layer. The layer URI is read on the QueuedTask worker. The
 * selection combination method comes from the mapping module's current selection settings. Both
 * are packed as the tool's first two values, and a single environment setting is set for the
 * dialog.
 */
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Select By Attributes button.
    /// Opens the base layer's select by attributes dialog.
    /// </summary>
    internal class SelectByAttributeButton : TDButton
    {
        internal SelectByAttributeButton()
        {
            this.Implementation = OpenSelectByAttributeDialogAsync;
            // Enabled for any level from index 0 up; only a missing solution disables it.
            this.Predicate = () => ((_activeSolution?.ActiveLevel ?? -1) >= 0);
        }

        /// <summary>
        /// Open select by attribute geoprocessing tool dialog.
        /// </summary>
        public async Task OpenSelectByAttributeDialogAsync()
        {
            if (this.Predicate() == false) return;

            string baseLayerURI = "";

            await QueuedTask.Run(() =>
            {
                var baseLayer = _activeSolution.GetBaseLevelLayer(ServiceContracts.ETDTerritoryLayerType.esriTDTerritoryLevelPrimary);
                // If the solution has no base-level layer, the URI becomes null and the dialog
                // opens with no input layer preset.
                baseLayerURI = baseLayer?.URI;
            });

            var internalMap = (ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule);
            // Using the application's combination method keeps this dialog's new, add or remove
            // behaviour in line with the user's current selection mode.
            var method = internalMap.SelectionSettings.CombinationMethod;

            const string toolId = @"management.SelectLayerByAttribute";

            var parameters = Geoprocessing.MakeValueArray(baseLayerURI, method);
            // Every environment slot is null except the eighteenth positional one, which gets
            // 10001.
            var environments = Geoprocessing.MakeEnvironmentArray(null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, 10001);

            await Geoprocessing.OpenToolDialogAsync(
                toolId,
                parameters,
                environments,
                null,
                GPExecuteToolFlags.Default,
                GPToolDialogFlags.NoRecreateContent | GPToolDialogFlags.NoGenerateCommandLine,
                null);
        }
    }
}
