using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>
  /// One custom request parameter of a layer's web service (a name and its value) as a row of the page; the page that holds
  /// it (its callback) checks the name whenever the row is edited.
  /// </summary>
  internal class CustomParameterItemViewModel : ViewModelBase, IDataErrorInfo
  {
    private readonly ICustomParametersCallback _callback;
    private string _propertyName = string.Empty;
    private string _propertyValue = string.Empty;
    private string _error;

    public CustomParameterItemViewModel() : this(null) { }

    public CustomParameterItemViewModel(ICustomParametersCallback callback) => _callback = callback;

    public CustomParameterItemViewModel(string name, string value, ICustomParametersCallback callback) : this(callback)
    {
      _propertyName = name ?? string.Empty;
      _propertyValue = value ?? string.Empty;
    }

    public string PropertyName
    {
      get => _propertyName;
      set
      {
        SetProperty(ref _propertyName, value ?? string.Empty, () => PropertyName);
        Validate();
      }
    }

    public string PropertyValue
    {
      get => _propertyValue;
      set
      {
        SetProperty(ref _propertyValue, value ?? string.Empty, () => PropertyValue);
        Validate();
      }
    }

    /// <summary>Whether the last check of the row found an error.</summary>
    public bool HasError => !string.IsNullOrEmpty(_error);

    public string Error => _error;

    public string this[string columnName] => columnName == nameof(PropertyName) ? _error : null;

    private void Validate()
    {
      _error = _callback?.Validate(this);
      NotifyPropertyChanged(nameof(HasError));
    }
  }
}
