using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.DataSources
{
  /// <summary>
  /// A data source's properties as the source pages list them: one name and value row a property of the
  /// engine's property set, marked with whether the data source is valid.
  /// </summary>
  internal class DatasourcePropertiesViewModel : ViewModelBase
  {
    public ObservableCollection<NameValuePairViewModel> DataSourceProperties { get; private set; }

    /// <summary>Fills the rows from the property set; the elevation source page passes no map member nor connection.</summary>
    internal Task InitializeAsync(INativePropertySet properties, object mapMember, object dataConnection, bool isDataSourceValid)
    {
      var rows = new ObservableCollection<NameValuePairViewModel>();
      for (int i = 0; i < (properties?.Count() ?? 0); i++)
      {
        properties.GetKeyValue(i, out string key, out object value);
        rows.Add(new NameValuePairViewModel(key, value?.ToString() ?? string.Empty, isDataSourceValid));
      }
      DataSourceProperties = rows;
      NotifyPropertyChanged(nameof(DataSourceProperties));
      return Task.CompletedTask;
    }
  }
}
