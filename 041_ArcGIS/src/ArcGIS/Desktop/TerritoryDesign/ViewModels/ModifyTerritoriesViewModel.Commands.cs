using System.Windows.Input;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
    /// <summary>The inline commands of the territory values: the selected base features move into the value's territory, or out of theirs.</summary>
    internal partial class ModifyTerritoriesViewModel
    {
        /// <summary>Reassigns the selected base features to the territory of the value's row (the command parameter).</summary>
        public RelayCommand AssignToTerritoryCommand
        {
            get
            {
                return _assignToTerritoryCmd ?? (_assignToTerritoryCmd = new RelayCommand(value =>
                {
                    var destination = (value as TerritoryValue)?.Row?.TerritoryID;
                    if (destination != null)
                        new ReassignOperation().Execute(_currentSolution, destination, null);
                }, () => _IsCmdAllowedRO && _HasSelectedBaseFeatures));
            }
        }

        /// <summary>Takes the selected base features out of their territories (no destination), as the unassign button does.</summary>
        public ICommand UnassignFromTerritoryCommand
        {
            get
            {
                return _unassignFromTerritoryCmd ?? (_unassignFromTerritoryCmd = new RelayCommand(value =>
                {
                    new ReassignOperation().Execute(_currentSolution, null, null);
                }, () => _IsCmdAllowedRO && _HasSelectedBaseFeatures));
            }
        }
    }
}
