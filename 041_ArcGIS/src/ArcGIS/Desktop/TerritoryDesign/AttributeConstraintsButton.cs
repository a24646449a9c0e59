/*
 * Opens the geoprocessing dialog that sets territory attribute constraints for the active level.
 * The button is enabled only for level index 1 and above. The level parameter is composed on the
 * QueuedTask worker and is passed after the solution layer URI when the dialog opens.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Attribute Constraints Button.
    /// </summary>
    internal class AttributeConstraintsButton : TDButton
    {
        internal AttributeConstraintsButton()
        {
            this.Implementation = SetAttributeConstraintsAsync;
            // Null solutions map to -1, so both a missing solution and level index 0 leave the
            // button disabled.
            this.Predicate = () => ((_activeSolution?.ActiveLevel ?? -1) >= 1);
        }

        /// <summary>
        /// Open SetTerritoryAttributeConstraints geoprocessing tool dialog.
        /// </summary>
        public async Task SetAttributeConstraintsAsync()
        {
            if (this.Predicate() == false) return;

            string levelParameter = "";

            // Runs on the worker so that solution and level reads happen off the UI thread; the
            // await makes sure levelParameter is set before it is used below.
            await QueuedTask.Run(() =>
            {
                int activeLevel = _activeSolution.ActiveLevel;
                levelParameter = ComposeGPTDLevelParameterValue(_activeSolution.GetLevelName(_activeSolution.Levels[activeLevel]), activeLevel);
            });

            // Parameter order matters to the tool: the solution layer URI comes first and the
            // level value second.
            string[] parameters = {
                _activeSolution.SolutionLayerURI,
                 levelParameter
                };
            await Geoprocessing.OpenToolDialogAsync("SetTerritoryAttributeConstraints_td", parameters,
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
