/*
 * Opens the geoprocessing dialog that generates a territory report, and presets it with the active
 * solution's layer URI when a solution exists. The button is always enabled.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// CreateReport button.
    /// </summary>
    internal class CreateReportButton : TDButton
    {
        internal CreateReportButton()
        {
            this.Implementation = CreateReportAsync;
            // The predicate is always true, so the guard below never returns early.
            this.Predicate = () => true;
        }

        /// <summary>
        /// Open CreateReport geoprocessing tool dialog.
        /// </summary>
        public Task CreateReportAsync()
        {
            if (this.Predicate() == false) return Task.CompletedTask;

            // With no active solution the dialog opens with an empty string instead of a layer
            // URI, leaving the user to pick one.
            string[] parameters = { _activeSolution == null ? "" : _activeSolution.SolutionLayerURI };
            return Geoprocessing.OpenToolDialogAsync("GenerateTerritoryReport_td", parameters,
                null,
                null,
                GPExecuteToolFlags.Default,
                GPToolDialogFlags.NoRecreateContent | GPToolDialogFlags.NoGenerateCommandLine,
                null
                );
        }
    }
}
