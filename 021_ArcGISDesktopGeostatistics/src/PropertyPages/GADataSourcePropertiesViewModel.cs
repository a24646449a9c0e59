using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Geostatistics.PropertyPages
{
  /// <summary>
  /// The source page's data source rows: each key and value of the layer's data source property set, in the set's order
  /// (the page hands the set queried from the layer, or the one updated after a source change; none gives no rows).
  /// </summary>
  internal class GADataSourcePropertiesViewModel : ViewModelBase
  {
    public ObservableCollection<GADataSourceProperty> Properties { get; } = new ObservableCollection<GADataSourceProperty>();

    public Layer Layer { get; private set; }

    public void Initialize(INativePropertySet properties, Layer layer)
    {
      Layer = layer;
      Properties.Clear();
      if (properties == null)
        return;
      for (int i = 0; i < properties.Count(); i++)
      {
        properties.GetKeyValue(i, out string key, out object value);
        Properties.Add(new GADataSourceProperty(key, System.Convert.ToString(value)));
      }
    }
  }

  /// <summary>One row of the data source grid.</summary>
  internal class GADataSourceProperty
  {
    public GADataSourceProperty(string name, string value) { Name = name; Value = value; }
    public string Name { get; }
    public string Value { get; }
  }
}
