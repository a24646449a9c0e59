/*
 * Opens the geoprocessing dialog that adds a territory level to the active solution, then makes
 * the newest level active after a successful run. The constructor sets the dialog method as the
 * button's action and enables the button only for a local solution. The dialog's event callback
 * refreshes the solution and selects its last level.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Add Level button.
    /// </summary>
    internal class AddLevelButton : TDButton
    {
        internal AddLevelButton()
        {
            this.Implementation = OpenAddLevelDialogAsync;
            this.Predicate = () => (_activeSolution != null && _activeSolution.IsLocal);
        }

        /// <summary>
        /// Open AddLevel geoprocessing tool dialog.
        /// </summary>
        public Task OpenAddLevelDialogAsync()
        {
            // Repeats the enable check, so a direct call with no local solution returns a finished
            // task instead of opening the dialog.
            if (this.Predicate() == false) return Task.CompletedTask;

            string[] parameters = { _activeSolution.SolutionLayerURI };
            return Geoprocessing.OpenToolDialogAsync("AddTerritoryLevel_td", parameters,
                null,
                (e, o) =>
                {
                    // Acts only on the end-of-execution event with error code zero. For example,
                    // if Update leaves three levels, index 2 becomes active; with no levels the
                    // active level is not changed.
                    if (e == "OnEndExecute" && (o as IGPResult).ErrorCode == 0)
                    {
                        _activeSolution.Update();
                        int maxLevel = _activeSolution.Levels.Count;

                        // make last level active
                        if (maxLevel > 0)
                            _activeSolution.ActiveLevel = maxLevel - 1;
                    }
                },
                GPExecuteToolFlags.Default,
                // don't show tool help
                GPToolDialogFlags.NoRecreateContent | GPToolDialogFlags.NoGenerateCommandLine,
                null
                );
        }
    }
}
