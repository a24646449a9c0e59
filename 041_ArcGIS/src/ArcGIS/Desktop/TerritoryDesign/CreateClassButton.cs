/*
 * Opens the geoprocessing dialog that creates feature classes for the active territory level. The
 * button is enabled for any level, including index 0, but only when the solution is local. The
 * level parameter is composed on the QueuedTask worker and passed after the solution layer URI.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Create feature classes button.
    /// </summary>
    internal class CreateClassButton : TDButton
    {
        internal CreateClassButton()
        {
            this.Implementation = CreateClassAsync;
            // The && short-circuits: with no solution the left side is -1 >= 0, which is false, so
            // IsLocal is never read on null.
            this.Predicate = () => 
                ((_activeSolution?.ActiveLevel ?? -1) >= 0  && _activeSolution.IsLocal);
        }

        /// <summary>
        /// Open CreateClasses geoprocessing tool dialog.
        /// </summary>
        public async Task CreateClassAsync()
        {
            if (this.Predicate() == false) 
                return;

            string levelParameter = "";

            // Reads the active level index and its name on the worker, then composes the tool's
            // level value from both.
            await QueuedTask.Run(() =>
            {
                int activeLevel = _activeSolution.ActiveLevel;
                levelParameter = ComposeGPTDLevelParameterValue(_activeSolution.GetLevelName(_activeSolution.Levels[activeLevel]), activeLevel);
            });

            string[] parameters = { 
                _activeSolution.SolutionLayerURI,
                 levelParameter  };
            // Unlike most sibling buttons, this call passes only NoGenerateCommandLine, without
            // NoRecreateContent.
            await Geoprocessing.OpenToolDialogAsync("CreateTerritoryLevelFeatureClasses_td", parameters,
                null,
                null,
                GPExecuteToolFlags.Default,
                GPToolDialogFlags.NoGenerateCommandLine,
                null
                );
        }
    }
}
