/*
 * Opens the reassign-territory dock pane when this selection-based command runs. The handler
 * returns an already finished task because all the work happens later, inside that pane.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.TerritoryDesign.ViewModels;

namespace ArcGIS.Desktop.TerritoryDesign
{
    internal class AssignToTerritoryButton : SelectionBasedCommandButton
    {
        #region ctor
        internal AssignToTerritoryButton()
            : base()
        {
            this.Implementation = new Func<Task>(AssignTerritoryAsync);
        }

        #endregion
        public static Task AssignTerritoryAsync()
        {
            ReassignTerritoryViewModel.Show();
            return Task.CompletedTask;
        }
    }
}
