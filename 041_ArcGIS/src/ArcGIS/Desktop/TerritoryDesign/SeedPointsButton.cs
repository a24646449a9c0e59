/*
 * Opens the geoprocessing dialog that adds territory seed points to the active level. The button
 * is enabled only when the active level index is 1 or greater. The level parameter is built on the
 * QueuedTask worker and passed after the solution layer URI.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Seed Points button.
    /// </summary>
    internal class SeedPointsButton : TDButton
    {
        internal SeedPointsButton()
        {
            this.Implementation = LoadSeedPointsAsync;
            // Null solutions fall back to -1, so they fail the same test as level index 0.
            this.Predicate = () => ((_activeSolution?.ActiveLevel ?? -1) >= 1);
        }

        /// <summary>
        /// Open AddSeedPoints geoprocessing tool dialog.
        /// </summary>
        public async Task LoadSeedPointsAsync()
        {
            if (this.Predicate() == false) return;

            string levelParameter = "";

            // Solution and level reads run on the worker; the captured string carries the composed
            // value out.
            await QueuedTask.Run(() =>
            {
                int activeLevel = _activeSolution.ActiveLevel;
                levelParameter = ComposeGPTDLevelParameterValue(_activeSolution.GetLevelName(_activeSolution.Levels[activeLevel]), activeLevel);
            });

            // The tool expects the solution layer URI first and the level value second.
            string[] parameters = {
                _activeSolution.SolutionLayerURI,
                 levelParameter
                };
            await Geoprocessing.OpenToolDialogAsync("AddTerritorySeedPoints_td", parameters,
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
