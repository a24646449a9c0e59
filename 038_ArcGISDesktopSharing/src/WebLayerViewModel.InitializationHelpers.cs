/*
 * Initialization helpers for the web layer sharing view model. Each helper sets a group of flags,
 * manifests and display fields from one source: the active map, the table of contents selection, a
 * configured service item or the signed-in portal. SetInputParams and SetMapView store the
 * caller's options and the current map, which the other helpers then read through ConfigOnly,
 * SelectionOnly, Overwrite, _configServiceItemVM and _activeMap. The InitServiceType helpers copy
 * a configured service's manifest into the matching manifest field and return the service type to
 * request. The scene and 3D tiles helpers switch the service-type booleans before awaiting
 * GetManifest. Layer and table lists are rebuilt under the _locks lock, and portal capability
 * checks compare DockPaneVM.PortalVersion against fixed version thresholds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Portal;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Sharing.Properties;
using ESRI.ArcGIS.ItemIndex;
using Version = System.Version;

namespace ArcGIS.Desktop.Sharing
{
  internal partial class WebLayerViewModel : PackageViewModelBase, ArcGIS.Desktop.Internal.Framework.Utilities.IMultiSelectTreeViewModel
  {
    /// <summary>
    /// Configures a by-reference scene service: the by-ref feature option is enabled and the
    /// manifest is requested for a full server, using the current server connection ID and the
    /// subtype from ServiceSubType.
    /// </summary>
    private async Task InitSceneServiceByRef()
    {
      // The two copy flags are set opposite to each other here; Init3DTileService sets the same
      // pair the other way round.
      _avoidCopyingData = true;
      _copyingData = false;
      _enableByRefFeature = true;
      this._selectedLayerType = SharingLayerTypeOption.SharingLayerType_Scene_ByRef;
      await GetManifest( eSVCServiceType.SceneServer, ServiceSubType(), GISClient.esriSVCServerType.esriSVCServerType_FullServer, GetServerConnectionID(), "");
    }

    /// <summary>
    /// Turns the scene flag on and the other listed service-type flags off. It then records whether
    /// the first layer item is a scene layer package, and its size. LayerItems must hold at least
    /// one item, since index 0 is read without a check.
    /// </summary>
    private void InitSceneServiceCheckBoxes()
    {
      this.IsScene = true;
      _sceneService = true;
      _hostedTileService = false;
      _vectorTileService = false;
      _featureService = false;
      _dynamicMapService = false;
      _enableByRefFeature = false;
      // Item1 is the package test result and Item2 the file size; they are copied into IsShareSLPK
      // and SLPKFileSize.
      Tuple<bool, long> t = SharingUtilities.IsSLPKLayer(LayerItems[0].Layer);
      IsShareSLPK = t.Item1;
      SLPKFileSize = t.Item2;
    }

    /// <summary>
    /// Sets up a 3D tiles service: copying is enabled and the other service flags are cleared. The
    /// subtype is then checked from the first layer and the manifest is requested for a lightweight
    /// online server with connection ID 0. Last, the portal's 3D tiles support is checked.
    /// Check3DTilesSubType is awaited before GetServiceSubType is evaluated for the manifest call.
    /// </summary>
    private async Task Init3DTileService()
    {
      this.IsScene = true;
      _avoidCopyingData = false;
      _copyingData = true;

      _sceneService = false;
      _hostedTileService = false;
      _vectorTileService = false;
      _featureService = false;
      _dynamicMapService = false;

      this.Tiles3DService = true;

      _selectedLayerType = SharingLayerTypeOption.SharingLayerType_3DTiles;

      await Check3DTilesSubType(LayerItems[0].Layer);

      await GetManifest(eSVCServiceType.Tiles3DServer, GetServiceSubType(), GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline, 0, "");

      await DockPaneVM.CheckIsPortalSupport3DTiles();
    }

    /// <summary>
    /// Virtual hook with an empty body; a derived view model can override it to apply a configured
    /// service item.
    /// </summary>
    internal virtual void InitService(ServiceItemViewModel serviceItem)
    {

    }

    /// <summary>
    /// Resets the pane for a new share: the name warning is hidden, upload online is chosen instead
    /// of saving locally, and the current signed-in user and organization are recorded.
    /// </summary>
    private void InitPaneProperties()
    {
      ValidName = Visibility.Collapsed;
      UploadOnline = true;
      SaveLocal = false;
      _previousUser = DockPaneVM.SignedUserName;
      _previousUserOrg = DockPaneVM.OrganizationName;
    }

    /// <summary>
    /// Default area of interest: use the map extent and hide the area-of-interest warning.
    /// </summary>
    private void InitAOIVisibility()
    {
      _extentOption = ExtentOption.UseMapExtent;
      _validAreaofInterest = Visibility.Collapsed;
    }

    /// <summary>
    /// Restores the area-of-interest choice saved in a dynamic map service's initial cache levels.
    /// It returns early, leaving the extent option untouched, when the service is not a dynamic map
    /// service or when the manifest, the service manifest or InitCacheLevels is null.
    /// </summary>
    private void InitConfigOnlyAOIVisibility()
    {
      if (!DynamicMapService)
        return;
      var curManifest = GetCurrentManifest();
      if (curManifest == null)
        return;
      var svcManifest = curManifest.GetSVCManifest();
      if (svcManifest == null || svcManifest.InitCacheLevels == null)
        return;

      // The defaults are applied again first, so an empty ExtentsSourceFeatureClass ends with the
      // map extent.
      _extentOption = ExtentOption.UseMapExtent;
      _validAreaofInterest = Visibility.Collapsed;
      if (!string.IsNullOrEmpty(svcManifest.InitCacheLevels.ExtentsSourceFeatureClass))
      {
        // Looks for a list entry whose KeyValue equals the saved feature class. If none exists, a
        // new entry is created with the saved value as both arguments and appended, so the
        // selection always points at a list member.
        AreaofInterestSelectedItem = AreaOfInterestList.Find(x => x.KeyValue == svcManifest.InitCacheLevels.ExtentsSourceFeatureClass);
        if (AreaofInterestSelectedItem == null)
        {
          AreaofInterestSelectedItem = new SelectionItemViewMode(svcManifest.InitCacheLevels.ExtentsSourceFeatureClass, svcManifest.InitCacheLevels.ExtentsSourceFeatureClass);
          AreaOfInterestList.Add(AreaofInterestSelectedItem);
        }
        // A saved feature class switches the option to AreaOfInterest, and
        // UpdateValidAOICacheWarning then refreshes the warning for that choice.
        _extentOption = ExtentOption.AreaOfInterest;
        _validAreaofInterest = Visibility.Collapsed;
        UpdateValidAOICacheWarning();
      }
    }

    /// <summary>
    /// Sets DisplayName, Title, Summary and tags for a new share; SDCX packages skip all of it. The
    /// name comes from the first selected layer or the active map, and only when sharing a map or a
    /// single layer without overwriting. The title depends on overwrite, saving a service
    /// definition and the selection count. Item info is read asynchronously from the same source as
    /// the name.
    /// </summary>
    private async Task SetDisplayTitles(bool sharingMapOrSingleLayer)
    {
      if (GetPackageType() == esriPackageType.esriPackageType_SDCX)
        return;

      if (sharingMapOrSingleLayer)
      {
        if (!Overwrite)
        {
          // With a selection, the first layer's name is used; otherwise the active map's name.
          // UpdateFileName gets the same two flags in both branches.
          DisplayName = SelectionOnly && LayerItems.Count > 0 ?
              SharingUtilities.UpdateFileName(LayerItems[0].Layer.Name,true,false) :
              SharingUtilities.UpdateFileName(_activeMap?.Name,true,false);
        }
        // Falls back to "Default" when the name is empty. This also applies when overwriting,
        // because the check sits outside the Overwrite branch.
        if (DisplayName.Length == 0)
        {
          DisplayName = "Default";
        }
      }

      // Overwriting shows the name of the item being replaced, and the item info lookup below is
      // skipped.
      if (Overwrite)
        Title = string.Format(Resources.OverwriteWebLayerTitleFormat, OverwriteDisplayName);
      else
      {

        if (SaveServiceDefinition)
        {
          // Selection titles differ for one layer item versus several; a whole-map title is
          // formatted with the map name.
          Title = SelectionOnly ?
            (LayerItems.Count > 1) ? Resources.StageMultiSelectionWeLayerTitle :
                                         Resources.StageSingleSelectionWeLayerTitle :
                                        string.Format(Resources.StageWebLayerTitle, _activeMap?.Name);
        }
        else
        {
          Title = SelectionOnly ?
            (LayerItems.Count > 1) ? Resources.SharingMultiSelectionWeLayerTitle :
                                         Resources.SharingSingleSelectionWeLayerTitle :
                                        string.Format(Resources.SharingWebLayerTitle, _activeMap?.Name);
        }
        
        // Item info is fetched even when not sharing a map or a single layer, but it is applied
        // only when sharingMapOrSingleLayer is true.
        var itemValue = SelectionOnly && LayerItems.Count > 0 ?
            await ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetItemInfoValueForSharingAsync(LayerItems[0].Layer.URI) :
            await ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetItemInfoValueForSharingAsync(_activeMap?.URI);

        if (itemValue.HasValue && sharingMapOrSingleLayer)
        {
          // A null snippet becomes an empty summary.
          Summary = (itemValue.Value.snippet == null ? string.Empty : itemValue.Value.snippet);
          SetTags(itemValue.Value.tags);
        }
      }
    }

    /// <summary>
    /// True for a whole map, or for a selection of exactly one layer item. Example: selectionOnly
    /// true with two LayerItems gives false; selectionOnly false gives true whatever the list
    /// holds.
    /// </summary>
    private bool IsMapOrSingleLayer(bool selectionOnly)
    {
      return !selectionOnly ||
        (selectionOnly && LayerItems != null && LayerItems.Count() == 1);
    }

    /// <summary>
    /// Picks a default service type when no manifest path has been recorded yet and the data is not
    /// an image service. Feature server is chosen when ShowSDSFeatureService is set. Otherwise a
    /// portal at version 3.10 or later gets MapServer with defaultToMapImage true. In every other
    /// case both ref arguments keep the caller's values.
    /// </summary>
    internal void DefaultToMILByRef(ref eSVCServiceType serviceType, ref bool defaultToMapImage, bool imageService)
    {
      if (imageService)
        return;

      if (string.IsNullOrWhiteSpace(_manifestPath))
      {
        if (ShowSDSFeatureService)
        {
          serviceType = eSVCServiceType.FeatureServer;
          defaultToMapImage = false;
        }
        else
        {
          if (DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("3.10"))
          {
            serviceType = eSVCServiceType.MapServer;
            defaultToMapImage = true;
          }
        }
      }
    }

    /// <summary>
    /// Applies a configured map image layer: the type is MapServer, the manifest goes into
    /// _dynamicManifest and the edit flag is returned. Cached services also restore their tiling
    /// scheme choice before InitSelectedTilingScheme runs. The federated server is the valid entry
    /// whose Index matches the service's connection ID, or null when none matches.
    /// </summary>
    private void InitServiceItemTypeMapImageLayer(ServiceItemViewModel configService, out eSVCServiceType serviceType, out bool editableMapImage)
    {
      serviceType = eSVCServiceType.MapServer;
      _dynamicManifest = configService.ServiceManifest;
      editableMapImage = configService.IsEdit;
      if (configService.IsCached)
      {
        IsTilingSchemeSameAsService = configService.IsTilingSchemeSameAsService;
        TilingSchemeSourceName = configService.TilingSchemeSourceName;
        InitSelectedTilingScheme();
      }

      _selectedFederatedServer = ValidFederatedServerInfos.FirstOrDefault(x => x.Index == configService.ConnectionID);
    }

    /// <summary>
    /// Applies a configured elevation layer as an image server with the LERC subtype. The tiling
    /// scheme fields are set before InitSelectedTilingScheme runs at the end. The LERC tolerance
    /// and the copy flag are read from the stored manifest, so ServiceManifest and its cache schema
    /// must be present.
    /// </summary>
    private void InitServiceTypeElevationServiceLayer(ServiceItemViewModel configService, out eSVCServiceType serviceType, out string serviceSubType)
    {
      serviceType = eSVCServiceType.ImageServer;
      serviceSubType = "ImageServiceLERC";
      _elevationManifest = configService.ServiceManifest;
      IsTilingSchemeSameAsService = configService.IsTilingSchemeSameAsService;
      TilingSchemeSourceName = configService.TilingSchemeSourceName;

      _selectedFederatedServer = ValidFederatedServerInfos.FirstOrDefault(x => x.Index == configService.ConnectionID);
      _lercTolerance = _elevationManifest.GetSVCManifest().CacheSchema.TileImageInfo.LERCError;
      _avoidCopyingData = _elevationManifest.GetByReferenceFlag();
      _elevationService = true;
      InitSelectedTilingScheme();
    }

    /// <summary>
    /// Applies a configured web scene layer; by-reference is chosen only when the service is both
    /// marked by-reference and supports it. Otherwise the by-value path stores the manifest as the
    /// feature manifest, sets the two cache build options as opposites and reads the tile cache
    /// path. Both paths then refresh the layer item configs and the feature service configuration.
    /// </summary>
    private eSVCServiceType InitServiceTypeWebSceneLayer(ServiceItemViewModel configService)
    {
      eSVCServiceType serviceType = eSVCServiceType.SceneServer;
      SceneOnly = true;
      if (configService.IsByRefSceneService && configService.IsByRefSceneSupported)
      {
        _selectedLayerType = SharingLayerTypeOption.SharingLayerType_Scene_ByRef;
        _dynamicManifest = configService.ServiceManifest;
        _avoidCopyingData = true;
      }
      else
      {
        _selectedLayerType = SharingLayerTypeOption.SharingLayerType_Scene_ByValue;
        _featureManifest = configService.ServiceManifest;
        _avoidCopyingData = false;
        ManualBuildSceneCache = configService.ManualBuildSceneCache;
        AutoBuildSceneCache = !configService.ManualBuildSceneCache;
        GetTileCachePath(_featureManifest);
      }
      UpdateWebMapLayerItemConfigs(false);
      InitialFSConfiguration();
      return serviceType;
    }

    /// <summary>
    /// Applies a configured vector tile layer: it stores the manifest and restores the tiling
    /// scheme fields and cache path, then initializes the selected tiling scheme from them.
    /// </summary>
    private eSVCServiceType InitServiceTypeVectorTileServiceLayer(ServiceItemViewModel configService)
    {
      _vectorTileService = true;
      eSVCServiceType serviceType = eSVCServiceType.VectorTileServer;
      _vectorTileManifest = configService.ServiceManifest;
      IsTilingSchemeSameAsService = configService.IsTilingSchemeSameAsService;
      TilingSchemeSourceName = configService.TilingSchemeSourceName;
      GetTileCachePath(_vectorTileManifest);
      InitSelectedTilingScheme();
      return serviceType;
    }

    /// <summary>
    /// Applies a configured hosted tile layer. It returns MapServer as the service type while
    /// setting the hosted tile flag and layer type. The tiling scheme fields are set before
    /// InitSelectedTilingScheme reads them.
    /// </summary>
    private eSVCServiceType InitServiceTypeWebTileLayer(ServiceItemViewModel configService)
    {
      eSVCServiceType serviceType = eSVCServiceType.MapServer;
      _tileManifest = configService.ServiceManifest;
      IsTilingSchemeSameAsService = configService.IsTilingSchemeSameAsService;
      TilingSchemeSourceName = configService.TilingSchemeSourceName;
      GetTileCachePath(_tileManifest);
      _hostedTileService = true;
      this._selectedLayerType = SharingLayerTypeOption.SharingLayerType_Host_Tile;
      InitSelectedTilingScheme();

      return serviceType;
    }

    /// <summary>
    /// Applies a configured feature layer by storing its manifest and rebuilding the feature
    /// service configuration from it.
    /// </summary>
    private eSVCServiceType InitServiceTypeWebFeatureLayer(ServiceItemViewModel configService)
    {
      eSVCServiceType serviceType = eSVCServiceType.FeatureServer;
      _featureManifest = configService.ServiceManifest;
      InitialFSConfiguration();
      return serviceType;
    }

    private void Set_ManifestPath(ServiceItemViewModel configService)
    {
      _manifestPath = configService.ManifestPath;

    }

    /// <summary>
    /// Copies the name, folders and title from a configured service, then the summary and tags from
    /// its service manifest when one exists. An open portal folder dropdown is closed after its
    /// index changes.
    /// </summary>
    private void SetItemDetails(ServiceItemViewModel configService)
    {
      DisplayName = configService.Name;
      PortalFolderDisplayName = configService.PortalFolder;
      PortalFolderSelectedIndex = configService.PortalFolderSelectedIndex;
      if (PortalFolderIsDropDownOpen)
        PortalFolderIsDropDownOpen = false;

      ServerFolderDisplayName = configService.ServerFolder;
      ServerFolderSelectedIndex = configService.ServerFolderSelectedIndex;
      Title = string.Format(Resources.ConfigTitleFormat, configService.Name);

      var svcManifest = configService.ServiceManifest.GetSVCManifest();
      if (svcManifest != null)
      {
        Summary = svcManifest.ItemInfo.Snippet;
        // The tags array is joined with commas because SetTags takes a single string, the same
        // form SetDisplayTitles passes.
        if (svcManifest.ItemInfo.Tags != null)
          SetTags(String.Join(",", svcManifest.ItemInfo.Tags));
      }
    }

    /// <summary>
    /// Returns true when overwriting must be refused, after showing one error message for the first
    /// check that fails. The checks are: a read-only portal, a portal that cannot publish or has no
    /// federated servers, and an account without the publishing role. Returns false with no dialog
    /// when all checks pass.
    /// </summary>
    private bool CheckOverwritePortalVersion()
    {
      bool flagportal = false;

      if (DockPaneVM.IsPortal &&
          DockPaneVM.IsReadOnlyPortal)
      {
        ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(Resources.ReadOnlyPortalTooltip, global::ArcGIS.Desktop.Sharing.Properties.Resources.OverwriteWebLayerCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        flagportal = true;
      }
      else if (((!DockPaneVM.IsPortal || (DockPaneVM.IsPortal && DockPaneVM.PortalVersion < new Version("3.10"))) && !DockPaneVM.IsPublishSupportedPortal) ||
               (DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("3.10") && DockPaneVM.FederatedServerInfos.Count == 0))
      {
        // This message covers two cases. One is a non-portal, or a portal below 3.10, that does
        // not support publishing. The other is a portal at 3.10 or later with an empty federated
        // server list.
        ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(Resources.PortalNotSupportOverwrite, global::ArcGIS.Desktop.Sharing.Properties.Resources.OverwriteWebLayerCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        flagportal = true;
      }
      else if (!DockPaneVM.HasPublishRole)
      {
        ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(Resources.NoPublishingPrivilegesAccountMessage, global::ArcGIS.Desktop.Sharing.Properties.Resources.OverwriteWebLayerCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        flagportal = true;
      }

      return flagportal;
    }

    /// <summary>
    /// Switches to ImageServer only when imageService is true: LERC data gets the ImageServiceLERC
    /// subtype and other imagery an empty subtype. Otherwise the ref arguments keep their values.
    /// </summary>
    private static void SetImageServiceServiceType(bool imageService, bool isLERC, ref eSVCServiceType serviceType, ref string serviceSubType)
    {
      if (!imageService)
        return;

      serviceType = eSVCServiceType.ImageServer;
      serviceSubType = isLERC ? "ImageServiceLERC" : "";
    }

    /// <summary>
    /// The filter string passed to UpdateValidFederateServerInfo depends on two things: whether the
    /// data is imagery (including a configure-only elevation layer) and whether _hasMosaic is set.
    /// </summary>
    private async Task SetSelectedFederatedServer(bool configOnly, bool imageService)
    {
      if (imageService || (configOnly && _configServiceItemVM != null && _configServiceItemVM.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer)) // configOnly and Elevation Layer (image service)
        UpdateValidFederateServerInfo(_hasMosaic ? "ImageServer" : "MapServer|ImageServer");
      else
        UpdateValidFederateServerInfo(_hasMosaic ? "MapServer;ImageServer" : "MapServer");
      // A configure-only share with a positive connection ID keeps its own server. Otherwise the
      // hosted server is preferred, and the first valid server is used when neither is found. The
      // selection stays null only if the valid list is empty.
      if (configOnly && _configServiceItemVM.ConnectionID > 0)
      {
        _selectedFederatedServer = ValidFederatedServerInfos.FirstOrDefault(x => x.Index == _configServiceItemVM.ConnectionID);
      }
      else
        _selectedFederatedServer = ValidFederatedServerInfos.FirstOrDefault(x => x.IsHosted);

      if (_selectedFederatedServer == null && ValidFederatedServerInfos.Count > 0)
        _selectedFederatedServer = ValidFederatedServerInfos[0];
    }

    /// <summary>
    /// Derives the display name and title for sharing raster data from _rasterDataPath; it is
    /// skipped when overwriting or when ShowLayerImageService is set. Name order: the elevation
    /// layer name for LERC data, then the item title. A path containing .acs\ then overrides both
    /// with its file name. With no name so far, a pipe-separated path takes its first part.
    /// Example: "x|y" gives "x".
    /// </summary>
    private async Task SetImageServiceProps(bool isLERC)
    {
      if (Overwrite || ShowLayerImageService)
        return;

      DisplayName = "Default";
      string initName = string.Empty;
      //Check if this is elevation LERC
      if (isLERC)
      {
        initName = await GetElevationLayerName(_rasterDataPath);
      }
      var imageValue = await ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetItemInfoValueForSharingAsync(_rasterDataPath);
      if (imageValue.HasValue)
      {
        if (string.IsNullOrEmpty(initName))
          initName = imageValue.Value.title;
        // _hasMosaic is set here only when item info is available; SetSelectedFederatedServer uses
        // it to choose the server filter.
        _hasMosaic = (imageValue.Value.type == "Mosaic Dataset");
      }

      if (_rasterDataPath.Contains(@".acs\"))
      {
        initName = Path.GetFileNameWithoutExtension(_rasterDataPath);
      }
      else if (string.IsNullOrEmpty(initName))
      {
        string[] paths = _rasterDataPath.Split('|');
        if (paths != null && paths.Count() > 1)
          initName = paths[0];
      }

      // DisplayName stays "Default" when no name is found, but the title is still formatted with
      // the possibly empty name.
      if (!string.IsNullOrEmpty(initName))
        DisplayName = SharingUtilities.UpdateFileName(initName,true,false);

      Title = string.Format(Resources.SharingWebLayerTitle, initName);
    }

    /// <summary>
    /// For configure-only sharing without a selection, rebuilds the layer and table lists from a
    /// configured service's children. Layer children go through AddLayerItemToList, and each data
    /// child overwrites _rasterDataPath, so the last one wins. The lists are cleared only when
    /// Children is non-null. The work runs under _locks, as in SetLayerAndTableItems.
    /// </summary>
    private void SetConfigOnlyLayerItems(ServiceItemViewModel configService)
    {
      if (SelectionOnly)
        return;

      if (!ConfigOnly ||
          configService == null)
        return;

      lock (_locks)
      {
        if (configService.Children != null)
        {
          this.LayerItems.Clear();
          this.TableItems.Clear();
          foreach (var item in configService.Children)
          {
            var layerItem = item as ServiceLayerItemViewModel;
            var dataItem = item as ServiceDataItemViewModel;
            if (layerItem != null)
            {
              AddLayerItemToList(layerItem);
            }
            else if (dataItem != null)
            {
              _rasterDataPath = dataItem.DataPath;
            }
          }
        }
      }

      // Elevation layers take the mosaic flag from the configured service.
      if (configService.ItemType == ServiceItemType.ServiceItemTypeElevationServiceLayer)
      {
        _hasMosaic = configService.HasMosaic;
      }
    }

    /// <summary>
    /// For selection sharing with an active table of contents, fills the layer and table lists and
    /// works out whether the selection is scene-only. It returns whether that selection can be
    /// shared by reference. Otherwise it returns false without changing state.
    /// </summary>
    private bool SetSelectionOnlyLayerItems()
    {
      if (!SelectionOnly ||
         SharingModule.MappingInternal.ActiveTOC == null)
        return false;

      SetLayerAndTableItems();

      SetSceneOnly();

      return GetIs3DLayerSupportByRef();
    }

    /// <summary>
    /// Decides by-reference support from the workspace factory of the first selected layer's data
    /// connection. Standard, feature dataset and workspace connections are tried in that order. Any
    /// other connection keeps the Shapefile default and so returns true. File geodatabases also
    /// need a portal at 6.1 or later.
    /// </summary>
    private bool GetIs3DLayerSupportByRef()
    {
      if (!SceneOnly || SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0] == null)
        return false;

      Is3DFGDB = Is3DMGDB = false;
      var wkspaceFactory = WorkspaceFactory.Shapefile;
      CIMStandardDataConnection sdc = ((IInternalMapMember)SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0]).DataConnection as CIMStandardDataConnection;
      CIMWorkspaceConnection wc = ((IInternalMapMember)SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0]).DataConnection as CIMWorkspaceConnection;
      CIMFeatureDatasetDataConnection fdsc = ((IInternalMapMember)SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0]).DataConnection as CIMFeatureDatasetDataConnection;
      if (sdc != null)
        wkspaceFactory = sdc.WorkspaceFactory;
      else if (fdsc != null)
        wkspaceFactory = fdsc.WorkspaceFactory;
      else if (wc != null)
        wkspaceFactory = wc.WorkspaceFactory;

      if (wkspaceFactory == WorkspaceFactory.FileGDB)
      {
        Is3DFGDB = true;
        return DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("6.1"); //Enterprise 6.1
      }
      if (wkspaceFactory == WorkspaceFactory.SDE)
      {
        Is3DMGDB = true; //SDE Db can publish to both 2D/3D portal
        return true;
      }
      if (wkspaceFactory == WorkspaceFactory.Shapefile || //Add a shapefile into a 3D map
          wkspaceFactory == WorkspaceFactory.Cad)       //3DS file is parsed as a multi-level GroupLayer
        return true;

      return false;
    }

    /// <summary>
    /// Returns without changing SceneOnly when there is no map, the map is not a scene or nothing
    /// is selected. Otherwise SceneOnly starts true and is cleared at the first selected layer that
    /// is an elevation source, a catalog or oriented imagery layer, or a multipatch, polygon or
    /// polyline feature layer. The last two cases also set For3DNonSceneOnly, enable by-ref
    /// features and stop CIM symbols being written. If SceneOnly survives, IsTiles3DLayer records
    /// whether the first selected layer is a 3D tiles or Gaussian splat layer.
    /// </summary>
    private void SetSceneOnly()
    {
      if (_activeMap == null ||
          !_activeMap.IsScene ||
          SharingModule.MappingInternal.ActiveTOC.SelectedLayers == null)
        return;

      SceneOnly = true;

      foreach (var layer in SharingModule.MappingInternal.ActiveTOC.SelectedLayers)
      {
        if (layer.SceneLayerType == SceneLayerType.ElevationSource)  //Contours
        {
          //It may not be true, since contour layers may be under 2D services.But we don't need 3rd service niche.
          SceneOnly = false;
          break;
        }

        if (layer is CatalogLayer || layer is OrientedImageryLayer)
        {
          _avoidWriteCIMSymbolsToWebLayer = true;
          SceneOnly = false;
          For3DNonSceneOnly = true; //Feature service
          _enableByRefFeature = true;
          break;
        }

        // Non-feature layers keep the null geometry type, so they never match the geometry
        // test below.
        var geoType = mitaDorType.mitaDorNull;
        if (layer is BasicFeatureLayer)
          geoType = (layer as BasicFeatureLayer).ShapeType;
        if (geoType == mitaDorType.mitaDorMultiPatch ||
             geoType == mitaDorType.mitaDorPolygon ||
             geoType == mitaDorType.mitaDorPolyline)
        {
          _avoidWriteCIMSymbolsToWebLayer = true;
          SceneOnly = false;
          For3DNonSceneOnly = true;
          _enableByRefFeature = true;
          break;
        }
      }

      if (SceneOnly)
      {
        IsTiles3DLayer = ((IInternalLayer)SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0]).LayerType == nameof(CIMTiles3DLayer) ||
            ((IInternalLayer)SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0]).LayerType == nameof(CIMGaussianSplatLayer);
      }
    }

    /// <summary>
    /// Rebuilds LayerItems and TableItems from the current selection under _locks. Layers are added
    /// in the map's flattened order, not selection order. For each match, the standalone tables
    /// found inside that group layer are added before the layer itself. Selected standalone tables
    /// are appended afterwards. A single selected raster or mosaic layer with no selected tables
    /// turns on _showLayerImageService.
    /// </summary>
    private void SetLayerAndTableItems()
    {
      lock (_locks)
      {
        this.LayerItems.Clear();
        this.TableItems.Clear();

        var flattenedList = SharingModule.MappingInternal.ActiveMapView?.Map.GetLayersAsFlattenedList();
        if (flattenedList != null)
        {
          foreach (Layer flatLayer in flattenedList)
          {
            if (SharingModule.MappingInternal.ActiveTOC?.SelectedLayers != null)
            {
              foreach (Layer layer in SharingModule.MappingInternal.ActiveTOC.SelectedLayers)
              {
                if (flatLayer == layer)
                {
                  //Within the group layer, the user can select <Group Layer> + <Set of > sublayers inside or 
                  //<A set of the > sublayers. If it covers all sublayers and standalone tables, the table join relationships should be added.
                  List<StandaloneTable> standalones = new List<StandaloneTable>();
                  SharingUtilities.CheckTablesFromGroupLayer(layer, ref standalones);
                  foreach (StandaloneTable table in standalones)
                    TableItems.Add(new TableItem(table));

                  LayerItems.Add(new LayerItem(layer));
                  // Stops at the first selected match, so each flattened entry adds at most one
                  // layer item.
                  break;
                }
              }
            }
          }
        }

        if (SharingModule.MappingInternal.ActiveTOC?.SelectedStandaloneTables != null)
        {
          foreach (var table in SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneTables)
            TableItems.Add(new TableItem(table));
        }

        if (SharingModule.MappingInternal.ActiveTOC?.SelectedLayers != null &&
            SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 1)
        {
          if (SharingModule.MappingInternal.ActiveTOC?.SelectedStandaloneTables == null ||
              SharingModule.MappingInternal.ActiveTOC?.SelectedStandaloneTables.Count == 0)
          {
            var layer = SharingModule.MappingInternal.ActiveTOC?.SelectedLayers[0];
            if (layer is RasterLayer || layer is MosaicLayer)
              _showLayerImageService = true;
          }
        }
      }
    }

    /// <summary>
    /// Stores the session's current service key as _manifestPath and returns the service type the
    /// session reports for that key. A later DefaultToMILByRef call then sees that path.
    /// </summary>
    private eSVCServiceType GetEServiceType(SharingSession sharingSession)
    {
      _manifestPath = sharingSession.GetCurrentServiceKey();
      return sharingSession.GetCurrentServiceType(_manifestPath);
    }

    /// <summary>
    /// Sets the global scene flags from the active map and view. The WGS84 default is queried only
    /// for configure-only sharing in a global scene view, and never when the CGCS2000 flag is set;
    /// in every other case it is set false. IsLocalScene is set true for a local scene view and
    /// left unchanged otherwise.
    /// </summary>
    private async Task CheckTheGlobalWebSceneDefault(bool configOnly)
    {
      IsGlobalSceneDefaultCGCS2000 = _activeMap?.SpatialReference?.Wkid == 4490; //Check if CGCS2000 global scene

      if (configOnly &&
          DockPaneVM.CurrentMapView != null &&
          DockPaneVM.CurrentMapView.MapViewingMode == MapViewingMode.SceneGlobal)
      {
        IsGlobalSceneDefaultWGS84 = !IsGlobalSceneDefaultCGCS2000 && await SharingModule.IsGlobalSceneDefaultWGS84Async(Project.Current.GetID(), _activeMap?.URI);
      }
      else
        IsGlobalSceneDefaultWGS84 = false;

      //Check if it's Local Scene
      if (DockPaneVM.CurrentMapView != null &&
          DockPaneVM.CurrentMapView.MapViewingMode == MapViewingMode.SceneLocal)
        IsLocalScene = true;
    }

    /// <summary>
    /// Captures the current map and its viewer ID; nothing changes when there is no current map
    /// view.
    /// </summary>
    protected void SetMapView()
    {
      if (DockPaneVM.CurrentMapView == null)
        return;

      _activeMap = DockPaneVM.CurrentMapView.Map;
      _currentViewerID = (DockPaneVM.CurrentMapView as ArcGIS.Desktop.Internal.Mapping.View).ViewerID;
    }

    /// <summary>
    /// For offline service definitions, picks the target version and portal flag from
    /// OfflineSDVersionType and resets the dock pane to them. Unless _changedAvoidWriteCIMSymbols
    /// is set, the CIM symbol flag is turned on for the Enterprise 10x target and off for the
    /// Enterprise 11 and Online targets. Online targets are not portals, and a dynamic map service
    /// then switches to the hosted feature layer type. Any other option keeps "9.2" with forPortal
    /// true.
    /// </summary>
    private void SetPortalVersionForOfflineSD()
    {
      if (!OfflineServiceDefinition)
        return;

      bool forPortal = true;
      string version = "9.2";
      if (OfflineSDVersionType == OfflineSDVersionTypeOption.OfflineSDVersionEnterprise10x)
      {
        version = "9.2";
        if (!_changedAvoidWriteCIMSymbols && !_avoidWriteCIMSymbolsToWebLayer)
          _avoidWriteCIMSymbolsToWebLayer = true;
      }
      else if (OfflineSDVersionType == OfflineSDVersionTypeOption.OfflineSDVersionEnterprise11)
      {
        version = "2026.1";
        if (!_changedAvoidWriteCIMSymbols && _avoidWriteCIMSymbolsToWebLayer)
          _avoidWriteCIMSymbolsToWebLayer = false;
      }
      else if (OfflineSDVersionType == OfflineSDVersionTypeOption.OfflineSDVersionOnline)
      {
        version = "9.2";
        forPortal = false;
        if (!_changedAvoidWriteCIMSymbols && _avoidWriteCIMSymbolsToWebLayer)
          _avoidWriteCIMSymbolsToWebLayer = false;
      }

      DockPaneVM.ResetForOfflineOrServer(new Version(version), forPortal);

      if (!forPortal && DynamicMapService)
        SelectedLayerType = SharingLayerTypeOption.SharingLayerType_Host_Feature; //For Dynamic Map service, It doesn't support "Database"

      NotifyPropertyChanged("SupportDynamicMapServer");
    }

    /// <summary>
    /// Stores the caller's options in fields and properties that the helpers here read, such as
    /// ConfigOnly, SelectionOnly, Overwrite, _configServiceItemVM and _rasterDataPath. IsLinkChart
    /// is computed only for configure-only sharing, from the current map's type.
    /// </summary>
    protected void SetInputParams(bool configOnly, bool selectionOnly, ServiceItemViewModel configService, bool overwrite,
      WebMapViewModel parent, string rasterPath, string targetServer, string targetServerUrl,
      bool saveSD, bool offlineSD, string serviceDefinitionSaveLocation)
    {
      _parent = parent;
      ConfigOnly = configOnly;
      SelectionOnly = selectionOnly;
      Overwrite = overwrite;
      _configServiceItemVM = configService;
      _rasterDataPath = rasterPath;
      _targeServer = targetServer;
      _targetServerUrl = targetServerUrl;
      SaveServiceDefinition = saveSD;
      OfflineServiceDefinition = offlineSD;
      ServiceDefinitionSaveLocation = serviceDefinitionSaveLocation;
      IsLinkChart = ConfigOnly ? DockPaneVM.CurrentMapView?.Map?.MapType == MapType.LinkChart : false;
    }

    /// <summary>
    /// Records the current portal state. _previousIsPortal is true only for a portal at 3.10 or
    /// later, while the dock pane's previous fields copy the version and portal flag as they are.
    /// </summary>
    private void SetDockPanePortalFields()
    {
      if (DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("3.10"))
        _previousIsPortal = true;
      else
        _previousIsPortal = false;

      DockPaneVM.PreviousPortalVersion = DockPaneVM.PortalVersion;
      DockPaneVM.PreviousIsPortal = DockPaneVM.IsPortal;
    }

    /// <summary>
    /// For offline service definitions, sets the target version first, then adds a standalone
    /// server connection. Only its ID is kept in _serverConnectionID; the tuple's second value is
    /// discarded.
    /// </summary>
    private async Task InitForOfflineSD()
    {
      if (!OfflineServiceDefinition)
        return;

      //Set Enterprise portal version for Offline SD, which is the server version to be published to
      SetPortalVersionForOfflineSD();

      (_serverConnectionID, _) = (await SharingModule.AddStandaloneServerConnection(""));

    }

    /// <summary>
    /// Selects the hosted federated server, or the first valid one when none is hosted, then
    /// notifies bindings. The selection is null only when the valid list is empty.
    /// </summary>
    internal void SetConfigSelectedFederatedServer()
    {
      _selectedFederatedServer = ValidFederatedServerInfos.FirstOrDefault(x => x.IsHosted);
      if (_selectedFederatedServer == null && ValidFederatedServerInfos.Count > 0)
        _selectedFederatedServer = ValidFederatedServerInfos[0];

      NotifyPropertyChanged("SelectedFederatedServer");
    }
  }
}
