using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// The find subnetworks pane ("esri_networkanalysis_utility_FindSubnetworkPane"): the
  /// subnetworks that the module's queries return, listed for the user to pick from. The module
  /// opens it through ShowFindSubnetworksWindow.
  /// </summary>
  internal class FindSubnetworkViewModel : DockPane
  {
    private SubnetworkItemViewModel _selectedSubnetwork;

    protected FindSubnetworkViewModel()
    {
    }

    public ObservableCollection<SubnetworkItemViewModel> Subnetworks { get; } = new ObservableCollection<SubnetworkItemViewModel>();

    public SubnetworkItemViewModel SelectedSubnetwork
    {
      get { return _selectedSubnetwork; }
      set { SetProperty(ref _selectedSubnetwork, value, () => SelectedSubnetwork); }
    }
  }
}
