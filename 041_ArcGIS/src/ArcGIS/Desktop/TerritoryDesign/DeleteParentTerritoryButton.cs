/*
 * Deletes the territories of the active selection level after the user confirms a warning. The
 * guards need an active solution and a selection level that is not the last level in the list.
 * Deletion is done by a delete-territories operation that runs against the solution and the chosen
 * level.
 */
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;
using ArcGIS.Desktop.TerritoryDesign.ViewModels;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Delete parent territory button.
    /// </summary>
    internal class DeleteParentTerritoryButton : SelectionBasedCommandButton
    {
        /// <summary>
        /// Only the action is set here; the enable condition comes from the selection-based base
        /// button.
        /// </summary>
        internal DeleteParentTerritoryButton()
        {
            this.Implementation = DeleteParentTerritoryAsync;
        }

        /// <summary>
        /// Delete parent territory.
        /// </summary>
        public Task DeleteParentTerritoryAsync()
        {
            if (_activeSolution == null)
                return Task.CompletedTask;

            int activeSelectionLevel = _activeSolution.ActiveSelectionLevel;
            // Valid indexes run from 0 to Count - 2. For example, with 3 levels only 0 and 1
            // proceed, while 2 or -1 return at once.
            if (activeSelectionLevel < 0 || activeSelectionLevel >= _activeSolution.Levels.Count - 1)
                return Task.CompletedTask;

            // Any answer other than Yes cancels without changes.
            if (DialogManager.ShowMessageBox(CommandButtonsRes.DeleteTerritoryWarningMessage,
                ModifyTerritoriesViewRes.DeleteTerritoryToolTipHeader, MessageBoxButton.YesNo,
                MessageBoxImage.Warning) != MessageBoxResult.Yes)
                return Task.CompletedTask;

            DeleteTerritoriesOperation deleteTerritories = new DeleteTerritoriesOperation();
            // Returns the operation's task, so callers await the deletion itself.
            return deleteTerritories.Execute(_activeSolution, _activeSolution.Levels[activeSelectionLevel], null, true);
        }
    }
}
