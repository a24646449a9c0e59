/*
 * Tracks which kinds of maritime data the active map holds, publishes that as framework state
 * conditions, and fills blank compilation-scale fields on newly created rows. Initialize checks
 * the license, then on the queued thread loads the S-57 scale, computes the data-present
 * conditions, subscribes to map, layer, table and table-of-contents events, and subscribes to row
 * creation for the active map's feature layers and standalone tables. The add, remove and
 * data-source handlers keep _mapSubscriptions and the per-kind classification caches in step with
 * the map and recompute the conditions each time. Selection changes drive the chart service
 * display properties pane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Maritime.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Maritime
{
  public partial class MaritimeModule : Module
  {
    /// <summary>
    /// Cached module instance, filled on the first read of CurrentModule.
    /// </summary>
    private static MaritimeModule _thisModule;
    /// <summary>
    /// Assigned only inside the task started by Initialize, so it is null until that task has run;
    /// OnRowCreatedAsync reads its CompilationScale.
    /// </summary>
    private S57CompilationScale _s57CompScale;
    /// <summary>
    /// Shared band instance. The constructor seeds it from saved settings, and OnRowCreatedAsync
    /// uses both of its scales as row defaults.
    /// </summary>
    private S100CompilationScaleBand _compScaleBand = S100CompilationScaleBand.GetInstance();
    /// <summary>
    /// One cache per data kind, keyed by map member. A member missing from a cache has not been
    /// classified yet. RefreshMaritimeDataPresentCondition fills the entries; OnLayersRemoved and
    /// OnMapMemberPropertiesChange evict them so the member is classified again.
    /// </summary>
    private Dictionary<MapMember, bool> _mapLayerToIsS57 = new Dictionary<MapMember, bool>();
    private Dictionary<MapMember, bool> _mapLayerToIsS100 = new Dictionary<MapMember, bool>();
    private Dictionary<MapMember, bool> _mapLayerToIsVPF = new Dictionary<MapMember, bool>();
    private Dictionary<MapMember, bool> _mapLayerToIsMCS = new Dictionary<MapMember, bool>();
    private Dictionary<MapMember, bool> _mapLayerToIsChart = new Dictionary<MapMember, bool>();
    private Dictionary<MapMember, bool> _mapLayerToIsDualFuel = new Dictionary<MapMember, bool>();
    /// <summary>
    /// For chart service members, the endpoint URL and the layer that owns it, which is either the
    /// member itself or one of its ancestors. LoadOrClearDisplayPropertiesPane reads this to load
    /// the pane.
    /// </summary>
    private Dictionary<MapMember, Tuple<string, Layer>> _mcsLayerToURLLayerTuple = new Dictionary<MapMember, Tuple<string, Layer>>();
    private Guid _currentRowChangedGuid = Guid.Empty;

    #region Constructor

    private MaritimeModule()
    {
      // Saved settings are copied in before any row can be created. The S-57 scale is set later,
      // in Initialize, because its instance is obtained asynchronously.
      _compScaleBand.CompilationScale = Properties.Settings.Default.CompilationScale;
      _compScaleBand.MinimumCompilationScale = Properties.Settings.Default.MinimumCompilationScale;
    }

    /// <summary>
    /// Mirrors IsLicensed into the license state condition. It runs at initialization and on every
    /// OnUpdate, so the condition follows license check-outs made during the session.
    /// </summary>
    private void RefreshLicenseCondition()
    {
      if (!IsLicensed)
      {
        FrameworkApplication.State.Deactivate("esri_maritime_charting_licenseCondition");
        return;
      }

      FrameworkApplication.State.Activate("esri_maritime_charting_licenseCondition");
    }

    /// <summary>
    /// Called by Framework when the module is initialized
    /// </summary>
    /// <returns>False if the base initialization fails, otherwise True</returns>
    protected override bool Initialize()
    {
      // If base initialization fails, nothing is subscribed and the module reports failure.
      if(!base.Initialize())
      {
        return false;
      }

      RefreshLicenseCondition();

      // Reading layer tables and definitions needs the queued thread. The task is not awaited, so
      // Initialize returns before these subscriptions exist.
      QueuedTask.Run(() =>
      {
        // Waits on the queued thread for the instance, then applies the saved S-57 scale.
        _s57CompScale = S57CompilationScale.GetInstanceAsync().Result;
        _s57CompScale.CompilationScale = Properties.Settings.Default.S57CompilationScale;

        RefreshMaritimeDataPresentCondition();
        LayersAddedEvent.Subscribe(OnLayersAdded, false);
        LayersRemovedEvent.Subscribe(OnLayersRemoved, false);
        StandaloneTablesAddedEvent.Subscribe(OnTablesAdded, false);
        StandaloneTablesRemovedEvent.Subscribe(OnTablesRemoved, false);
        ActiveMapViewChangedEvent.Subscribe(OnMapChange, false);
        MapClosedEvent.Subscribe(OnMapClosed, false);
        MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChange, false);
        TOCSelectionChangedEvent.Subscribe(OnTOCSelectionChanged, false);

        // Queued tasks run one after another, so the handlers subscribed above queue work that
        // starts only after this task ends, when the dictionary already exists.
        _mapSubscriptions = new Dictionary<MapMember, SubscriptionToken>();
        SubscribeToTOCEvents();
      });

      // Not awaited; sets the pane from whatever is selected at startup.
      LoadOrClearDisplayPropertiesPane();

      return true;
    }

    /// <summary>
    /// Called by Framework when ArcGIS Pro is closing
    /// </summary>
    protected override void Uninitialize()
    {
      // Turning the license condition off disables anything bound to it while the application
      // closes.
      FrameworkApplication.State.Deactivate("esri_maritime_charting_licenseCondition");
      QueuedTask.Run(() =>
      {
        LayersAddedEvent.Unsubscribe(OnLayersAdded);
        LayersRemovedEvent.Unsubscribe(OnLayersRemoved);
        StandaloneTablesAddedEvent.Unsubscribe(OnTablesAdded);
        StandaloneTablesRemovedEvent.Unsubscribe(OnTablesRemoved);
        ActiveMapViewChangedEvent.Unsubscribe(OnMapChange);
        MapClosedEvent.Unsubscribe(OnMapClosed);
        MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertiesChange);
        TOCSelectionChangedEvent.Unsubscribe(OnTOCSelectionChanged);

        // Releases every row-creation token still held, whatever map it came from.
        foreach (var kvPair in _mapSubscriptions)
        {
          RowCreatedEvent.Unsubscribe(kvPair.Value);
        }
      });
    }

    /// <summary>
    /// Releases the row-creation subscriptions of the closing map's layers, working on the queued
    /// thread.
    /// </summary>
    private void OnMapClosed(MapClosedEventArgs obj)
    {
      QueuedTask.Run(
        () =>
        {
          // Any link in the chain may be null, and then nothing is unsubscribed. Only top-level
          // layers are checked, and their tokens are removed from _mapSubscriptions.
          var layers = obj.MapPane?.MapView?.Map?.Layers;

          foreach (var layer in layers ?? Enumerable.Empty<Layer>())
          {
            if (_mapSubscriptions.TryGetValue(layer, out SubscriptionToken token))
            {
              RowCreatedEvent.Unsubscribe(token);
              _mapSubscriptions.Remove(layer);
            }
          }
        }
        );
    }

    /// <summary>
    /// The framework calls this repeatedly, so the license condition is re-evaluated over time
    /// rather than only at startup.
    /// </summary>
    protected override void OnUpdate()
    {
      RefreshLicenseCondition();
    }

    /// <summary>
    /// Retrieve the singleton instance to this module here
    /// </summary>
    internal static MaritimeModule CurrentModule => _thisModule ?? (_thisModule = FrameworkApplication.FindModule("esri_maritime_maritimeModule") as MaritimeModule);

    /// <summary>
    /// Looks the module up on every access with no caching. The result is null when the module is
    /// not found or does not implement the interface.
    /// </summary>
    internal static IInternalMappingModule MappingInternal => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;


    /// <summary>
    /// Native license query; U1 marshals the return value as a one-byte bool.
    /// </summary>
    [DllImport("UIFrameworkUtil.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool IsExtensionLicenseCheckedOut(int extensionCode);
    /// <summary>
    /// Any exception from the native call is logged and reported as unlicensed, so callers never
    /// see this property throw.
    /// </summary>
    internal static bool IsLicensed
    {
      get
      {
        var isLicensed = false;
        try
        {
          isLicensed = IsExtensionLicenseCheckedOut(50);
        }
        catch (Exception e)
        {
          EventLog.Write(EventLog.EventType.Error, $"Error checking if Maritime Charting extension license is checked out. {e.Message}");
          isLicensed = false;
        }
        return isLicensed;
      }
    }

    #endregion Constructor

    /// <summary>
    /// One row-creation token per map member. Keying by member lets SubscribeToTOCEvents skip
    /// members that are already subscribed. Entries leave when a member is removed, when its map
    /// closes, or when its data source changes and it has no table.
    /// </summary>
    private Dictionary<MapMember, SubscriptionToken> _mapSubscriptions;

    /// <summary>
    /// Subscribes OnRowCreatedAsync to the tables behind the active map's feature layers, including
    /// those nested in groups through the flattened list, and behind its standalone tables. It must
    /// run on the queued thread. With no active view or map it does nothing.
    /// </summary>
    private void SubscribeToTOCEvents()
    {
      var featureLayers = MapView.Active?.Map?.GetLayersAsFlattenedList()?.OfType<FeatureLayer>();
      foreach (var featureLayer in featureLayers ?? Enumerable.Empty<FeatureLayer>())
      {
        if (!_mapSubscriptions.ContainsKey(featureLayer))
        {
          var table = featureLayer.GetTable();
          // A layer whose table is null gets no entry, so a later call tries it again.
          if (table != null)
          {
            var token = RowCreatedEvent.Subscribe(OnRowCreatedAsync, table);
            _mapSubscriptions[featureLayer] = token;
          }
        }
      }

      var standaloneTables = MapView.Active?.Map?.StandaloneTables;
      foreach (var standaloneTable in standaloneTables ?? Enumerable.Empty<StandaloneTable>())
      {
        if (!_mapSubscriptions.ContainsKey(standaloneTable))
        {
          var table = standaloneTable.GetTable();
          if (table != null)
          {
            var token = RowCreatedEvent.Subscribe(OnRowCreatedAsync, table);
            _mapSubscriptions[standaloneTable] = token;
          }
        }
      }
    }

    /// <summary>
    /// Recomputes six data conditions. All are switched off first, then each is switched on when at
    /// least one member qualifies. Only layers from the flattened list are examined, never
    /// standalone tables, so a table alone activates no condition.
    /// </summary>
    internal void RefreshMaritimeDataPresentCondition()
    {
      FrameworkApplication.State.Deactivate("esri_maritime_s100_data");
      FrameworkApplication.State.Deactivate("esri_maritime_s57_data");
      FrameworkApplication.State.Deactivate("esri_maritime_vpf_data");
      FrameworkApplication.State.Deactivate("esri_maritime_mcs_data");
      FrameworkApplication.State.Deactivate("esri_maritime_cartography_data");
      FrameworkApplication.State.Deactivate("esri_maritime_dual_fuel_data");
      // Without an active map, every condition stays off.
      if (MapView.Active != null && MapView.Active.Map != null)
      {
        var isMaritimeS57DataPresent = false;
        var isMaritimeS100DataPresent = false;
        var isMaritimeVPFDataPresent = false;
        var isMaritimeDualFuelDataPresent = false;
        var isMaritimeChartingDataPresent = false;
        var isMaritimeMCSDataPresent = false;
        // Holds the latest chart service result, for use when the tuple cache is filled below.
        Tuple<string, Layer> urlLayerTuple = new Tuple<string, Layer>("", null);
        // Each classifier runs only when its cache has no entry, so the geodatabase lookups happen
        // once per member until the entry is evicted.
        foreach (MapMember mapMember in MapView.Active.Map.GetLayersAsFlattenedList().ToList())
        {
          if (!_mapLayerToIsChart.ContainsKey(mapMember))
          {
            _mapLayerToIsChart[mapMember] = IsMaritimeChartMapMember(mapMember);
          }
          if (!_mapLayerToIsS100.ContainsKey(mapMember))
          {
            _mapLayerToIsS100[mapMember] = IsMaritimeS100MapMember(mapMember);
          }
          if (!_mapLayerToIsDualFuel.ContainsKey(mapMember))
          {
            _mapLayerToIsDualFuel[mapMember] = IsMaritimeDualFuelMapMember(mapMember);
          }
          if (!_mapLayerToIsS57.ContainsKey(mapMember))
          {
            _mapLayerToIsS57[mapMember] = IsMaritimeS57MapMember(mapMember);
          }
          if (!_mapLayerToIsVPF.ContainsKey(mapMember))
          {
            _mapLayerToIsVPF[mapMember] = IsMaritimeVPFMapMember(mapMember);
          }
          if (!_mapLayerToIsMCS.ContainsKey(mapMember))
          {
            // urlLayerTuple changes only when this classification actually runs in this pass.
            _mapLayerToIsMCS[mapMember] = IsMaritimeChartServiceLayer(mapMember, out urlLayerTuple);
          }
          // Each flag makes its condition activate at most once per refresh. The loop still visits
          // every member so that all caches get filled.
          if (!isMaritimeChartingDataPresent && _mapLayerToIsChart[mapMember])
          {
            FrameworkApplication.State.Activate("esri_maritime_cartography_data");
            isMaritimeChartingDataPresent = true;
          }
          if (!isMaritimeS100DataPresent && _mapLayerToIsS100[mapMember])
          {
            FrameworkApplication.State.Activate("esri_maritime_s100_data");
            isMaritimeS100DataPresent = true;
          }
          if (!isMaritimeS57DataPresent && _mapLayerToIsS57[mapMember])
          {
            FrameworkApplication.State.Activate("esri_maritime_s57_data");
            isMaritimeS57DataPresent = true;
          }
          if (!isMaritimeVPFDataPresent && _mapLayerToIsVPF[mapMember])
          {
            FrameworkApplication.State.Activate("esri_maritime_vpf_data");
            isMaritimeVPFDataPresent = true;
          }
          if (!isMaritimeMCSDataPresent && _mapLayerToIsMCS[mapMember])
          {
            FrameworkApplication.State.Activate("esri_maritime_mcs_data");
            isMaritimeMCSDataPresent = true;
          }
          if (!isMaritimeDualFuelDataPresent && _mapLayerToIsDualFuel[mapMember])
          {
            FrameworkApplication.State.Activate("esri_maritime_dual_fuel_data");
            isMaritimeDualFuelDataPresent = true;
          }
          // Stores the endpoint URL and owning layer for chart service members that have no stored
          // tuple yet.
          if (!_mcsLayerToURLLayerTuple.ContainsKey(mapMember) && _mapLayerToIsMCS[mapMember])
          {
            _mcsLayerToURLLayerTuple[mapMember] = urlLayerTuple;
          }
        }
      }
    }

    /// <summary>
    /// Decides from the layer's CIM definition, which must be a dynamic service layer. With a WMS
    /// connection URL, it matches when the URL contains "MaritimeChartService/WMSServer". Without
    /// one, it matches when the server connection URL contains "MaritimeChartService/MapServer".
    /// Both checks ignore case. mcsURL is set to the URL only on a match and is empty otherwise.
    /// </summary>
    private bool IsMaritimeChartServiceEndpoint(Layer layer, out string mcsURL)
    {
      mcsURL = "";
      // Any other definition type, such as a feature layer's, returns false with an empty URL.
      var serviceLayerCIM = layer.GetDefinition() as CIMDynamicServiceLayer;
      if (serviceLayerCIM != null)
      {
        var wmsServerConnectionURL = (serviceLayerCIM.ServiceConnection as CIMWMSServiceConnection)?.ServerConnection?.URL;
        bool isWMSServerMCS = false;
        if (wmsServerConnectionURL != null)
        {
          isWMSServerMCS = wmsServerConnectionURL.Contains("MaritimeChartService/WMSServer", StringComparison.OrdinalIgnoreCase);
        }
        else
        {
          wmsServerConnectionURL = (serviceLayerCIM.ServiceConnection as CIMAGSServiceConnection)?.URL;
          if (wmsServerConnectionURL != null)
          {
            isWMSServerMCS = wmsServerConnectionURL.Contains("MaritimeChartService/MapServer", StringComparison.OrdinalIgnoreCase);
          }
        }

        if (isWMSServerMCS)
        {
          mcsURL = wmsServerConnectionURL;
        }

        return isWMSServerMCS;
      }

      return false;
    }

    /// <summary>
    /// Checks the layer first and then each ancestor that is a Layer, stopping at the first match
    /// or at a parent that is not a layer, such as the map. For example, if a sublayer fails the
    /// check but its parent service layer matches, the tuple holds the parent's URL and the parent.
    /// Non-layer members return false with ("", null).
    /// </summary>
    internal bool IsMaritimeChartServiceLayer(MapMember mapMember, out Tuple<string, Layer> urlLayerTuple)
    {
      urlLayerTuple = new Tuple<string, Layer>("", null);
      var layer = mapMember as Layer;

      string mcsURL = "";

      if (layer == null)
        return false;

      if (IsMaritimeChartServiceEndpoint(layer, out mcsURL))
      {
        urlLayerTuple = new Tuple<string, Layer>(mcsURL, layer);
        return true;
      }

      var parentLayer = layer.Parent as Layer;
      while (parentLayer != null)
      {
        if (IsMaritimeChartServiceEndpoint(parentLayer, out mcsURL))
        {
          urlLayerTuple = new Tuple<string, Layer>(mcsURL, parentLayer);
          return true;
        }
        layer = parentLayer;
        parentLayer = layer.Parent as Layer;
      }
      return false;
    }

    /// <summary>
    /// A member counts as chart data when its table lives in a geodatabase that also has a feature
    /// dataset named CartographicFeatures in the same database and owner. The S-100, dual fuel,
    /// S-57 and VPF checks below follow the same pattern with other names.
    /// </summary>
    internal bool IsMaritimeChartMapMember(MapMember mapMember)
    {
      if (mapMember == null)
        return false;

      // Only standalone tables and basic feature layers yield a table; any other member returns
      // false. The using statement disposes the table.
      using var table = ((mapMember as StandaloneTable)?.GetTable() ?? (mapMember as BasicFeatureLayer)?.GetTable());
      if (table == null)
        return false;

      var correctGeodatabase = false;

      try
      {
        using (Datastore datastore = table.GetDatastore())
        {
          if (!(datastore is Geodatabase geodatabase))
            return false;

          var syntax = geodatabase.GetSQLSyntax();

          var tableName = table.GetName();

          // For a name qualified with database and owner, both parts are reused so that the marker
          // is looked up in the same schema as the member's own table.
          var (database, owner, _) = syntax.ParseTableName(tableName);

          var featureContainerTableName = syntax.QualifyTableName(database, owner, "CartographicFeatures");

          // GetDefinition throws when the dataset is absent, and the catch turns that, or any
          // other failure, into false. The definition is disposed at once because only its
          // existence matters.
          using (geodatabase.GetDefinition<FeatureDatasetDefinition>(featureContainerTableName))
          {
            correctGeodatabase = true;
          }
        }
      }
      catch
      {
      }

      return correctGeodatabase;
    }

    /// <summary>
    /// S-100 data is recognised by a table named S100CodeMapping in the member's schema.
    /// </summary>
    internal bool IsMaritimeS100MapMember(MapMember mapMember)
    {
      if (mapMember == null)
        return false;

      using var table = ((mapMember as StandaloneTable)?.GetTable() ?? (mapMember as BasicFeatureLayer)?.GetTable());
      if (table == null)
        return false;

      var correctGeodatabase = false;

      try
      {
        using (Datastore datastore = table.GetDatastore())
        {
          if (!(datastore is Geodatabase geodatabase))
            return false;

          var syntax = geodatabase.GetSQLSyntax();

          var tableName = table.GetName();

          var (database, owner, _) = syntax.ParseTableName(tableName);

          var featureContainerTableName = syntax.QualifyTableName(database, owner, "S100CodeMapping");

          using (geodatabase.GetDefinition<TableDefinition>(featureContainerTableName))
          {
            correctGeodatabase = true;
          }
        }
      }
      catch
      {
      }

      return correctGeodatabase;

    }
    /// <summary>
    /// Dual fuel data must pass the S-100 check and also have an S57ProductDefinitions table, so
    /// every dual fuel member is also an S-100 member.
    /// </summary>
    internal bool IsMaritimeDualFuelMapMember(MapMember mapMember)
    {
      if (mapMember == null)
        return false;

      using var table = ((mapMember as StandaloneTable)?.GetTable() ?? (mapMember as BasicFeatureLayer)?.GetTable());
      if (table == null)
        return false;

      // Runs before the datastore is opened here, so members that are not S-100 skip the second
      // lookup.
      if (!IsMaritimeS100MapMember(mapMember))
        return false;

      var correctGeodatabase = false;

      try
      {
        using (Datastore datastore = table.GetDatastore())
        {
          if (!(datastore is Geodatabase geodatabase))
            return false;

          var syntax = geodatabase.GetSQLSyntax();

          var tableName = table.GetName();

          var (database, owner, _) = syntax.ParseTableName(tableName);

          var featureContainerTableName = syntax.QualifyTableName(database, owner, "S57ProductDefinitions");

          using (geodatabase.GetDefinition<TableDefinition>(featureContainerTableName))
          {
            correctGeodatabase = true;
          }
        }
      }
      catch
      {
      }

      return correctGeodatabase;
    }

    /// <summary>
    /// S-57 data is recognised by a PLTS_FREL table in the member's schema.
    /// </summary>
    internal bool IsMaritimeS57MapMember(MapMember _mapMember)
    {
      if (_mapMember == null)
        return false;

      using var table = ((_mapMember as StandaloneTable)?.GetTable() ?? (_mapMember as BasicFeatureLayer)?.GetTable());
      if (table == null)
        return false;

      var correctGeodatabase = false;

      try
      {
        using (Datastore datastore = table.GetDatastore())
        {
          if (!(datastore is Geodatabase geodatabase))
            return false;

          var syntax = geodatabase.GetSQLSyntax();

          var tableName = table.GetName();

          var (database, owner, _) = syntax.ParseTableName(tableName);

          var featureContainerTableName = syntax.QualifyTableName(database, owner, "PLTS_FREL");

          using (geodatabase.GetDefinition<TableDefinition>(featureContainerTableName))
          {
            correctGeodatabase = true;
          }
        }
      }
      catch
      {
      }

      return correctGeodatabase;
    }

    /// <summary>
    /// VPF data is recognised by a notesjointable table. The inner catch leaves the result false on
    /// a missing table, just as the outer catch does for other failures.
    /// </summary>
    internal bool IsMaritimeVPFMapMember(MapMember _mapMember)
    {
      if (_mapMember == null)
        return false;

      using var table = ((_mapMember as StandaloneTable)?.GetTable() ?? (_mapMember as BasicFeatureLayer)?.GetTable());
      if (table == null)
        return false;

      var correctGeodatabase = false;

      try
      {
        using (Datastore datastore = table.GetDatastore())
        {
          if (!(datastore is Geodatabase geodatabase))
            return false;

          var syntax = geodatabase.GetSQLSyntax();

          var tableName = table.GetName();

          var (database, owner, _) = syntax.ParseTableName(tableName);

          var featureContainerTableName = syntax.QualifyTableName(database, owner, "notesjointable");

          try
          {
            using (geodatabase.GetDefinition<TableDefinition>(featureContainerTableName))
            {
              correctGeodatabase = true;
            }
          }
          catch
          {

          }
        }
      }
      catch
      {
      }

      return correctGeodatabase;
    }
    #region Subscription Handlers

    /// <summary>
    /// A new active view may show a different map, so the conditions are recomputed and the new
    /// map's members are subscribed. Queued tasks run in order, so the pane refresh's own queued
    /// step runs after this one.
    /// </summary>
    internal void OnMapChange(ActiveMapViewChangedEventArgs args)
    {
      QueuedTask.Run(
        () =>
        {
          RefreshMaritimeDataPresentCondition();
          SubscribeToTOCEvents();
        });

      LoadOrClearDisplayPropertiesPane();
    }

    /// <summary>
    /// Looks at the added layers together with every layer nested in added containers, without
    /// duplicates. Each feature layer that has a table gets a row-creation token stored under its
    /// key.
    /// </summary>
    internal void OnLayersAdded(LayerEventsArgs args)
    {
      QueuedTask.Run(
        () =>
        {
          // Classifies the new layers and updates the conditions before subscribing.
          RefreshMaritimeDataPresentCondition();

          var featureLayers = args.Layers.Concat(args.Layers.OfType<ILayerContainer>().SelectMany(container => container.GetLayersAsFlattenedList())).OfType<FeatureLayer>().Distinct();
          foreach (var featureLayer in featureLayers)
          {
            var table = featureLayer.GetTable();
            if (table != null)
            {
              var token = RowCreatedEvent.Subscribe(OnRowCreatedAsync, table);
              _mapSubscriptions[featureLayer] = token;
            }
          }
        }
        );
    }

    /// <summary>
    /// Handles removed layers and their nested layers by releasing their tokens and evicting them
    /// from every cache, so a layer added again is classified afresh.
    /// </summary>
    internal void OnLayersRemoved(LayerEventsArgs args)
    {
      QueuedTask.Run(
        () =>
        {
          RefreshMaritimeDataPresentCondition();

          foreach (Layer layer in args.Layers.Concat(args.Layers.OfType<ILayerContainer>().SelectMany(container => container.GetLayersAsFlattenedList())).Distinct())
          {
            if (_mapSubscriptions.ContainsKey(layer))
            {
              RowCreatedEvent.Unsubscribe(_mapSubscriptions[layer]);
              _mapSubscriptions.Remove(layer);
            }
            _mapLayerToIsS100.Remove(layer);
            _mapLayerToIsDualFuel.Remove(layer);
            _mapLayerToIsS57.Remove(layer);
            _mapLayerToIsVPF.Remove(layer);
            _mapLayerToIsMCS.Remove(layer);
            _mapLayerToIsChart.Remove(layer);
            _mcsLayerToURLLayerTuple.Remove(layer);
          }
        }
        );
    }

    /// <summary>
    /// Subscribes each added standalone table that has a table behind it.
    /// </summary>
    internal void OnTablesAdded(StandaloneTableEventArgs args)
    {
      QueuedTask.Run(
        () =>
        {
          RefreshMaritimeDataPresentCondition();

          foreach (StandaloneTable table in args.Tables)
          {
            var tbl = table.GetTable();
            if(tbl != null)
            {
              var token = RowCreatedEvent.Subscribe(OnRowCreatedAsync, tbl);
              _mapSubscriptions[table] = token;
            }
          }
        }
        );
    }

    /// <summary>
    /// Releases the row-creation tokens of removed standalone tables.
    /// </summary>
    internal void OnTablesRemoved(StandaloneTableEventArgs args)
    {
      QueuedTask.Run(
        () =>
        {
          RefreshMaritimeDataPresentCondition();
          foreach (StandaloneTable table in args.Tables)
          {
            if (_mapSubscriptions.ContainsKey(table))
            {
              RowCreatedEvent.Unsubscribe(_mapSubscriptions[table]);
              _mapSubscriptions.Remove(table);
            }
          }
        }
        );
    }

    internal void OnMapMemberPropertiesChange(MapMemberPropertiesChangedEventArgs args)
    {
      // Only a data-source change can change what a member is, so other property changes are
      // ignored. The URL tuple cache and the row subscription are refreshed as well.
      if (args.EventHints.Contains(MapMemberEventHint.DataSource))
      {
        QueuedTask.Run(
        () =>
        {
          foreach (var mm in args.MapMembers)
          {
            _mapLayerToIsS100.Remove(mm);
            _mapLayerToIsDualFuel.Remove(mm);
            _mapLayerToIsS57.Remove(mm);
            _mapLayerToIsVPF.Remove(mm);
            _mapLayerToIsMCS.Remove(mm);
            _mapLayerToIsChart.Remove(mm);
            _mcsLayerToURLLayerTuple.Remove(mm);
            // Only members that already had a token are resubscribed, this time to the table
            // behind the new data source; without a table they are left unsubscribed.
            if (_mapSubscriptions.TryGetValue(mm, out SubscriptionToken oldToken))
            {
              RowCreatedEvent.Unsubscribe(oldToken);
              _mapSubscriptions.Remove(mm);
              var newTable = (mm as StandaloneTable)?.GetTable() ?? (mm as FeatureLayer)?.GetTable();
              if (newTable != null)
              {
                _mapSubscriptions[mm] = RowCreatedEvent.Subscribe(OnRowCreatedAsync, newTable);
              }
            }
          }
          // Runs after the evictions, so the changed members are classified again against their
          // new data.
          RefreshMaritimeDataPresentCondition();
        }
        );
      }
    }

    /// <summary>
    /// Event handlers must return void, so the pane task is awaited here.
    /// </summary>
    internal async void OnTOCSelectionChanged(MapViewEventArgs obj)
    {
      await LoadOrClearDisplayPropertiesPane();
    }

    /// <summary>
    /// A null selection, which happens when there is no active view, clears the pane and its
    /// condition. Otherwise, for a single selected layer, the queued step looks up or computes its
    /// chart service tuple. The pane loads only when exactly one unbroken layer resolves to a
    /// tuple. Any other selection, including none or several, clears the pane.
    /// </summary>
    internal async Task LoadOrClearDisplayPropertiesPane()
    {
      var selectedLayers = MapView.Active?.GetSelectedLayers();
      if (selectedLayers == null)
      {
        var pane = FrameworkApplication.DockPaneManager.Find("esri_maritime_mcsDisplayProperties");
        if (pane != null)
        {
          FrameworkApplication.State.Deactivate("esri_mapping_mcsLayerSelectedCondition");
          (pane as MCSDisplayPropertiesVM)?.Clear();
        }
        return;
      }

      Tuple<string, Layer> selectedTuple = null;
      await QueuedTask.Run(
        () =>
        {
          Tuple<string, Layer> urlLayerTuple;
          // Only chart service hits are cached here, so other layers are checked again each time
          // they are selected alone.
          if (selectedLayers.Count == 1 && !_mcsLayerToURLLayerTuple.ContainsKey(selectedLayers[0]))
          {
            if (IsMaritimeChartServiceLayer(selectedLayers[0], out urlLayerTuple))
            {
              _mcsLayerToURLLayerTuple[selectedLayers[0]] = urlLayerTuple;
            }
          }
          if (selectedLayers.Count == 1)
          {
            _mcsLayerToURLLayerTuple.TryGetValue(selectedLayers[0], out selectedTuple);
          }
        });

      if(FrameworkApplication.DockPaneManager.Find("esri_maritime_mcsDisplayProperties") is DockPane dockPane)
      {
        Tuple<string, Layer> urlLayerTuple;
        if (selectedLayers.Count == 1 && selectedLayers[0].ConnectionStatus != ConnectionStatus.Broken && (urlLayerTuple = selectedTuple) != null)
        {
          string mcsURL = urlLayerTuple.Item1;
          Layer mcsLayer = urlLayerTuple.Item2;
          if (dockPane as MCSDisplayPropertiesVM is MCSDisplayPropertiesVM mcsDisplayPropDockPaneVM)
          {
            // A layer that resolves to the current target causes no reload. For example, selecting
            // two sublayers of one service in turn keeps the pane as it is, because both resolve
            // to the parent layer.
            if (mcsDisplayPropDockPaneVM.CurrentTargetLayer != mcsLayer)
            {
              mcsDisplayPropDockPaneVM.Clear();
              FrameworkApplication.State.Activate("esri_mapping_mcsLayerSelectedCondition");
              await (dockPane as MCSDisplayPropertiesVM)?.Load(mcsURL, mcsLayer);
            }
          }
        }
        else
        {
          FrameworkApplication.State.Deactivate("esri_mapping_mcsLayerSelectedCondition");
          (dockPane as MCSDisplayPropertiesVM)?.Clear();
        }
      }
    }
    #endregion


    #region Row Handlers
    /// <summary>
    /// Fills three scale fields on a new row when the field exists and holds null or a value that
    /// does not parse as an int; fields that are absent, where FindField returns -1, are left
    /// alone. Parsing goes through ToString, so a double 22000.0, which prints as "22000", is kept,
    /// while 12.5 fails to parse and is replaced with the default.
    /// </summary>
    internal async void OnRowCreatedAsync(RowChangedEventArgs args)
    {
      var minScaleIndex = args.Row.FindField("minimumCompilationScale");
      if (minScaleIndex >= 0)
      {
        var minScaleData = args.Row[minScaleIndex];
        if (minScaleData == null || !int.TryParse(minScaleData.ToString(), out _))
        {
          // The module-wide minimum scale from the band is the default.
          args.Row[minScaleIndex] = _compScaleBand.MinimumCompilationScale;
        }
      }
      var scaleIndex = args.Row.FindField("compilationScale");
      if (scaleIndex >= 0)
      {
        var scaleData = args.Row[scaleIndex];
        if (scaleData == null || !int.TryParse(scaleData.ToString(), out _))
        {
          args.Row[scaleIndex] = _compScaleBand.CompilationScale;
        }
      }

      // The S-57 field takes its default from the separate S-57 instance set in Initialize.
      var S57ScaleIndex = args.Row.FindField("PLTS_COMP_SCALE");
      if (S57ScaleIndex >= 0)
      {
        var S57ScaleData = args.Row[S57ScaleIndex];
        if (S57ScaleData == null || !int.TryParse(S57ScaleData.ToString(), out _))
        {
          args.Row[S57ScaleIndex] = _s57CompScale.CompilationScale;
        }
      }

    }
    #endregion

    #region Command Handlers

    /// <summary>
    /// Each command handler finds its dock pane by ID and activates it. Nothing happens when the
    /// pane is not found or is not of the expected view model type.
    /// </summary>
    internal static void OnClick_AssociationMgr()
    {
      (FrameworkApplication.DockPaneManager.Find("esri_maritime_associationManagerDockPane") as AssociationManagerVM)?.Activate();
    }

    internal static void OnClick_RelationshipMgr()
    {
      (FrameworkApplication.DockPaneManager.Find("esri_maritime_relationshipManagerDockPane") as RelationshipManagerVM)?.Activate();
    }

    internal static void OnClick_S58ErrorMgr()
    {
      (FrameworkApplication.DockPaneManager.Find("esri_maritime_s58ErrorManagerDockPane") as S58ErrorManagerVM)?.Activate();
    }

    internal static void OnClick_VPFNotesEditor()
    {
      (FrameworkApplication.DockPaneManager.Find("esri_maritime_vpfNotesEditorDockPane") as VPFNotesEditorVM)?.Activate();
    }

    internal static void OnClick_MCSDisplayProperties()
    {
      (FrameworkApplication.DockPaneManager.Find("esri_maritime_mcsDisplayProperties") as MCSDisplayPropertiesVM)?.Activate();
    }

    internal static void OnClick_S57ProductManager()
    {
      (FrameworkApplication.DockPaneManager.Find("esri_maritime_s57ProductManagerDockPane") as S57ProductManagerVM)?.Activate();
    }

    internal static void OnClick_S100ExchangeSetEditor()
    {
      (FrameworkApplication.DockPaneManager.Find("esri_maritime_s100ExchangeSetEditorDockPane") as S100ExchangeSetEditorVM)?.Activate();
    }
    #endregion
  }
}
