/*
 * Opens the geoprocessing dialog that sets options for the active territory level. The button is
 * enabled only when the active level index is at least 1. Level data is read on the QueuedTask
 * worker to build the level value, which follows the solution layer URI in the preset parameters.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// SetLevelOptions button.
    /// </summary>
    internal class LevelOptionsButton : TDButton
    {
        internal LevelOptionsButton()
        {
            this.Implementation = SetLevelOptionsAsync;
            // Both a null solution and level index 0 fail this test.
            this.Predicate = () => ((_activeSolution?.ActiveLevel ?? -1) >= 1);
        }

        /// <summary>
        /// Open SetLevelOptions geoprocessing tool dialog.
        /// </summary>
        public async Task SetLevelOptionsAsync()
        {
            if (this.Predicate() == false) return;

            string levelParameter = "";

            // Reads the active index and level name on the worker; the await ensures the composed
            // value is ready before use.
            await QueuedTask.Run(() =>
            {
                int activeLevel = _activeSolution.ActiveLevel;
                levelParameter = ComposeGPTDLevelParameterValue(_activeSolution.GetLevelName(_activeSolution.Levels[activeLevel]), activeLevel);
            });

            // Preset order: solution layer URI, then level value.
            string[] parameters = {
                _activeSolution.SolutionLayerURI,
                 levelParameter
                };
            await Geoprocessing.OpenToolDialogAsync("SetTerritoryLevelOptions_td", parameters,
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
