using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.LocationReferencing.Models;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The dialog in which the user picks one of several routes (those of the calibration points under a click, when
  /// forCalibrationPoint); the first route is picked until the user picks another, and OK closes it with a true result.
  /// </summary>
  internal class SelectRouteViewModel : ViewModelBase
  {
    public SelectRouteViewModel() { }

    public SelectRouteViewModel(List<Route> routes, bool forCalibrationPoint)
    {
      Routes = new ObservableCollection<Route>(routes);
      DialogTitle = forCalibrationPoint ? SelectRouteViewRes.CalibrationPointTitle : SelectRouteViewRes.Title;
      _onOkPressedCmd = new RelayCommand(() => { DialogResult = true; }, () => SelectedRoute != null, true, false);
    }

    public string DialogTitle
    {
      get => _dialogTitle;
      set => SetProperty(ref _dialogTitle, value, () => DialogTitle);
    }

    public ObservableCollection<Route> Routes
    {
      get => _routes;
      set
      {
        SetProperty(ref _routes, value, () => Routes);
        SelectedRoute = _routes.FirstOrDefault();
      }
    }

    public Route SelectedRoute
    {
      get => _selectedRoute;
      set => SetProperty(ref _selectedRoute, value, () => SelectedRoute);
    }

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }

    public System.Windows.Input.ICommand OnOkPressedCmd => _onOkPressedCmd;

    private bool? _dialogResult;
    private readonly RelayCommand _onOkPressedCmd;
    private string _dialogTitle;
    private ObservableCollection<Route> _routes;
    private Route _selectedRoute;
  }
}
