/*
 * Opens the geoprocessing dialog that sets territory distance parameters for the active level. The
 * button is enabled for level index 1 and above. The level parameter is composed on the QueuedTask
 * worker and is passed after the solution layer URI.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Distance Parameters Button.
    /// </summary>
    internal class DistanceParametersButton : TDButton
    {
        internal DistanceParametersButton()
        {
            this.Implementation = SetDistanceParametersAsync;
            // A missing solution maps to -1, and level 0 is excluded.
            this.Predicate = () => ((_activeSolution?.ActiveLevel ?? -1) >= 1);
        }

        /// <summary>
        /// Open SetTerritoryDistanceParameters geoprocessing tool dialog.
        /// </summary>
        public async Task SetDistanceParametersAsync()
        {
            if (this.Predicate() == false) return;

            string levelParameter = "";

            // Solution reads stay on the worker; the awaited lambda fills levelParameter before
            // the parameter array is built.
            await QueuedTask.Run(() =>
            {
                int activeLevel = _activeSolution.ActiveLevel;
                levelParameter = ComposeGPTDLevelParameterValue(_activeSolution.GetLevelName(_activeSolution.Levels[activeLevel]), activeLevel);
            });

            // The tool takes the solution layer URI first, then the active level value.
            string[] parameters = {
                _activeSolution.SolutionLayerURI,
                 levelParameter
                };
            await Geoprocessing.OpenToolDialogAsync("SetTerritoryDistanceParameters_td", parameters,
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
