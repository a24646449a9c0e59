using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Windows;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Maritime.Content;
using ArcGIS.Desktop.Maritime.Controls;
using ArcGIS.Desktop.Internal.Maritime;
using ArcGIS.Desktop.Maritime.S101CatalogModel;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Editing;

namespace ArcGIS.Desktop.Maritime
{
  /// <summary>
  /// This module is the central location to hold state and configuration for the Maritime Charting extension
  /// </summary>
  public  class MaritimeModule : Module
  {
    private static MaritimeModule _thisModule;
    private S57CompilationScale _s57CompScale;
    private Dictionary<MapMember, SubscriptionToken> _mapSubscriptions;

    [DllImport("UIFrameworkUtil.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool IsExtensionLicenseCheckedOut(int extensionCode);
    private S100CompilationScaleBand _compScaleBand = S100CompilationScaleBand.GetInstance();
    private MaritimeModule() 
    {
      _compScaleBand.MaximumDisplayScale = Properties.Settings.Default.MaximumDisplayScale;
      // The null flag takes precedence, so when it is set the stored MinimumDisplayScale integer
      // is ignored.
      if (Properties.Settings.Default.MinimumDisplayScaleIsNull)
        _compScaleBand.MinimumDisplayScale = null;
      else
        _compScaleBand.MinimumDisplayScale = Properties.Settings.Default.MinimumDisplayScale;
    }

    private void RefreshLicenseCondition()
    {
      // The licence condition state controls the availability of UI elements that are conditioned
      // on it. OnUpdate calls this method so that the state follows check-outs and returns of the
      // licence.
      if (!IsLicensed)
        FrameworkApplication.State.Deactivate("esri_maritime_charting_licenseCondition");
      else
        FrameworkApplication.State.Activate("esri_maritime_charting_licenseCondition");
    }
    /// <summary>
    /// Initialize.
    /// </summary>
    protected override bool Initialize()
    {
      if (!base.Initialize())
        return false;

      RefreshLicenseCondition();

      QueuedTask.Run(() =>
      {
        // Initialize the S57 CompilationScale from settings
        //
         _s57CompScale = S57CompilationScale.GetInstance().Result;
        // Result blocks until the instance is available. This is acceptable here because the call
        // runs inside QueuedTask.Run and not on the UI thread.
        _s57CompScale.CompilationScale = Properties.Settings.Default.S57CompilationScale;

        RefreshMaritimeDataPresentCondition();

        //Hook up necessary events for data presence updates (for button enablefence on S10x button)
        LayersAddedEvent.Subscribe(OnLayersAdded);
        LayersRemovedEvent.Subscribe(OnLayersRemoved);
        StandaloneTablesAddedEvent.Subscribe(OnTablesAdded);
        StandaloneTablesRemovedEvent.Subscribe(OnTablesRemoved);
        ActiveMapViewChangedEvent.Subscribe(OnMapChange);
        MapClosedEvent.Subscribe(OnMapClosed);
        MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChange);
        // The dictionary must exist before SubscribeToTOCEvents and the layer and table handlers
        // read or write it.
        _mapSubscriptions = new Dictionary<MapMember, SubscriptionToken>();
        // Members already in the active map at startup get row subscriptions here, because the
        // added events fire only for later additions.
        SubscribeToTOCEvents();
      }); //end queuedTask.Run
      return true;
    }

    /// <summary>
    /// Called by Framework when ArcGIS Pro is closing
    /// </summary>
    protected override void Uninitialize()
    {
      // The licence state is cleared synchronously, before the events are unhooked on the queued
      // task.
      FrameworkApplication.State.Deactivate("esri_maritime_charting_licenseCondition");
      QueuedTask.Run(() =>
      {
        //Unhook events
        LayersAddedEvent.Unsubscribe(OnLayersAdded);
        LayersRemovedEvent.Unsubscribe(OnLayersRemoved);
        StandaloneTablesAddedEvent.Unsubscribe(OnTablesAdded);
        StandaloneTablesRemovedEvent.Unsubscribe(OnTablesRemoved);
        ActiveMapViewChangedEvent.Unsubscribe(OnMapChange);
        MapClosedEvent.Unsubscribe(OnMapClosed);
        MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertiesChange);

        // Each stored token is a RowCreatedEvent subscription for one layer or standalone table.
        foreach (var sub in _mapSubscriptions)
        {
          RowCreatedEvent.Unsubscribe(sub.Value);
        }
      });
    }

    private void OnMapClosed(MapClosedEventArgs obj)
    {
      QueuedTask.Run(() =>
      {
        // The null-conditional chain falls back to an empty sequence when the pane has no view or
        // the view has no map.
        foreach (var lyr in obj.MapPane?.MapView?.Map?.Layers ?? Enumerable.Empty<Layer>())
        {
          if (_mapSubscriptions.TryGetValue(lyr, out var subscription))
          {
            RowCreatedEvent.Unsubscribe(subscription);
            _mapSubscriptions.Remove(lyr);
          }
        }
        foreach (var sTbl in obj.MapPane?.MapView?.Map?.StandaloneTables ?? Enumerable.Empty<StandaloneTable>())
        {
          if (_mapSubscriptions.TryGetValue(sTbl, out var subscription))
          {
            RowCreatedEvent.Unsubscribe(subscription);
            _mapSubscriptions.Remove(sTbl);
          }
        }
      });
    }

    /// <summary>
    /// Called by Framework to update the module state
    /// </summary>
    protected override void OnUpdate()
    {
      RefreshLicenseCondition();
    }

    /// <summary>
    /// Retrieve the singleton instance to this module here
    /// </summary>
    internal static MaritimeModule CurrentModule
    {
      get
      {
        // The module is looked up once and cached. If the lookup returns null, it is attempted
        // again on the next access.
        if (_thisModule == null)
          _thisModule = FrameworkApplication.FindModule("esri_maritime_maritimeModule") as MaritimeModule;

        return _thisModule;
      }
    }

    internal static IInternalMappingModule MappingInternal
    {
      get { return FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule; }
    }

    /// <summary>
    /// Checks to see if the Maritime Charting license is checked out
    /// </summary>
    internal static bool IsLicensed
    {
      get
      {
        bool checkedOut = false;

        try
        {
          // Any exception from the native call is logged at information level, and the extension
          // is then treated as not checked out.
          checkedOut = IsExtensionLicenseCheckedOut(50);
        }
        catch (Exception ex)
        {
          EventLog.Write(EventLog.EventType.Information, $"Error checking if Maritime Charting extension license is checked out. {ex.Message}");
          checkedOut = false;
        }

        return checkedOut;
      }
    }

    private void SubscribeToTOCEvents()
    {
      // Iterate through layers in the active map
      var lyrs = MapView.Active?.Map?.Layers.OfType<FeatureLayer>();
      foreach (FeatureLayer lyr in lyrs ?? Enumerable.Empty<FeatureLayer>())
      {
        // Members that are already subscribed are skipped, so repeated calls on map changes do not
        // subscribe a table twice.
        if (!_mapSubscriptions.ContainsKey(lyr))
        {
          Table tbl = lyr.GetTable();
          // Layers whose table cannot be obtained get no subscription.
          if (tbl != null)
          {
            SubscriptionToken token = RowCreatedEvent.Subscribe(OnRowCreatedAsync, tbl);
            _mapSubscriptions[lyr] = token;
          }
        }
      }

      // Iterate through standalone tables in active map
      var standaloneTables = MapView.Active?.Map?.StandaloneTables;
      foreach (StandaloneTable sTbl in standaloneTables ?? Enumerable.Empty<StandaloneTable>())
      {
        if (!_mapSubscriptions.ContainsKey(sTbl))
        {
          Table tbl = sTbl.GetTable();
          if (tbl != null)
          {
            SubscriptionToken token = RowCreatedEvent.Subscribe(OnRowCreatedAsync, tbl);
            _mapSubscriptions[sTbl] = token;
          }
        }
      }
    }

    internal void RefreshMaritimeDataPresentCondition()
    {
      // Both states are cleared first. They therefore stay off when there is no active map or when
      // no member matches.
      FrameworkApplication.State.Deactivate("esri_maritime_s101_data");
      FrameworkApplication.State.Deactivate("esri_maritime_s57_data");

      if (MapView.Active == null || MapView.Active.Map == null) { return; }
      bool s101Actived = false;
      bool s57Actived = false;

      // Iterate through all layers and standalone tables in the active map
      foreach (MapMember mbr in MapView.Active.Map.GetLayersAsFlattenedList())
      {
        // Because of the else-if, a member that matches as S-100 is not tested for S-57. Each
        // state is activated at most once per refresh, and the flags skip the geodatabase lookups
        // once a kind has been found.
        if (!s101Actived && IsMaritimeS100MapMember(mbr))
        {
          FrameworkApplication.State.Activate("esri_maritime_s101_data");
          s101Actived = true;
        }
        else if (!s57Actived && IsMaritimeS57MapMember(mbr))
        {
          FrameworkApplication.State.Activate("esri_maritime_s57_data");
          s57Actived = true;
        }
      }
    }

    /// <summary>
    /// Determines if the passed in map member is a S100 Catalog locally stored in the geodatabase
    /// </summary>
    internal bool IsMaritimeS100MapMember(MapMember _mapMember)
    {
      if (_mapMember == null)
        return false;

      // Check internal gdb for S100 Catalog-specific objects
      var table = (_mapMember as StandaloneTable)?.GetTable() ?? (_mapMember as FeatureLayer)?.GetTable();
      if (table == null)
        return false;

      bool isPresent = false;
      using (var dataSource = table.GetDatastore())
      {
        // Members whose datastore is not a geodatabase never count as S-100 data.
        if (!(dataSource is Geodatabase gdb))
          return false;

        var sqlSyntax = gdb.GetSQLSyntax();
        string qualifiedTableName = table.GetName();

        // Check for 'S100CodeMapping' table which exists in all S100 dbs
        var (owner, dbo, table_name) = sqlSyntax.ParseTableName(qualifiedTableName);
        string tableNameToQuery = sqlSyntax.QualifyTableName(owner, dbo, "S100CodeMapping");
        try
        {
          // GetDefinition throws when the table does not exist. The empty catch turns that into
          // isPresent staying false.
          var tableDefinition = gdb.GetDefinition<TableDefinition>(tableNameToQuery);
          tableDefinition.Dispose();
          isPresent = true;
        }
        catch (Exception)
        { }
      }
      return isPresent;
    }

    /// <summary>
    /// Determines if the passed in map member is an S57 layer locally stored in the geodatabase
    /// </summary>
    internal bool IsMaritimeS57MapMember(MapMember _mapMember)
    {
      if (_mapMember == null) { return false; }

      // Check internal gdb for S57-specific objects
      var table = (_mapMember as StandaloneTable)?.GetTable() ?? (_mapMember as FeatureLayer)?.GetTable();
      if (table == null)
        return false;

      bool isPresent = false;
      using (var dataSource = table.GetDatastore())
      {
        // Members whose datastore is not a geodatabase never count as S-57 data.
        if (!(dataSource is Geodatabase gdb))
          return false;

        var sqlSyntax = gdb.GetSQLSyntax();
        string qualifiedTableName = table.GetName();

        // Check for 'PLTS_FREL' class which exists in all S57 dbs within scope
        var (owner, dbo, table_name) = sqlSyntax.ParseTableName(qualifiedTableName);
        string tableNameToQuery = sqlSyntax.QualifyTableName(owner, dbo, "PLTS_FREL");
        try
        {
          // A missing class throws here, and that exception is read as "not S-57".
          var tableDefinition = gdb.GetDefinition<TableDefinition>(tableNameToQuery);
          tableDefinition.Dispose();
          isPresent = true;
        }
        catch (Exception)
        { }
      }
      return isPresent;
    }

    /// <summary>
    /// Called when the active map changes
    /// </summary>
    /// <param name="args"></param>
    internal void OnMapChange(ActiveMapViewChangedEventArgs args)
    {
      QueuedTask.Run(() =>
      {
        // The data-present states are refreshed before row subscriptions are added for the new
        // active map.
        RefreshMaritimeDataPresentCondition();
        SubscribeToTOCEvents();
      });
    }

    /// <summary>
    /// Called when a layer is added to an open map view, will determine if the layer is a S100 layer and 
    /// will activate the state to allow the display of the S10x button.
    /// </summary>
    /// <param name="args"></param>
    internal void OnLayersAdded(LayerEventsArgs args)
    {
      QueuedTask.Run(() =>
      {
        RefreshMaritimeDataPresentCondition();
        // Only feature layers receive row subscriptions. Other layer types are ignored.
        foreach (var item in args.Layers.OfType<FeatureLayer>())
        {
          // Subscribe to RowCreatedEvents for added layers
          SubscriptionToken token = RowCreatedEvent.Subscribe(OnRowCreatedAsync, item.GetTable());
          _mapSubscriptions[item] = token;
        }
      });
    }

    /// <summary>
    /// Called when a layer is removed from a maps Table Of Contents (TOC). This will check to see
    /// if any useful data is still present.
    /// </summary>
    /// <param name="args"></param>
    internal void OnLayersRemoved(LayerEventsArgs args)
    {
      QueuedTask.Run(() =>
      {
        RefreshMaritimeDataPresentCondition();
        foreach (var item in args.Layers)
        {
          // Only members that were subscribed have a token to release. Each member is removed from
          // the dictionary so it can be subscribed again if it is re-added.
          if (_mapSubscriptions.ContainsKey(item))
          {
            RowCreatedEvent.Unsubscribe(_mapSubscriptions[item]);
            _mapSubscriptions.Remove(item);
          }
        }
      });
    }

    /// <summary>
    /// Called when a table is added to an open map view, will determine if the table is a S100 table and 
    /// will activate the state to allow the display of the S10x button.
    /// </summary>
    /// <param name="args"></param>
    internal void OnTablesAdded(StandaloneTableEventArgs args)
    {
      QueuedTask.Run(() =>
      {
        RefreshMaritimeDataPresentCondition();
        foreach (var item in args.Tables)
        {
          // Subscribe to RowCreatedEvents for added tables
          SubscriptionToken token = RowCreatedEvent.Subscribe(OnRowCreatedAsync, item.GetTable());
          _mapSubscriptions[item] = token;
        }
      });
    }

    /// <summary>
    /// Called when a table is removed from a maps Table Of Contents (TOC). This will check to see
    /// if any useful data is still present.
    /// </summary>
    /// <param name="args"></param>
    internal void OnTablesRemoved(StandaloneTableEventArgs args)
    {
      QueuedTask.Run(() =>
      {
        RefreshMaritimeDataPresentCondition();
        foreach (var item in args.Tables)
        {
          if (_mapSubscriptions.ContainsKey(item))
          {
            RowCreatedEvent.Unsubscribe(_mapSubscriptions[item]);
            _mapSubscriptions.Remove(item);
          }
        }
      });
    }

    /// <summary>
    /// Called when map membership properties changed
    /// </summary>
    /// <param name="args"></param>
    internal void OnMapMemberPropertiesChange(MapMemberPropertiesChangedEventArgs args)
    {
      // Only a data source change can alter which kind of charting data a member points to. Other
      // property changes skip the refresh.
      if (args.EventHints.Contains(MapMemberEventHint.DataSource))
      {
        QueuedTask.Run(() =>
        {
          RefreshMaritimeDataPresentCondition();
        });
      }
    }

    /// <summary>
    /// Guid.Empty means no self-triggered Store() is in progress.
    /// </summary>
    private Guid _currentRowChangedGuid = Guid.Empty;
    /// <summary>
    /// Called when rows are created
    /// </summary>
    internal async void OnRowCreatedAsync(RowChangedEventArgs args)
    {
      //Skip if we just completed setting the below fields. We don't want to set it twice.
      if (_currentRowChangedGuid == args.Guid)
        return;

      // Row reads, row writes and Store() run inside QueuedTask.Run, so they happen on the MCT and
      // not on the thread that raised the event.
      await QueuedTask.Run(() =>
      {
        bool neededSetAttribute = false;

        //Initialize if not set
        int displayFieldIndex = args.Row.FindField("minimumDisplayScale");
        // FindField returns -1 when the row has no field of that name. Rows without the field are
        // left as they are.
        if (displayFieldIndex >= 0)
        {
          var value = args.Row[displayFieldIndex];
          // A field counts as already set only when its value's text parses as an int. A null
          // value, or any value whose text is not an integer, is replaced with the saved setting.
          if (value == null || !int.TryParse(value.ToString(), out _))
          {
            // MinimumDisplayScale can be null when the MinimumDisplayScaleIsNull setting is on,
            // and in that case null is written into the field.
            args.Row[displayFieldIndex] = _compScaleBand.MinimumDisplayScale;
            neededSetAttribute = true;
          }
        }

        displayFieldIndex = args.Row.FindField("maximumDisplayScale");
        if (displayFieldIndex >= 0)
        {
          var value = args.Row[displayFieldIndex];
          if (value == null || !int.TryParse(value.ToString(), out _))
          {
            args.Row[displayFieldIndex] = _compScaleBand.MaximumDisplayScale;
            neededSetAttribute = true;
          }
        }

        //S57 Compilation Scale
        displayFieldIndex = args.Row.FindField("PLTS_COMP_SCALE");
        if (displayFieldIndex >= 0)
        {
          var value = args.Row[displayFieldIndex];
          if (value == null || !int.TryParse(value.ToString(), out _))
          {
            // This uses the compilation scale loaded from settings in Initialize.
            args.Row[displayFieldIndex] = _s57CompScale.CompilationScale;
            neededSetAttribute = true;
          }
        }

        // Store() is called only when at least one field was filled, so rows that already carry
        // all three values are not stored again.
        if (neededSetAttribute)
        {
          // The guid is recorded before Store() because Store() raises RowCreatedEvent again for
          // the same edit. The guard at the top of this method then returns early instead of
          // filling the fields a second time. The guid is reset to Guid.Empty afterwards so that
          // the next created row is processed.
          _currentRowChangedGuid = args.Guid;
          args.Row.Store(); //We have to manually call store here because the modification to the field
                            //should be included in the row_created undo/redo.
          _currentRowChangedGuid = Guid.Empty;
        }
      });

    }

    internal static void OnClick_AssociationMgr()
    {
      AssociationManagerVM pane =
          FrameworkApplication.DockPaneManager.Find("esri_maritime_associationManagerDockPane") as AssociationManagerVM;

      // Find returns null when the dock pane cannot be located or is not of the expected
      // view-model type. In that case nothing is activated.
      if (pane != null)
        pane.Activate();
    }

    internal static void OnClick_RelationshipMgr()
    {
      RelationshipManagerVM pane =
          FrameworkApplication.DockPaneManager.Find("esri_maritime_relationshipManagerDockPane") as RelationshipManagerVM;

      if (pane != null)
        pane.Activate();
    }

  }
}
