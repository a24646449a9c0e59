/*
 * Shows the modify-territories docking window through its view model. The button is enabled
 * whenever a project is open, whether or not a solution is active.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.TerritoryDesign.ViewModels;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Modify Territories button.
    /// </summary>
    internal class ModifyTerritoriesButton : TDButton
    {
        internal ModifyTerritoriesButton()
        {
            this.Implementation = ModifyTerritoriesAsync;
            this.Predicate = () => (Core.Project.Current != null);
        }

        /// <summary>
        /// Open the ModifyTerritories docking window.
        /// </summary>
        public static Task ModifyTerritoriesAsync()
        {
            // The method is static and only calls Show, returning a finished task because nothing
            // is awaited.
            ModifyTerritoriesViewModel.Show();
            return Task.CompletedTask;
        }
    }
}
