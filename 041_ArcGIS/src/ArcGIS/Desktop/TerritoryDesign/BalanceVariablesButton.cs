/*
 * Opens the geoprocessing dialog that sets balance variables for the active territory level. The
 * button is enabled only when the active level index is at least 1. Level names are resolved on
 * the QueuedTask worker before the dialog opens with the solution layer URI and the composed
 * active-level value.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// BalanceVariablesButton button.
    /// </summary>
    internal class BalanceVariablesButton : TDButton
    {
        internal BalanceVariablesButton()
        {
            this.Implementation = OpenBalanceVariablesDialogAsync;
            // The null-conditional with -1 keeps the check false when there is no solution, and
            // index 0 is excluded.
            this.Predicate = () => ((_activeSolution?.ActiveLevel ?? -1) >= 1);
        }

        /// <summary>
        /// Open BalanceVariablesButton geoprocessing tool dialog.
        /// </summary>
        public async Task OpenBalanceVariablesDialogAsync()
        {
            if (this.Predicate() == false) return;

            string levelParameter = "";
            string baseLevelParameter = "";

            // All reads of the solution's level list happen inside this worker call; the captured
            // locals carry the results back.
            await QueuedTask.Run(() =>
            {
                var activeLevel = _activeSolution.ActiveLevel;
                var baseLevel = activeLevel - 1;
                var levels = _activeSolution.Levels;

                levelParameter = ComposeGPTDLevelParameterValue(_activeSolution.GetLevelName(levels[activeLevel]), activeLevel);
                baseLevelParameter = ComposeGPTDLevelParameterValue(_activeSolution.GetLevelName(levels[baseLevel]), baseLevel);
            });

            // The dialog gets two preset values: the solution layer URI, then the active level
            // parameter.
            string[] parameters = {
                _activeSolution.SolutionLayerURI,
                 levelParameter
                };
            await Geoprocessing.OpenToolDialogAsync("SetBalanceVariables_td", parameters,
                null,
                null,
                GPExecuteToolFlags.Default,
                // don't show tool help
                GPToolDialogFlags.NoRecreateContent | GPToolDialogFlags.NoGenerateCommandLine,
                null
                );
        }
    }
}
