using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// The chart view: one chart of a map member, kept with the project as a generic view whose
  /// path is the member's URI and whose properties name the chart and its series type.
  /// </summary>
  internal class ChartPaneViewModel : ViewStatePane, IChartPane
  {
    internal const string PaneID = "esri_charts_chartsPane";
    private CancellationTokenSource _cts;
    private ChartMetaDataChangedEventArgs _lastMetaData;

    public ChartPaneViewModel(CIMView cimView) : base(cimView)
    {
      var props = (cimView as CIMGenericView)?.ViewProperties;
      ChartParentLayer = cimView?.ViewableObjectPath;
      ChartName = props != null && props.TryGetValue("ChartName", out var name) ? name as string : null;
      SeriesType = props != null && props.TryGetValue("SeriesType", out var type) ? type as string : null;
      CanShowProperties = props == null || !props.TryGetValue("CanShowProperties", out var show) || show is not bool b || b;
      Caption = ChartName;
      if (ChartParentLayer != null && ChartName != null)
        ChartCur = new Chart(ChartParentLayer, ChartName);
      ChartMetaDataChangedEvent.Subscribe(OnMetaDataChanged);
    }

    internal static ChartPaneViewModel CreatePane(MapMember layer, string chartName, string seriesType, bool canShowProperties)
    {
      if (layer == null || string.IsNullOrEmpty(chartName))
        return null;
      var view = new CIMGenericView
      {
        ViewType = PaneID,
        ViewableObjectPath = layer.URI,
        ViewProperties = new Dictionary<string, object> { ["ChartName"] = chartName, ["SeriesType"] = seriesType, ["CanShowProperties"] = canShowProperties }
      };
      return FrameworkApplication.Panes.Create(PaneID, view) as ChartPaneViewModel;
    }

    public override CIMView ViewState => _cimView;

    public string InternalChartName => ChartName;

    internal string ChartParentLayer { get; }
    internal string ChartName { get; }
    internal string SeriesType { get; }
    internal bool CanShowProperties { get; }
    internal Chart ChartCur { get; }

    /// <summary>Set when the pane was opened for a chart just made, whose properties are shown with it.</summary>
    internal bool NewChartCreated { get; set; }

    /// <summary>The open map view of the map that holds the chart's member.</summary>
    internal MapView MapView
    {
      get
      {
        var member = ChartsModule.MappingInternal?.GetMapMemberAsync(ChartParentLayer).Result;
        return FrameworkApplication.Panes.OfType<IMapPane>().Select(p => p.MapView)
          .FirstOrDefault(v => v?.Map != null && member?.Map != null && v.Map.URI == member.Map.URI);
      }
    }

    /// <summary>The chart's data as the service last gave it (one JSON string a series).</summary>
    internal string[] ChartData { get; private set; }

    internal bool CanCancel => _cts != null;

    /// <summary>Stops the data query that is running; the chart keeps the data it had.</summary>
    internal void OnCancel()
    {
      OnCancelSilent();
      ChartEvent.Publish(new ChartEventArgs(ChartParentLayer, ChartName, ChartEventArgs.ChartEventHint.Changed));
    }

    internal void OnCancelSilent()
    {
      _cts?.Cancel();
      _cts = null;
    }

    private ArcGIS.Desktop.Internal.DesktopService.IChartsService Service =>
      ChartsModule.GetModule().Service.GetChartsService(Project.Current.GetID(), ChartParentLayer, ChartName);

    /// <summary>Queries the chart's data; a query started later or a cancel drops this one's answer.</summary>
    internal async Task RefreshDataAsync()
    {
      OnCancelSilent();
      var cts = _cts = new CancellationTokenSource();
      var data = await QueuedTask.Run(() => Service.QueryChartDataJSON());
      if (cts.IsCancellationRequested)
        return;
      ChartData = data;
      _cts = null;
    }

    /// <summary>Draws the chart through the service in the given form; "Clipboard" puts the drawing on the clipboard.</summary>
    internal async Task<string> ExportChartAsync(string exportType)
    {
      var data = ChartData ?? new string[0];
      string graphics = await QueuedTask.Run(() => Service.QueryChartGraphics("[" + string.Join(",", data) + "]", _lastMetaData?.MetaData ?? "", 0, 0, exportType));
      if (exportType == "Clipboard" && graphics != null)
        System.Windows.Clipboard.SetText(graphics);
      return graphics;
    }

    /// <summary>Tells the listeners (the properties dock pane's new editor) again what the pane last told them.</summary>
    internal void RepublishEvents()
    {
      if (_lastMetaData != null)
        ChartMetaDataChangedEvent.Publish(_lastMetaData);
      ChartElementSelectionChangedEvent.Publish(new ChartElementSelectionChangedEventArgs(false));
    }

    private void OnMetaDataChanged(ChartMetaDataChangedEventArgs args)
    {
      if (args.LayerURI == ChartParentLayer && args.ChartName == ChartName)
        _lastMetaData = args;
    }

    protected override async Task InitializeAsync()
    {
      if (ChartCur != null)
        await RefreshDataAsync();
    }

    protected override void OnActivate(bool isActive)
    {
      ChartActivatedEvent.Publish(isActive ? new ChartActivatedEventArgs(ChartCur, true, this) : new ChartActivatedEventArgs((Chart)null, false));
      if (!isActive && ChartsModule.ActiveChartPaneVM == this)
        ChartsModule.ActiveChartPaneVM = null;
    }

    protected override void OnClosed()
    {
      OnCancelSilent();
      ChartMetaDataChangedEvent.Unsubscribe(OnMetaDataChanged);
      if (ChartsModule.ActiveChartPaneVM == this)
        ChartsModule.ActiveChartPaneVM = null;
      ChartPaneClosedEvent.Publish(new ChartPaneClosedEventArgs(ChartCur));
    }
  }
}
