/*
 * Holds a property name and value for display, with a flag marking whether the data source behind
 * them is valid. A pair made without arguments has an empty name, a not-available value and a
 * valid flag. The other constructor replaces all three.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.DataSources
{
  public class NameValuePairViewModel : ViewModelBase
  {
    #region Private Variables
    private string _propertyName = string.Empty;
    /// <summary>
    /// Default text kept only when the parameterless constructor is used.
    /// </summary>
    private string _propertyValue = DataSourceViewRes.NA ;

    private bool _isValid = true;
    #endregion

    public NameValuePairViewModel()
    {
    }

    public NameValuePairViewModel(string name, string value,bool IsValid=true)
    {
      _propertyName = name;
      _propertyValue = value;
      _isValid = IsValid;
    }

    #region Public Properties

    ~NameValuePairViewModel()
    {
    }

    /// <summary>
    /// Returns the same data-source-unavailable text whatever the validity flag holds.
    /// </summary>
    public string SetDataSourceToolTip
    {
      get
      {
        return DataSourceViewRes.DataSourceUnavailable;
      }
    }

    public bool IsDataSourceValid
    {
      get
      {
        return _isValid;
      }
      set
      {
        // Assigns the field directly without SetProperty, so no change notification is raised for
        // this property.
        _isValid = value;
      }
    }

    public string PropertyName
    {
      get
      {
        return _propertyName;
      }
      set
      {
        SetProperty(ref _propertyName, value, () => PropertyName);
      }
    }

    public string PropertyValue
    {
      get
      {
        return _propertyValue;
      }
      set
      {
        SetProperty(ref _propertyValue, value, () => PropertyValue);
      }
    }
    #endregion    
  }
}
