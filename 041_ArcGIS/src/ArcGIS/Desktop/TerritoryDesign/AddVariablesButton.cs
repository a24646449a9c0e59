/*
 * Opens the geoprocessing dialog that adds variables to the solution's active level. The button is
 * enabled only when the active level index is 1 or more. The level parameter is built on the
 * QueuedTask worker, then passed with the solution layer URI as the dialog's two preset values.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Add Variables button.
    /// </summary>
    internal class AddVariablesButton : TDButton
    {
        internal AddVariablesButton()
        {
            this.Implementation = OpenAddVariablesDialogAsync;
            // A null solution gives -1 and index 0 fails the test, so the handler only runs for
            // level index 1 and above.
            this.Predicate = () => ((_activeSolution?.ActiveLevel ?? -1) >= 1);
        }

        /// <summary>
        /// Open AddVariables geoprocessing tool dialog.
        /// </summary>
        public async Task OpenAddVariablesDialogAsync()
        {
            if (this.Predicate() == false) return;

            string levelParameter = "";

            // Level lookups run on the QueuedTask worker; the result leaves through the captured
            // local, which the await makes ready before the array is built.
            await QueuedTask.Run(() =>
            {
                int activeLevelIndex = _activeSolution.ActiveLevel;
                List<int> levels = _activeSolution.Levels;

                // The name comes from the level entry at the active index, and that index is
                // passed along with it.
                levelParameter = ComposeGPTDLevelParameterValue(_activeSolution.GetLevelName(levels[activeLevelIndex]), activeLevelIndex);
            });

            string[] parameters = {
                _activeSolution.SolutionLayerURI,
                 levelParameter
                };
            await Geoprocessing.OpenToolDialogAsync("AddLevelVariables_td", parameters,
                null,
                null,
                GPExecuteToolFlags.Default,
                // hide tool help
                GPToolDialogFlags.NoGenerateCommandLine,
                null
                );
        }
    }
}
