using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The pane's set-up: the knowledge graph it works on, read from the active pane (an investigation view or a
  /// link chart's map view), the configurations saved in the project's investigations of that graph, a
  /// configuration made ready for the pane, a data source change, and the reset and set name commands.
  /// </summary>
  internal partial class FilteredFindPathsPaneViewModel
  {
    private RelayCommand _refreshConfigurationSetNameCommand;

    /// <summary>Once created, the pane takes the graph of the active pane and lists its configurations.</summary>
    protected override async Task InitializeAsync()
    {
      await QueuedTask.Run(SetupFromCurrentPaneAsync);
      await RefreshConfigurationInfosAsync(_serviceURI, true);
      await base.InitializeAsync();
    }

    /// <summary>The current configuration replaced by an empty one on the same graph.</summary>
    public ICommand ResetConfigurationCommand => _resetConfigurationCommand ??= new RelayCommand(ResetConfiguration);

    /// <summary>The configurations' group names shown again after an investigation's rename.</summary>
    public RelayCommand RefreshConfigurationSetNameCommand => _refreshConfigurationSetNameCommand ??=
      new RelayCommand(() => _configurationInfosView?.Refresh(), () => _configurationInfos.Count > 0);

    private void ResetConfiguration()
    {
      var configuration = new FilteredFindPathsConfiguration(_serviceURI);
      InitializeConfiguration(configuration, _workspaceConnection);
      _currentConfigurationInfo = null;
      NotifyPropertyChanged(nameof(CurrentConfigurationInfo));
      CurrentConfiguration = configuration;
      _ = CheckCanExecuteFilteredFindPathCommand();
      UpdateStatistics();
    }

    /// <summary>The pane's connection, query helper and service follow the configuration it is about to show.</summary>
    private void InitializeConfiguration(FilteredFindPathsConfiguration configuration, CIMWorkspaceConnection workspaceConnection)
    {
      _workspaceConnection = workspaceConnection;
      _queryHelper.DataConnection = workspaceConnection;
      if (configuration != null)
        _serviceURI = configuration.ServiceURI;
    }

    /// <summary>
    /// Runs on the worker: the active investigation view, else the active map's link chart, gives the graph; without
    /// one the pane is offline. The type filters and menus are then built for that graph.
    /// </summary>
    private async Task SetupFromCurrentPaneAsync()
    {
      IsInitializing = true;
      _currentPane = FrameworkApplication.Panes.ActivePane;
      _activeInvestigation = _currentPane as KnowledgeGraphViewVM;
      _currentLinkChart = null;
      _linkChartURI = null;
      CIMWorkspaceConnection workspaceConnection = _activeInvestigation?.DataConnection;
      if (_activeInvestigation == null)
      {
        var layer = KnowledgeGraphModule.GetActiveKnowledgeGraphLayer(MapView.Active);
        _currentLinkChart = KnowledgeGraphModule.GetLinkChart(layer);
        if (_currentLinkChart != null)
        {
          _linkChartURI = _currentLinkChart.URI;
          workspaceConnection = layer.GetDataConnection().GetWorkspaceConnectionFromKGDataConnection();
        }
      }

      _workspaceConnection = workspaceConnection;
      _queryHelper.DataConnection = workspaceConnection;
      _serviceURI = workspaceConnection != null ? workspaceConnection.GetServiceURIFromDataConnection() : string.Empty;
      IsOffline = workspaceConnection == null;
      if (workspaceConnection != null)
      {
        await RefreshTypeFiltersAsync(true);
        PrepareRunMenu();
      }
      IsInitializing = false;
      IsReady = !IsOffline;
    }

    /// <summary>
    /// The investigations of the project on that service and the configurations saved in them, grouped by
    /// investigation; a configuration asked for by name is then loaded once listed.
    /// </summary>
    private async Task RefreshConfigurationInfosAsync(string serviceURI, bool checkLoadRequest)
    {
      var project = Project.Current;
      var investigations = new List<FilteredFindPathsConfigurationInfo>();
      var configurations = new List<FilteredFindPathsConfigurationInfo>();
      if (project != null)
      {
        await QueuedTask.Run(() =>
        {
          foreach (var item in project.GetItems<KnowledgeGraphInvestigationProjectItem>())
          {
            string itemServiceURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(item.DataConnection);
            if (!string.IsNullOrEmpty(serviceURI) && itemServiceURI != serviceURI)
              continue;
            investigations.Add(new FilteredFindPathsConfigurationInfo(itemServiceURI, item.InvestigationCimPath, item.Name, string.Empty));
            foreach (var configuration in Utilities.FFPConfigHelper.GetAllFFPConfigurations(project, item.InvestigationCimPath) ?? [])
              configurations.Add(new FilteredFindPathsConfigurationInfo(itemServiceURI, item.InvestigationCimPath, item.Name, configuration.Name));
          }
        });
      }

      lock (_configurationInfoLock)
      {
        _investigationInfos.Clear();
        _investigationInfos.AddRange(investigations);
        _configurationInfos.Clear();
        foreach (var info in configurations)
          _configurationInfos.Add(info);
      }
      Application.Current?.Dispatcher.Invoke(() => RefreshConfigurationSetNameCommand.RaiseCanExecuteChanged());

      if (checkLoadRequest)
        await CheckLoadConfigurationRequestAsync();
    }

    /// <summary>An investigation's new data source: the pane, its listed configurations and its types follow the new connection.</summary>
    private async Task HandleDataSourceChange(CIMWorkspaceConnection workspaceConnection)
    {
      string serviceURI = workspaceConnection.GetServiceURIFromDataConnection();
      _workspaceConnection = workspaceConnection;
      _queryHelper.DataConnection = workspaceConnection;
      string investigationPath = _activeInvestigation?.InvestigationCimPath;
      lock (_configurationInfoLock)
      {
        foreach (var info in _configurationInfos.Concat(_investigationInfos).Where(ci => investigationPath == null || ci.CimPath == investigationPath))
          info.SetServiceURI(serviceURI);
      }
      _serviceURI = serviceURI;
      IsOffline = false;
      await RefreshTypeFiltersAsync(true);
      await CheckCanExecuteFilteredFindPathCommand();
    }
  }
}
