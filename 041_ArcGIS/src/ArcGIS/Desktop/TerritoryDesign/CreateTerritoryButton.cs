using System.Threading.Tasks;
using ArcGIS.Desktop.TerritoryDesign.ViewModels;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Create Territory button.
    /// </summary>
    internal class CreateTerritoryButton : SelectionBasedCommandButton
    {
        internal CreateTerritoryButton()
        {
            this.Implementation = CreateTerritoryAsync;
            // Needs the selection-based predicate and a level deeper than 0, because level 0 has
            // no parent to take a child.
            this.Predicate = () => (PredicateImp() && ((_activeSolution?.ActiveLevel ?? -1) > 0));
        }

        /// <summary>
        /// Create a new territory at the selected polygon's location, replacing the selected territory with its child.
        /// </summary>
        public Task CreateTerritoryAsync()
        {
            // Runs synchronously; the returned task is already complete.
            ModifyTerritoriesViewModel.CreateTerritory();
            return Task.CompletedTask;
        }
    }
}
