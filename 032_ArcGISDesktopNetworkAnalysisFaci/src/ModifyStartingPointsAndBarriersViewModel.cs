using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Properties;
using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>The tabs of the trace locations pane.</summary>
  internal enum EnumStartingPointsAndBarriersPaneType
  {
    eStartingPoints,
    eBarriers,
    eStoppingPoints,
    eNamedConfigurations
  }

  /// <summary>
  /// The trace locations pane ("esri_networkanalysis_utility_ModifyStartingPointsAndBarriersPane"):
  /// one tab each for the starting points, barriers and stopping points kept by the service, and
  /// one for the network's named trace configurations. Features picked with the trace locations
  /// tool are added to the tab shown.
  /// </summary>
  internal class ModifyStartingPointsAndBarriersViewModel : ModifyPane
  {
    internal const string SelectFeaturesToolID = "esri_networkanalysis_utility_TracingSelectUNFeaturesTool";

    private EnumStartingPointsAndBarriersPaneType _paneType = EnumStartingPointsAndBarriersPaneType.eStartingPoints;
    private NamedConfigurationViewModel _selectedNamedConfiguration;
    private List<Tuple<string, List<TracingMapFeature>>> _tracingPoints = new List<Tuple<string, List<TracingMapFeature>>>();
    private bool _isNamedConfigurationSupported;

    protected ModifyStartingPointsAndBarriersViewModel()
    {
    }

    #region Properties

    public EnumStartingPointsAndBarriersPaneType PaneType
    {
      get { return _paneType; }
      set { SetProperty(ref _paneType, value, () => PaneType); }
    }

    /// <summary>The point the trace locations tool was last pressed at, in client coordinates.</summary>
    internal System.Windows.Point ClickedPoint { get; set; }

    /// <summary>The tracing points of the shown tab, by layer name.</summary>
    public List<Tuple<string, List<TracingMapFeature>>> TracingPoints
    {
      get { return _tracingPoints; }
      private set { SetProperty(ref _tracingPoints, value, () => TracingPoints); }
    }

    public ObservableCollection<NamedConfigurationViewModel> NamedConfigurations { get; } = new ObservableCollection<NamedConfigurationViewModel>();

    public bool IsNamedConfigurationSupported
    {
      get { return _isNamedConfigurationSupported; }
      private set { SetProperty(ref _isNamedConfigurationSupported, value, () => IsNamedConfigurationSupported); }
    }

    /// <summary>
    /// The active named configuration; choosing one makes every other inactive.
    /// </summary>
    public NamedConfigurationViewModel SelectedNamedConfiguration
    {
      get { return _selectedNamedConfiguration; }
      set
      {
        if (!SetProperty(ref _selectedNamedConfiguration, value, () => SelectedNamedConfiguration))
          return;
        foreach (NamedConfigurationViewModel configuration in NamedConfigurations.Where(item => item != value && item.IsActive))
          configuration.IsActive = false;
      }
    }

    #endregion

    #region Methods

    /// <summary>The flag type that the tab stands for; none for the named configurations tab.</summary>
    internal static esriTracingFlagType? FlagTypeOf(EnumStartingPointsAndBarriersPaneType paneType)
    {
      switch (paneType)
      {
        case EnumStartingPointsAndBarriersPaneType.eStartingPoints:
          return esriTracingFlagType.esriTFTStartingLocation;
        case EnumStartingPointsAndBarriersPaneType.eBarriers:
          return esriTracingFlagType.esriTFTBarrier;
        case EnumStartingPointsAndBarriersPaneType.eStoppingPoints:
          return esriTracingFlagType.esriTFTStoppingLocation;
        default:
          return null;
      }
    }

    internal static string TraceTypeToString(esriUtilityNetworkTraceType traceType)
    {
      switch (traceType)
      {
        case esriUtilityNetworkTraceType.esriUNTTConnected:
          return Resources.Tracing_Connected;
        case esriUtilityNetworkTraceType.esriUNTTSubnetwork:
          return Resources.Tracing_Subnetwork;
        case esriUtilityNetworkTraceType.esriUNTTSubnetworkController:
          return Resources.Tracing_SubnetworkControllers;
        case esriUtilityNetworkTraceType.esriUNTTUpstream:
          return Resources.Tracing_Upstream;
        case esriUtilityNetworkTraceType.esriUNTTDownstream:
          return Resources.Tracing_Downstream;
        case esriUtilityNetworkTraceType.esriUNTTLoops:
          return Resources.Tracing_Loops;
        case esriUtilityNetworkTraceType.esriUNTTShortestPath:
          return Resources.Tracing_ShortestPath;
        case esriUtilityNetworkTraceType.esriUNTTIsolation:
          return Resources.Tracing_Isolation;
        case esriUtilityNetworkTraceType.esriUNTTPath:
          return Resources.Tracing_Path;
        case esriUtilityNetworkTraceType.esriUNTTCircuit:
          return Resources.Tracing_Circuit;
        default:
          return string.Empty;
      }
    }

    internal void InitializeTracePaneTabType(EnumStartingPointsAndBarriersPaneType paneType)
    {
      PaneType = paneType;
      NAFacilityUtil.NonAwaitCall(() => paneType == EnumStartingPointsAndBarriersPaneType.eNamedConfigurations
        ? FillExistingNamedConfigurations()
        : FillExistingTracingPoints(null));
    }

    /// <summary>
    /// The trace locations tool on the points tabs, the explore tool on the named configurations tab.
    /// </summary>
    internal Task UpdateCurrentTool()
    {
      return FrameworkApplication.SetCurrentToolAsync(PaneType == EnumStartingPointsAndBarriersPaneType.eNamedConfigurations
        ? "esri_mapping_exploreTool"
        : SelectFeaturesToolID);
    }

    internal esriBaseNetworkLayerType GetBaseNetworkLayerTypeForActiveMape()
    {
      var map = NetworkAnalysisFacilityModule.MappingInternal?.ActiveMapView?.Map;
      return map == null ? esriBaseNetworkLayerType.esriBNLTUnknown : NetworkAnalysisFacilityModule.Singleton.GetBaseNetworkLayerType(map);
    }

    /// <summary>
    /// Reads the service's points of the given type (the shown tab's when null).
    /// </summary>
    internal async Task FillExistingTracingPoints(esriTracingFlagType? flagType)
    {
      var type = flagType ?? FlagTypeOf(PaneType);
      if (type == null)
        return;
      TracingPoints = await NetworkAnalysisFacilityModule.Singleton.GetExistingTracingMapFeaturesAsync(type.Value);
    }

    internal async Task FillExistingNamedConfigurations()
    {
      (List<TraceConfigurationInfo> configurations, bool isSupported) = await NetworkAnalysisFacilityModule.Singleton.GetExistingNamedConfigurationsAsync();
      IsNamedConfigurationSupported = isSupported;
      NamedConfigurations.Clear();
      foreach (TraceConfigurationInfo info in configurations)
      {
        var configuration = new NamedConfigurationViewModel(this, info.globalID, info.name, info.traceType,
          info.includeAggregatedGeometry, info.description, info.hasFunctions);
        NamedConfigurations.Add(configuration);
        if (info.isActive)
          configuration.IsActive = true;
      }
    }

    /// <summary>
    /// The network features under the clicked point (fromClick) or in the map selection
    /// (fromMapSelection), by layer name.
    /// </summary>
    internal Task<List<Tuple<string, List<TracingMapFeature>>>> GetSelection(bool fromMapSelection, bool fromClick)
    {
      if (fromClick)
        return NetworkAnalysisFacilityModule.Singleton.GetTracingMapFeaturesFromClickAsync(ClickedPoint);
      if (fromMapSelection)
        return NetworkAnalysisFacilityModule.Singleton.GetTracingMapFeaturesFromSelectionAsync();
      return Task.FromResult(new List<Tuple<string, List<TracingMapFeature>>>());
    }

    /// <summary>
    /// Adds the picked features as points of the shown tab's type, then reads the tab again.
    /// </summary>
    internal async Task FillTracingPointsSelection(List<Tuple<string, List<TracingMapFeature>>> selection)
    {
      var type = FlagTypeOf(PaneType);
      if (type == null)
        return;
      var addPoints = selection.SelectMany(item => item.Item2).ToList();
      await NetworkAnalysisFacilityModule.Singleton.SetTracingPointsAsync(addPoints, new List<TracingMapFeature>(),
        Tuple.Create(new List<TracingMapFeature>(), new List<TracingMapFeature>()), type.Value);
      await FillExistingTracingPoints(type);
    }

    internal override void ResetPane()
    {
      base.ResetPane();
      TracingPoints = new List<Tuple<string, List<TracingMapFeature>>>();
    }

    #endregion
  }
}
