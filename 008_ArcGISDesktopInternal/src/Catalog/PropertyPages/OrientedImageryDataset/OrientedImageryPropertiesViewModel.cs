/*
 * Turns a native property set into a bindable list of display name/value rows, for the oriented
 * imagery dataset properties page. LoadDisplayProperties builds the list with GetDisplayProperties
 * and swaps it in through the DisplayProperties setter.
 */
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.OrientedImageryDataset
{
  internal class OrientedImageryPropertiesViewModel : ViewModelBase
  {
    ObservableCollection<NameValuePairViewModel> _displayProperties = new ObservableCollection<NameValuePairViewModel>();

    public OrientedImageryPropertiesViewModel()
    {
    }
    ~OrientedImageryPropertiesViewModel()
    {
    }

    public ObservableCollection<NameValuePairViewModel> DisplayProperties
    {
      get => _displayProperties;
      // The whole collection is replaced on each load, so the assignment goes through SetProperty
      // rather than the field.
      set => SetProperty(ref _displayProperties, value, () => DisplayProperties);
    }
    public void LoadDisplayProperties(INativePropertySet propertySet)
    {
      // A null property set leaves DisplayProperties null rather than empty.
      DisplayProperties = GetDisplayProperties(propertySet);
    }

    public ObservableCollection<NameValuePairViewModel> GetDisplayProperties(INativePropertySet propertySet)
    {
      if (null == propertySet)
        return null;

      var propertySetViewModel = new ObservableCollection<NameValuePairViewModel>();

      for (var i = 0; i < propertySet.Count(); i++)
      {
        string key = string.Empty;
        object value;
        propertySet.GetKeyValue(i, out key, out value);

        // Entries with an empty key or a null value are skipped, so row count can be below
        // Count().
        if (!string.IsNullOrEmpty(key) && value != null)
        {
          if (value is double)
          {
            double dValue = System.Convert.ToDouble(value);
            // "N" uses current-culture grouping and two decimals, e.g. 1234.5 shows as "1,234.50"
            // in en-US.
            propertySetViewModel.Add(new NameValuePairViewModel(key, dValue.ToString("N"), true));
          }
          else
          {
            propertySetViewModel.Add(new NameValuePairViewModel(key, System.Convert.ToString(value), true));
          }
        }
      }

      return propertySetViewModel;
    }
  }
}
