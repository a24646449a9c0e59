/*
 * Opens the geoprocessing dialog that exports the territory solution, presetting the active
 * solution's layer URI. The button is enabled whenever a solution is active.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Export button.
    /// </summary>
    internal class ExportButton : TDButton
    {
        internal ExportButton()
        {
            this.Implementation = ExportAsync;
            this.Predicate = () => (_activeSolution != null);
        }

        /// <summary>
        /// Open ExportTerritorySolution geoprocessing tool dialog.
        /// </summary>
        public Task ExportAsync()
        {
            // Repeats the enable check so a direct call without a solution returns a finished task
            // instead of reading the URI from null.
            if (this.Predicate() == false) return Task.CompletedTask;

            string[] parameters = { _activeSolution.SolutionLayerURI };
            return Geoprocessing.OpenToolDialogAsync("ExportTerritorySolution_td", parameters,
                null,
                null,
                GPExecuteToolFlags.Default,
                GPToolDialogFlags.NoRecreateContent | GPToolDialogFlags.NoGenerateCommandLine,
                null
                );
        }
    }
}
