/*
 * Adds chart nodes under map members in the table of contents: one ChartNodeTOCViewModel group
 * node per member that has charts, followed by one ChartTOCViewModel per chart definition when
 * that group is expanded. A dictionary keyed by map member URI remembers each group node's
 * expanded state across reloads. Chart creation, chart removal and expand/collapse events raise
 * ChildrenStaleEvent for the affected member. Project close and layer or table removal only
 * discard remembered states. The constructor makes all of these event subscriptions.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core.CIM;
using System.Windows;
using System.Windows.Resources;


namespace ArcGIS.Desktop.Charts
{
  internal class ChartTOCLoader : ITOCMapMemberChildLoader
  {  
    /// <summary>
    /// Runs once per type, before first use, merging the chart TOC resource dictionary into the
    /// application resources; a load failure is swallowed so the loader can still be created.
    /// </summary>
    static ChartTOCLoader()
    {
      try
      {
        ResourceDictionary res = (ResourceDictionary)Application.LoadComponent(new Uri(@"/ArcGIS.Desktop.Charts;component/Views/ChartTOCResources.xaml", UriKind.RelativeOrAbsolute));
        Application.Current.Resources.MergedDictionaries.Add(res);
      }
      catch (Exception)
      {
        //XAML missing
      }
    }

    /// <summary>
    /// A missing key means the group node is treated as expanded, because LoadChildrenAsync
    /// defaults to true.
    /// </summary>
    private ConcurrentDictionary<string, bool> _dictLayerExpanderStatus = new ConcurrentDictionary<string, bool>();

    public event System.EventHandler<ChildrenStaleEventArgs> ChildrenStaleEvent;
    public ChartTOCLoader()
    {
      ChartsModule.GetModule(); //ensure that the initialization takes place. Could alternatively put that functionality inside a static member of the ChartsModule class.
      ChartCreatedEvent.Subscribe(OnChartCreated, false);
      RemoveChartsEvent.Subscribe(OnRemoveCharts, false);
      LayerChartNodeExpandedEvent.Subscribe(OnLayerChartNodeExpandedEvent, false);
      ProjectClosedEvent.Subscribe(OnProjectClosedEvent, false);
      LayersRemovedEvent.Subscribe(OnRemoveLayers, false);
      StandaloneTablesRemovedEvent.Subscribe(OnRemoveStandaloneTable, false);
    }

    /// <summary>
    /// Nothing is added when the member has no charts or already has a group node, so repeated
    /// loads never duplicate it. A collapsed group is added on its own, without chart children.
    /// </summary>
    public async Task LoadChildrenAsync(TOCMapMemberViewModel mapMemberVM)
    {
      var mapMember = mapMemberVM.Model as MapMember;
      var charts = await ChartUtils.GetChartsAsync(mapMember);
      if (charts == null || charts.Length == 0)
      {
        return;
      }

      if (mapMemberVM.Children.Count(vm => vm is ChartNodeTOCViewModel) > 0)
        return; //Charts already added

      var vm = new ChartNodeTOCViewModel(mapMemberVM.TOCControlViewModel, mapMemberVM.Root, mapMemberVM);
      bool isExpanded = true;
      if (_dictLayerExpanderStatus.ContainsKey(mapMember.URI))
      {
        isExpanded = _dictLayerExpanderStatus[mapMember.URI];
      }

      // IsExpanded is set between the two IsInit assignments so that the flag is in effect while
      // the initial state is applied.
      vm.IsInit = true; //suppress some UI property updates that are unnecessary at startup 
      vm.IsExpanded = isExpanded;
      vm.IsInit = false;

      mapMemberVM.Children.Add(vm);
      if (!isExpanded)
        return;

      foreach (var chartDef in charts)
      {
        var chart = new Chart(mapMember.URI, chartDef.Name);
        // Combo charts use the fixed series type "combo" instead of asking the chart; the
        // resulting series types choose the node's icon.
        var seriesTypes = chartDef.ChartType == ChartType.esriChartTypeCombo ? new[] { "combo" } : await chart.getSeriesTypesAsync();

        var title = chartDef.GeneralProperties.Title;
        // A null or empty title falls back to the chart definition name.
        title = (title != null && title.Length > 0) ? title : chartDef.Name;

        mapMemberVM.Children.Add(new ChartTOCViewModel(chartDef.Name, ChartUtils.GetIconName(seriesTypes), ChartTOCViewModel.GetTooltip(chartDef), title, mapMemberVM.TOCControlViewModel, mapMemberVM.Root, mapMemberVM));
      }
    }

    private async void OnChartCreated(ChartCreatedEventArgs obj)
    {
      if (obj == null)
      {
        return;
      }

      var layer = await ChartsModule.MappingInternal.GetMapMemberAsync(obj.LayerURI);

      // Dropping the stored state makes the next load treat the group as expanded.
      _dictLayerExpanderStatus.TryRemove(layer.URI, out _); //Reset the expander otherwise the new children chart would not be visible

      RaiseChildrenStaleEvent(layer); //chart added to existing layer
    }

    private async void OnRemoveCharts(RemoveChartsEventArgs obj)
    {
      for (int i = 0; i < obj.LayerURIs.Length; i++)
      {
        // Each listed member is marked stale first. If it then has no charts left, its stored
        // state is dropped, so a later first chart starts expanded.
        var layer = await ChartsModule.MappingInternal.GetMapMemberAsync(obj.LayerURIs[i]);
        RaiseChildrenStaleEvent(layer);

        var charts = await ChartUtils.GetChartsAsync(layer);
        if (charts == null || charts.Length == 0)
        {
          _dictLayerExpanderStatus.TryRemove(layer.URI, out _);
        }
      }
    }

    private async void OnLayerChartNodeExpandedEvent(LayerChartNodeExpandedEventArgs obj)
    {
      if (obj == null)
      {
        return;
      }

      // The state is stored before the stale event is raised, so a reload triggered by it reads
      // the new value.
      _dictLayerExpanderStatus[obj.LayerURI] = obj.IsExpanded;
      var layer = await ChartsModule.MappingInternal.GetMapMemberAsync(obj.LayerURI);
      RaiseChildrenStaleEvent(layer); //Layer chart node collapse/expand
    }

    private void OnProjectClosedEvent(ProjectEventArgs obj)
    {
      // Remembered states belong to the closed project's members, so all of them are discarded.
      _dictLayerExpanderStatus.Clear();
    }

    private void OnRemoveLayers(LayerEventsArgs obj)
    {
      foreach (var layer in obj.Layers) //cleanup
      {
        _dictLayerExpanderStatus.TryRemove(layer.URI, out _);
      }
    }

    private void OnRemoveStandaloneTable(StandaloneTableEventArgs obj)
    {
      foreach (var layer in obj.Tables) //cleanup
      {
        _dictLayerExpanderStatus.TryRemove(layer.URI, out _);
      }
    }

    /// <summary>
    /// With no subscribers, the null-conditional call makes this a no-op.
    /// </summary>
    private void RaiseChildrenStaleEvent(MapMember mapMember)
    {
      ChildrenStaleEvent?.Invoke(this, new ChildrenStaleEventArgs(mapMember));
    }
  }
}
