using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Bathymetry.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Core;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;
using TableBase = ArcGIS.Core.Data.Table;
using Datastore = ArcGIS.Core.Data.Datastore;
using Dataset = ArcGIS.Core.Data.Dataset;
using CoreModule = ArcGIS.Desktop.Framework.Contracts.Module;

namespace ArcGIS.Desktop.Internal.Bathymetry
{
  public class BathymetryModule : CoreModule
  {
    #region Private Members
    private static BathymetryModule _thisModule = null;
    private Dictionary<string, bool> _mapLayerURI2IsBathymetry = new Dictionary<string, bool>();
    #endregion

    #region DLLImports
    [DllImport("UIFrameworkUtil.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.U1)]
    static extern bool IsExtensionLicenseCheckedOut(int extensionCode);
    #endregion

    private BathymetryModule() { }
    /// <summary>
    /// Retrieve the singleton instance to this module here
    /// </summary>
    internal static BathymetryModule CurrentModule
    {
      get
      {
        // The module is cached only once FindModule returns it. A null result is looked up again
        // on the next access.
        return _thisModule ?? (_thisModule = FrameworkApplication.FindModule("esri_bathymetry_bathymetryModule") as BathymetryModule);
      }
    }

    protected override bool Initialize()
    {
      if (!base.Initialize())
        return false;

      // refresh the Bathymetry licensing condition
      RefreshLicenseCondition();

      // BathymetryData state is set by checking for bathymetry data in the map/scene
      QueuedTask.Run(() => 
      {

        // set whether the active map is bathymetric (contains bathymetry data)
        RefreshBathymetryDataPresentCondition();

        // subscribe to map change events to check for bathy data on adding/removing a layer, changing active map
        LayersAddedEvent.Subscribe(OnLayersAdded, false);
        LayersRemovedEvent.Subscribe(OnLayersRemoved, false);
        StandaloneTablesAddedEvent.Subscribe(OnTablesAdded, false);
        StandaloneTablesRemovedEvent.Subscribe(OnTablesRemoved, false);
        ActiveMapViewChangedEvent.Subscribe(OnMapChange, false);

        // subscribe to map member props change events to check for source changes
        MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChange, false);
      });

      return true;
    }

    /// <summary>
    /// Called by Framework when ArcGIS Pro is closing
    /// </summary>
    protected override void Uninitialize()
    {
      // The license state is cleared so that commands bound to it turn off while shutting down.
      FrameworkApplication.State.Deactivate("esri_bathymetry_licenseCondition");
      LayersAddedEvent.Unsubscribe(OnLayersAdded);
      LayersRemovedEvent.Unsubscribe(OnLayersRemoved);
      StandaloneTablesAddedEvent.Unsubscribe(OnTablesAdded);
      StandaloneTablesRemovedEvent.Unsubscribe(OnTablesRemoved);
      ActiveMapViewChangedEvent.Unsubscribe(OnMapChange);
      MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertiesChange);
    }

    /// <summary>
    /// The framework calls this repeatedly. Re-reading the license here keeps the condition in step
    /// with license check-out changes made after startup.
    /// </summary>
    protected override void OnUpdate()
    {
      // if the license status has changed since we initialized, update the license condition
      RefreshLicenseCondition();
    }

    internal void RefreshBathymetryDataPresentCondition()
    {
      // The state is cleared first, so it stays off when there is no active map, or when no member
      // is bathymetric.
      FrameworkApplication.State.Deactivate("esri_bathymetry_data");

      // look for BIS in (the IsBathymetry prop of) all datasets in the data frame, activate if we find one
      if ((MapView.Active != null) && (MapView.Active.Map != null))
      {
        bool foundBIS = false;

        foreach (MapMember mapmember in MapView.Active.Map.GetLayersAsFlattenedList().Cast<MapMember>().Concat(MapView.Active.Map.GetStandaloneTablesAsFlattenedList()))
        {
          // The cache is keyed by the layer's project URI and lives across map switches. An entry
          // is dropped only when a member's data connection changes, so a stale entry can
          // otherwise outlive a source change.
          if (!_mapLayerURI2IsBathymetry.TryGetValue(mapmember.URI, out bool isBathy)) // URI is a URI to the layer in a project, not a path to a dataset
          {
            isBathy = IsBathymetryMapMember(mapmember);
            _mapLayerURI2IsBathymetry[mapmember.URI] = isBathy;
          }
          // The loop keeps going after a match so that every member gets cached. Only the first
          // match activates the state.
          if (!foundBIS && isBathy)
          {
            FrameworkApplication.State.Activate("esri_bathymetry_data");
            foundBIS = true;
          }
        }
      }
    }

    /// <summary>
    /// Neither task is awaited. The join setup and the draw order update are queued independently
    /// of each other, and each reports its own errors.
    /// </summary>
    internal void OnLayersAdded(LayerEventsArgs args)
    {
      // set up default joins between BIS source layers
      CreateBISJoinsAsync(args);

      //Moving Renderer Field sorting off of schema lock.
      SetCatalogLayerDrawOrder(args);

      // set whether the active map is bathymetric (contains bathymetry data)
      QueuedTask.Run(() =>
      {
        RefreshBathymetryDataPresentCondition();
      });
    }

    internal void OnLayersRemoved(LayerEventsArgs args)
    {
      // set whether the active map is bathymetric (contains bathymetry data)
      QueuedTask.Run(() =>
      {
        RefreshBathymetryDataPresentCondition();
      });
    }

    internal void OnTablesAdded(StandaloneTableEventArgs args)
    {
      // set whether the active map is bathymetric (contains bathymetry data)
      QueuedTask.Run(() =>
      {
        RefreshBathymetryDataPresentCondition();
      });
    }

    internal void OnTablesRemoved(StandaloneTableEventArgs args)
    {
      // set whether the active map is bathymetric (contains bathymetry data)
      QueuedTask.Run(() =>
      {
        RefreshBathymetryDataPresentCondition();
      });
    }

    internal void OnMapChange(ActiveMapViewChangedEventArgs args)
    {
      // set whether the active map is bathymetric (contains bathymetry data)
      QueuedTask.Run(() =>
      {
        RefreshBathymetryDataPresentCondition();
      });
    }

    internal void OnMapMemberPropertiesChange(MapMemberPropertiesChangedEventArgs args)
    {
      // Only data connection changes can alter whether a member is bathymetric. Other property
      // changes are ignored.
      if (args.EventHints.Contains(MapMemberEventHint.DataConnection))
      {
        QueuedTask.Run(() =>
        {
          // our cache of layers to isBathymetry needs to be cleared
          foreach (var changedMapMember in args.MapMembers)
            _mapLayerURI2IsBathymetry.Remove(changedMapMember.URI);

          RefreshBathymetryDataPresentCondition();
        });
      }
    }

    #region Internal static methods
    /// <summary>
    /// The method runs two passes. The first starts from newly added catalog layers and finds each
    /// one's BDI layer. The second starts from newly added BDI layers, to cover a catalog layer
    /// that was already in the map.
    /// </summary>
    internal async Task CreateBISJoinsAsync(LayerEventsArgs args)
    {
      try
      {
        // ToList takes a snapshot of the event's layers. The query is then filtered by name, and
        // only catalog layers whose name contains "BisCatalog" are considered.
        var bisCatalogLayers = from c in args.Layers.OfType<CatalogLayer>().ToList()
                               where c.Name.Contains("BisCatalog")
                               select c;

        var bisBDILayers = from m in args.Layers.OfType<MosaicLayer>().ToList()
                           where m.Name.Contains("BisBDI")
                           select m;

        // Add a join between the associated BIS and BDI layers:

        await QueuedTask.Run(() =>
          {
            foreach (var bisCatalogLayer in bisCatalogLayers)
            {
              // find this CML's BDI
              using var bdiRaster = BathymetryUtilities.GetBisBDI(bisCatalogLayer);
              if (bdiRaster == null)
                continue;

              // find the BDI layer
              using (var geodatabase = bdiRaster.GetDatastore() as Geodatabase)
              {
                if (geodatabase == null)
                  continue;
                // This return leaves the whole queued lambda, so the second pass over the BDI
                // layers is skipped as well.
                if (MapView.Active == null)
                  return;
                // A BDI layer matches only if it sits under the same parent as the catalog layer
                // and its footprint table lives in the same geodatabase as the catalog's BDI
                // raster. Geodatabases are compared by Handle.
                var bisBDILayer = (from m in MapView.Active.Map.GetLayersAsFlattenedList().OfType<MosaicLayer>()
                                   where m.Parent == bisCatalogLayer.Parent
                                   where IsFootprintInGeodatabase(m, geodatabase)
                                   select m)?.FirstOrDefault();
                if (bisBDILayer == null)
                  continue;

                using var bisCatalog = bisCatalogLayer.GetCatalogDataset();
                if (bisCatalog == null)
                  continue;
                using var definition = bisCatalog.GetDefinition();
                if (definition == null)
                  continue;
                // The GlobalID field is matched case-insensitively by upper-casing both sides.
                var catalogIDField = definition.GetFields()
                                        ?.Where(f => f.Name.ToUpper().Equals("GlobalID".ToUpper()))
                                        ?.FirstOrDefault();
                if (catalogIDField == null)
                  continue;

                using var footprintClass = bisBDILayer.GetFootprintLayer()?.GetTable();
                if (footprintClass == null)
                  continue;
                using var footprintDefinition = footprintClass.GetDefinition();
                var bisDatasetIDField = footprintDefinition?.GetFields()
                                            ?.Where(f => f.Name.ToUpper().Equals("BisDatasetId".ToUpper()))
                                            ?.FirstOrDefault();
                if (bisDatasetIDField == null)
                  continue;

                // Note: if a join is added via GP, it does not persist on .lyrx save/reload
                var param = Geoprocessing.MakeValueArray(bisBDILayer, bisDatasetIDField, bisCatalogLayer, catalogIDField);
                if (param != null)
                {
                  // The tool is started without being awaited. Any failure in the join is not seen
                  // by the surrounding catch.
                  Geoprocessing.ExecuteToolAsync("management.AddJoin", param);
                  // track BDI layers we've already added joins to
                  bisBDILayers = bisBDILayers.Where(l => l != bisBDILayer);
                }
              }
            }

            // Check all BDI layers for the following potential issue:
            // BDI was created as a Mosaic Dataset previously, and just updated to Raster Mosaic Catalog by this update
            // Need to add the join here since BDI layer was added before the BIS layer was added
            foreach (var bisBDILayer in bisBDILayers)
            {
              // A null result means this BDI layer has no linked catalog, and it is skipped.
              using var bisCatalog = BathymetryUtilities.GetBisCatalog(bisBDILayer);
              if (bisCatalog == null)
                continue;

              // find the BIS layer
              var bisCatalogLayer = (from c in MapView.Active?.Map?.GetLayersAsFlattenedList().OfType<CatalogLayer>() ?? Enumerable.Empty<CatalogLayer>()
                                     where c.Parent == bisBDILayer.Parent
                                        && c.GetPath() == bisCatalog.GetPath()
                                     select c)?.FirstOrDefault();
              if (bisCatalogLayer == null)
                continue;

              using (var catalogDataset = bisCatalogLayer.GetCatalogDataset())
              {
                if (catalogDataset == null)
                  continue;

                using (var definition = catalogDataset.GetDefinition())
                {
                  if (definition == null)
                    continue;

                  var catalogIDField = definition.GetFields()
                                          ?.Where(f => f.Name.ToUpper().Equals("GlobalID".ToUpper()))
                                          ?.FirstOrDefault();
                  if (catalogIDField == null)
                    continue;

                  using (var footprintClass = bisBDILayer.GetFootprintLayer()?.GetTable())
                  {
                    if (footprintClass == null)
                      continue;

                    using var footprintDefinition = footprintClass.GetDefinition();
                    var bisDatasetIDField = footprintDefinition?.GetFields()
                                            ?.Where(f => f.Name.ToUpper().Equals("BisDatasetId".ToUpper()))
                                            ?.FirstOrDefault();
                    if (bisDatasetIDField == null)
                      continue;

                    // Note: if a join is added via GP, it does not persist on .lyrx save/reload
                    var param = Geoprocessing.MakeValueArray(bisBDILayer, bisDatasetIDField, bisCatalogLayer, catalogIDField);
                    if (param != null)
                    {
                      Geoprocessing.ExecuteToolAsync("management.AddJoin", param);
                    }
                  }
                }
              }
            }
          }
        );
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message ?? "", "Bathymetry Error");
        EventLog.Write(EventLog.EventType.Error, $"BATHYMETRY / (CreateBISJoinsAsync) : {ex.Message}");
      }
    }
    
    private static bool IsFootprintInGeodatabase(MosaicLayer layer, Geodatabase geodatabase)
    {
      using (var footprintTable = layer.GetFootprintLayer()?.GetTable())
      using (var datastore = footprintTable?.GetDatastore())
      {
        return (datastore as Geodatabase)?.Handle == geodatabase.Handle;
      }
    }

    /// <summary>
    /// The method forces the "cd_draworder" sort field on each new BIS catalog layer's feature
    /// sublayer to ascending.
    /// </summary>
    internal async Task SetCatalogLayerDrawOrder(LayerEventsArgs args)
    {
      try
      {
        var bisCatalogLayers = from c in args.Layers.OfType<CatalogLayer>().ToList()
                               where c.Name.Contains("BisCatalog")
                               select c;

        await QueuedTask.Run(() =>
        {
          foreach (var bisCatalogLayer in bisCatalogLayers)
          {
            // Only the first sublayer of the catalog layer is examined, and it must be a feature
            // layer.
            if (!(bisCatalogLayer?.Layers[0] is FeatureLayer basicFeatureLayer))
              continue;

            // Retrieve the CIM definition of the layer
            if (!(basicFeatureLayer.GetDefinition() is CIMFeatureLayer cim))
              continue;

            // Layers with no sort infos are left untouched.
            if (cim.FeatureSortInfos != null && cim.FeatureSortInfos.Length != 0)
            {
              CIMFeatureSortInfo[] featureSortInfos = cim.FeatureSortInfos;
              foreach (var featureSortInfo in featureSortInfos)
              {
                // The match is case-sensitive and exact. Any other sort field keeps its direction.
                if (featureSortInfo.FieldName.Equals("cd_draworder"))
                {
                  featureSortInfo.SortDirection = SortOrderType.Ascending;
                }
              }
              // Need to apply this only once.
              cim.FeatureSortInfos = featureSortInfos;
              basicFeatureLayer.SetDefinition(cim);
            }
          }
        });
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message ?? "", "Bathymetry Error");
        EventLog.Write(EventLog.EventType.Error, $"BATHYMETRY / (SetCatalogLayerDrawOrder) : {ex.Message}");
      }
    }
    #endregion Internal static methods

    #region Internal static function
    private void RefreshLicenseCondition()
    {
      if (!IsLicensed)
        FrameworkApplication.State.Deactivate("esri_bathymetry_licenseCondition");
      else
        FrameworkApplication.State.Activate("esri_bathymetry_licenseCondition");
    }

    internal static bool IsLicensed
    {
      get
      {
        bool license = false;
        try
        {
          // Any exception from the native call, such as the DLL or entry point not being found, is
          // logged and treated as unlicensed.
          license = IsExtensionLicenseCheckedOut(69);  // new extension enum added on v3.0.0 - 69 
        }
        catch (Exception ex)
        {
          EventLog.Write(EventLog.EventType.Error, $"Error checking if Bathymetry extension license is checked out. {ex.Message}");
          license = false;
        }
        return license;
      }
    }

    /// <summary>
    /// The method returns true only when the member's geodatabase holds a BisDetails table next to
    /// the member's own table.
    /// </summary>
    internal bool IsBathymetryMapMember(MapMember _mapMember)
    {
      if (_mapMember == null)
        return false;

      // The table is taken from a standalone table, then a feature layer, then a mosaic layer's
      // footprint. Catalog layers are checked through their catalog dataset instead.
      var table = (_mapMember as StandaloneTable)?.GetTable()
        ?? (_mapMember as BasicFeatureLayer)?.GetTable()
        ?? (_mapMember as MosaicLayer)?.GetFootprintLayer()?.GetTable();
      var catalogDataset = (_mapMember as CatalogLayer)?.GetCatalogDataset();

      if (table == null && catalogDataset == null)
        return false;

      bool hasBisDetails = false;

      if (table != null || catalogDataset != null)
      {
        try
        {
          using (var geodatabase = table?.GetDatastore() as Geodatabase ?? catalogDataset?.GetDatastore() as Geodatabase)
          {
            if (geodatabase != null)
            {
              var sqlSynax = geodatabase.GetSQLSyntax();
              // BisDetails is qualified with the same catalog and owner as the member's own table.
              // That way the lookup targets the schema that holds the member.
              var (catalog, owner, _) = sqlSynax.ParseTableName(table?.GetName() ?? catalogDataset?.GetName());
              var bisDetailsName = sqlSynax.QualifyTableName(catalog, owner, "BisDetails");

              // try to get the BisDetails table
              using (var _ = geodatabase.GetDefinition<TableDefinition>(bisDetailsName))
              {
                hasBisDetails = true;
              }
            }
          }
        }
        catch
        {
        }
        finally
        {
          table?.Dispose();
          catalogDataset?.Dispose();
        }
      }

      return hasBisDetails;
    }

    /// <summary>
    /// Programmatically activate the Explore dockpane from any context
    /// e.g. Project contextmenu, "Add command"
    /// </summary>
    internal static void OnClick_ExploreBathymetry()
    {
      (FrameworkApplication.DockPaneManager.Find("esri_bathymetry_exploreBathymetryDockPane") as ExploreBathymetryVM)?.Activate();
    }

    internal static void OnClick_AddDataToCompose()
    {
      try
      {
        // find the explore and compose panes, both must be present to do this
        var pane1 = FrameworkApplication.DockPaneManager.Find("esri_bathymetry_exploreBathymetryDockPane");
        var pane2 = FrameworkApplication.DockPaneManager.Find("esri_bathymetry_composeSurfaceDockPane");
        // Both panes must exist. The compose pane receives the explore pane's filter.
        if (pane1 == null || pane2 == null)
        {
          EventLog.Write(EventLog.EventType.Error, $"BATHYMETRY / (OnClick_AddDataToCompose) : Error finding relevant dock panes");
          return;
        }

        var explore = pane1 as ExploreBathymetryVM;
        var compose = pane2 as ComposeSurfaceVM;

        // the selected bis in the explore control needs to be the same bis selected in the compose control, that is what we use for filtering
        if (compose.m_activeBISSource == null || explore.m_activeBISSource == null) return;

        // The BIS sources are compared by Handle. The explore filter applies only to the same
        // source the compose pane has open.
        if (compose.m_activeBISSource.Handle == explore.m_activeBISSource.Handle)
        {
          // the explore control filter for the selected bis needs to be pulled and applied to the compose control
          var result = explore.GetLastAppliedFilterClause(compose.m_activeBISSource);
          compose.PullSubsetsFromExplore(result);
          compose?.Activate();
        }
        else
        {
          MessageBox.Show($"Mismatch between active BIS", "Bathymetry Error");
          EventLog.Write(EventLog.EventType.Error, $"BATHYMETRY / (OnClick_AddDataToCompose) : Mismatch between active BIS");
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message ?? "", "Bathymetry Error");
        EventLog.Write(EventLog.EventType.Error, $"BATHYMETRY / (OnClick_AddDataToCompose) : {ex.Message}");
      }
    }

    internal static void OnClick_ComposeSurface()
    {
      (FrameworkApplication.DockPaneManager.Find("esri_bathymetry_composeSurfaceDockPane") as ComposeSurfaceVM)?.Activate();
    }

    internal static void OnClick_RemoveModel()
    {
      // The compose pane is activated before the model removal starts, and the removal is not
      // awaited.
      var pane = FrameworkApplication.DockPaneManager.Find("esri_bathymetry_composeSurfaceDockPane");
      (pane as ComposeSurfaceVM)?.Activate();
      if (pane is ComposeSurfaceVM vm)
        vm.RemoveModelAsync();
    }

    #endregion

  }
}
