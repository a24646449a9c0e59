using System.Threading.Tasks;

using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The view model of the geodatabase administration window that the server connection manager
  /// opens for an enterprise geodatabase's connection: the connection, the page shown first
  /// (connections or locks) and the item that the page starts on.
  /// </summary>
  internal class GeodatabaseAdminWindowViewModel : ViewModelBase
  {
    private GeoDatabaseAdminOptions _selectedView = GeoDatabaseAdminOptions.CONNECTIONS;
    private string _itemName;

    public GeodatabaseAdminWindowViewModel(string connectionPath)
    {
      ConnectionPath = connectionPath;
    }

    /// <summary>The connection file of the geodatabase administered.</summary>
    public string ConnectionPath { get; private set; }

    public GeoDatabaseAdminOptions SelectedView
    {
      get { return _selectedView; }
      set { SetProperty(ref _selectedView, value, () => SelectedView); }
    }

    /// <summary>The item whose connections or locks the page starts on; null for all.</summary>
    public string ItemName
    {
      get { return _itemName; }
      set { SetProperty(ref _itemName, value, () => ItemName); }
    }

    /// <summary>Sets the connection, the page shown first (a GeoDatabaseAdminOptions value) and the item.</summary>
    public Task Initialize(string connectionPath, int view, string itemName)
    {
      ConnectionPath = connectionPath;
      SelectedView = (GeoDatabaseAdminOptions)view;
      ItemName = itemName;
      return Task.CompletedTask;
    }
  }
}
