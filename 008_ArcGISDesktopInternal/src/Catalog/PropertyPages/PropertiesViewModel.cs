using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages
{
  /// <summary>
  /// The name and value rows that a property page shows of a property set (a data source's, a
  /// relationship class's ...).
  /// </summary>
  internal class PropertiesViewModel : ViewModelBase
  {
    private ObservableCollection<NameValuePairViewModel> _displayProperties = new ObservableCollection<NameValuePairViewModel>();

    public ObservableCollection<NameValuePairViewModel> DisplayProperties
    {
      get => _displayProperties;
      set => SetProperty(ref _displayProperties, value, () => DisplayProperties);
    }

    public void LoadDisplayProperties(INativePropertySet propertySet)
    {
      DisplayProperties = GetDisplayProperties(propertySet);
    }

    /// <summary>A row for each entry with a name and a value (doubles in the "N" format); null for no set.</summary>
    public ObservableCollection<NameValuePairViewModel> GetDisplayProperties(INativePropertySet propertySet)
    {
      if (propertySet == null)
        return null;

      var displayProperties = new ObservableCollection<NameValuePairViewModel>();
      for (int i = 0; i < propertySet.Count(); i++)
      {
        propertySet.GetKeyValue(i, out string name, out object value);
        if (string.IsNullOrEmpty(name) || value == null)
          continue;
        if (value is double)
          displayProperties.Add(new NameValuePairViewModel(name, System.Convert.ToDouble(value).ToString("N"), true));
        else
          displayProperties.Add(new NameValuePairViewModel(name, System.Convert.ToString(value), true));
      }
      return displayProperties;
    }
  }
}
