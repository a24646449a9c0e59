using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages
{
  /// <summary>
  /// One name and value row of a property page; a change of the value marks the row edited.
  /// </summary>
  public class NameValuePairViewModel : PropertyChangedBase
  {
    protected string _propertyName = string.Empty;
    protected string _propertyValue = string.Empty;
    private bool _isValid = true;
    private bool _hasEdits;

    public NameValuePairViewModel()
    {
    }

    public NameValuePairViewModel(string name, string value, bool isValid = true)
    {
      _propertyName = name;
      _propertyValue = value;
      _isValid = isValid;
    }

    public bool IsDataSourceValid
    {
      get { return _isValid; }
      set { _isValid = value; }
    }

    /// <summary>True once the value was changed after the row was made.</summary>
    public bool HasEdits
    {
      get { return _hasEdits; }
      set { SetProperty(ref _hasEdits, value, () => HasEdits); }
    }

    public string PropertyName
    {
      get { return _propertyName; }
      set { SetProperty(ref _propertyName, value, () => PropertyName); }
    }

    public virtual string PropertyValue
    {
      get { return _propertyValue; }
      set
      {
        if (_propertyValue != value)
          HasEdits = true;
        SetProperty(ref _propertyValue, value, () => PropertyValue);
      }
    }
  }
}
