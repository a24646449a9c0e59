using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
  /// <summary>
  /// A variable of a scientific dataset as its page lists it: its name and description, whether it
  /// is selected, and the vector component type chosen for it (one of the page's type names; null
  /// for none).
  /// </summary>
  internal class VariableInfo : ViewModelBase
  {
    private bool _isSelected;
    private string _variableName = string.Empty;
    private string _variableDescription = string.Empty;
    private string _activeVarType;

    public bool IsSelected
    {
      get { return _isSelected; }
      set { SetProperty(ref _isSelected, value, () => IsSelected); }
    }

    public string VariableName
    {
      get { return _variableName; }
      set { SetProperty(ref _variableName, value, () => VariableName); }
    }

    public string VariableDescription
    {
      get { return _variableDescription; }
      set { SetProperty(ref _variableDescription, value, () => VariableDescription); }
    }

    public string ActiveVarType
    {
      get { return _activeVarType; }
      set { SetProperty(ref _activeVarType, value, () => ActiveVarType); }
    }
  }
}
