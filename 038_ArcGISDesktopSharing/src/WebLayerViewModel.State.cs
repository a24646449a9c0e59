using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System.Collections.ObjectModel;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Sharing.Views;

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

    // The pane's tabs for a web layer: general, configuration and content (the messages tab is added when sharing runs).
    public virtual ObservableCollection<PanelHeader> SharingMapPanelHeader
    {
      get
      {
        if (_panelHeader == null || _panelHeader.Count == 0)
          _panelHeader = new ObservableCollection<PanelHeader> { new PanelHeader { Text = Resources.General },
            new PanelHeader { Text = Resources.Configuration }, new PanelHeader { Text = Resources.Content } };
        return _panelHeader;
      }
    }

    public virtual string FinishSharingMessage => SaveServiceDefinition ? Resources.FinishStaging : SharingPaneViewRes.FinishPublishing;
    public virtual string PublishButtonText => SharingPaneViewRes.Publish;
    protected virtual SharingInfo GetUpdatedSharingInfo(SharingInfo sharingInfo) => sharingInfo;
    protected virtual string GetConfigPropertyTitle() => Resources.ShowFeatureServiceProperties;

    // Offline service definitions need no portal; otherwise the first failing portal check sets the pane's message.
    public virtual void UpdateSharingPaneMessage()
    {
      ShowSharingPaneErrorMessage = Visibility.Collapsed;
      if (!OfflineServiceDefinition && !DockPaneVM.IsPortal)
        SetSharingPaneErrorMessage(Resources.ShareUnsupportedPortalTooltip);
      else if (!OfflineServiceDefinition && DockPaneVM.IsReadOnlyPortal)
        SetSharingPaneErrorMessage(Resources.ReadOnlyPortalTooltip);
      UpdateShareStatus();
    }
  }
}
