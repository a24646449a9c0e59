using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Sharing
{
  // The web layer page's request state (what SetInputParams keeps) and the layers and tables that it shares.
  internal partial class WebLayerViewModel
  {
    private Map _activeMap;
    private string _manifestPath;
    private string _targeServer;
    private string _targetServerUrl;

    public TreeViewSelection ItemSelection { get; } = new TreeViewSelection();

    public ObservableCollection<LayerItem> LayerItems { get; } = new ObservableCollection<LayerItem>();
    public ObservableCollection<TableItem> TableItems { get; } = new ObservableCollection<TableItem>();

    public bool ConfigOnly { get; set; }
    public bool SelectionOnly { get; set; }

    private bool _isScene, _isLinkChart;
    public bool IsScene { get => _isScene; set => SetProperty(ref _isScene, value); }
    public bool IsLinkChart { get => _isLinkChart; set => SetProperty(ref _isLinkChart, value); }
  }
}
