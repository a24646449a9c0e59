using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal partial class ReplaceEventViewModel
  {
    private ObservableCollection<string> _inputMethods;
    private string _selectedFromMethod;
    private string _selectedToMethod;

    /// <summary>The ways the event's from and to locations can be given (route and measure first; the view adds coordinates and location offset).</summary>
    public ObservableCollection<string> InputMethods
    {
      get => _inputMethods;
      set => SetProperty(ref _inputMethods, value, () => InputMethods);
    }

    public string SelectedFromMethod
    {
      get => _selectedFromMethod;
      set => SetProperty(ref _selectedFromMethod, value, () => SelectedFromMethod);
    }

    public string SelectedToMethod
    {
      get => _selectedToMethod;
      set => SetProperty(ref _selectedToMethod, value, () => SelectedToMethod);
    }
  }
}
