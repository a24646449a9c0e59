using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Base of the barrier buttons: opens the AddTerritoryBarriers geoprocessing tool dialog for the active level,
    /// with the barrier type (a domain value of Constants.GP, set by the subclass) given.
    /// </summary>
    internal class AddBarrierBaseButton : TDButton
    {
        protected string _barrierType;

        internal AddBarrierBaseButton()
        {
            this.Implementation = OpenAddBarriersDialogAsync;
            // Barriers are added to a level, so a level must be active.
            this.Predicate = () => ((_activeSolution?.ActiveLevel ?? -1) >= 0);
        }

        /// <summary>
        /// Open AddTerritoryBarriers geoprocessing tool dialog.
        /// </summary>
        public async Task OpenAddBarriersDialogAsync()
        {
            if (this.Predicate() == false) return;

            string levelParameter = "";

            await QueuedTask.Run(() =>
            {
                int activeLevel = _activeSolution.ActiveLevel;
                levelParameter = ComposeGPTDLevelParameterValue(_activeSolution.GetLevelName(_activeSolution.Levels[activeLevel]), activeLevel);
            });

            // The barrier features are left for the user to pick; the barrier type follows them.
            string[] parameters = {
                _activeSolution.SolutionLayerURI,
                levelParameter,
                null,
                _barrierType
                };
            await Geoprocessing.OpenToolDialogAsync(Constants.GP.AddBarriers, parameters,
                null,
                null,
                GPExecuteToolFlags.Default,
                GPToolDialogFlags.NoRecreateContent | GPToolDialogFlags.NoGenerateCommandLine,
                null
                );
        }
    }
}
