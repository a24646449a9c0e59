/*
 * Prepares the sharing pane for one sharing request and reports whether the pane is ready to show
 * it. InitAsync first waits until the pane's own setup has finished, then renames two request
 * types to their working equivalents. For most request types it refreshes portal sign-in state,
 * server connections, privileges, groups, categories, tags and read-only state. It then picks the
 * child view model that matches the request from the reusable _viewModels list, creating and
 * storing one if none of that type exists yet, and initializes it with the request's arguments.
 * Caption, HelpContextID, TabText and finally CurrentSharingType are set only after that child
 * initializes, so a false return leaves the pane with no current child view model.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using Version = System.Version;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Wizards;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Portal;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Sharing
{
  internal partial class SharingPaneViewModel
    : DockPane, ISharingPaneViewModel
  {
    /// <summary>
    /// Returns false when the staging folder cannot be reached, when a map service's map cannot be
    /// opened, when there is no active sharing session, or when an overwrite-style child view model
    /// fails to initialize; otherwise it returns true. Every await runs in sequence, so each portal
    /// query finishes before the next one starts.
    /// </summary>
    public async Task<bool> InitAsync(SharingType sharingType, string dataPath, string serviceName, string targetServer, string targetServerUrl, bool overwriteService, ItemInfoValue? overwriteServiceIvv, Item historyItem, String serviceDefinitionSaveLocation, string externalSessionID)
    {
      // Polls every 300 ms until _initialized is set; there is no timeout, so the method does not
      // get past this loop until the flag becomes true.
      while (!_initialized)
        await Task.Delay(300);

      // Checked before any state is touched, so an unreachable staging folder leaves the pane
      // exactly as it was.
      if (!SharingUtilities.IsStagingFolderAccesible())
        return false;

      // After this renaming, every later test and the switch see only SavingAsWebLayer or
      // PublishWebImageLayer, never ShareWebLayer or ShareWebImageLayer.
      if(sharingType == SharingType.ShareWebLayer)
        sharingType = SharingType.SavingAsWebLayer;
      else if(sharingType == SharingType.ShareWebImageLayer)
        sharingType = SharingType.PublishWebImageLayer;

      // Clear Message bar if it's showing
      CurrentSharingType = SharingType.None;

      // Activate state to show sharing pane if not activated, in case sharing caller failed to do so. 
      FrameworkApplication.State.Activate("esri_sharing_sharingDocPaneState");

      // Map service publishing and overwriting open the map at dataPath first; because of the else
      // below, these two types skip the portal refresh block entirely.
      if ((sharingType == SharingType.PublishMapService) || (sharingType == SharingType.OverwriteMapService))
      {
        // A map that fails to open stops the request before any view model or caption changes.
        if (!await SharingUtilities.OpenMap(dataPath))
          return false;
      }
      else if (!((sharingType == SharingType.PublishTileLayer) || (sharingType == SharingType.OverwriteImageLayer) || (sharingType == SharingType.SaveAsOfflineServiceDefinition) || (sharingType == SharingType.SaveAsOfflineServiceDefinitionMapService)
                 || (sharingType == SharingType.SaveAsOfflineTileServiceDefinition) || (sharingType == SharingType.SaveAsOfflineServiceDefinitionGPTask) || (sharingType == SharingType.SaveAsOfflineServiceDefinitionGPService)))
      {
        //Overwrite sharing url
        _sharingTargetURLOverwrite = SharingUtilities.GetOverwritePortalURLFromRegistry();
        // The portal URL is resolved before the comparison below, so a change of target portal
        // forces a full refresh of the signed-on state.
        var portalURL = await GetTargetPortal();
        // The as-cast yields null for any other kind of current view model, which makes the third
        // test below false for them.
        MapServiceViewModel mapServerViewModel = CurrentViewModel as MapServiceViewModel;
        //Do not re-initialize if the same portal is already selected
        if ((portalURL != ActivePortalURL) || (CurrentViewModel == null) || ((mapServerViewModel != null) && mapServerViewModel.IsMapService))
        {
          // ActivePortalURL is updated even when the sign-on object below is null, in which case
          // the portal properties keep their earlier values.
          ActivePortalURL = portalURL;

          // All portal properties below are read through this sign-on object, so none of them
          // change when it is null.
          var core = SharingModule.CoreInternal.GetSignOn();
          if (core != null)
          {
            //Initialize
            var signedOn = await core.GetIsSignedInAsync(portalURL, true);
            IsSignedIn = signedOn;

            // Each query's result is stored on its property right after it returns, so the pane
            // properties fill in one at a time as the awaits complete.
            var isPortal = await core.IsPortalAsync(portalURL);
            IsPortal = isPortal;

            var isEndeavour = await core.GetIsEndeavourAsync(ActivePortalURL);
            IsEndeavour = isEndeavour;

            // The version stored here gates the server connection request below; if it is null,
            // the version test there is false.
            Version portalVersion = await core.GetPortalVersionAsync(portalURL);
            PortalVersion = portalVersion;

            var orgName = await core.GetSignedOnOrganizationNameAsync(portalURL);
            OrganizationName = orgName;
            var userName = await core.GetSignedOnUsernameAsync(portalURL);
            SignedUserName = userName;

            // The result of the role query goes to UserRole unchanged; the local name does not
            // limit what the value can hold.
            var isPortalAdmin = await core.GetSignedOnUserRoleAsync(portalURL);
            UserRole = isPortalAdmin;

            // The subscription info is stored as PortalSubscription and is read from
            // ActivePortalURL, which equals portalURL at this point.
            var catSchema = await core.GetSubscriptionInfoAsync(ActivePortalURL);
            PortalSubscription = catSchema;

            //Initialize IsPublishSupportedPortal
            var isPKIEnabledPortal = await core.IsPortalPublishSupportedAsync(portalURL);
            // Publish support is stored separately from PKI support, so each of the two flags can
            // be true while the other is false.
            IsPublishSupportedPortal = isPKIEnabledPortal;

            //Initialize IsPKIEnabled
            var isPKIEnabled = await core.IsPortalPKIEnabledAsync(portalURL);

            // If PKI is not enabled, check if it is reverse proxy PKI enabled
            if (!isPKIEnabled)
              isPKIEnabled = await core.IsReverseProxyPKIEnabledAsync(portalURL);

            // IsReverseProxyPortal comes from a synchronous lookup on ActivePortalURL rather than
            // from an awaited portal query like the values before it.
            IsPKIEnabled = isPKIEnabled;
            // Initialize IsReverseProxyPortal
            IsReverseProxyPortal = ReverseProxyAuthenticationManager.IsReverseProxyEnabledForPortal(ActivePortalURL);
          }
        }

        //Request to the server only when the user is signed in and the publish can support multiple config
        if ((PortalVersion >= new Version("3.10")) && IsSignedIn && (!IsPackageType(sharingType)) && (sharingType != SharingType.PackageWebStyle))
        {
          // Server types are a semicolon-separated list that defaults to map and image servers;
          // types not named below, such as PublishGPService, keep the default. For example,
          // OverwriteGPTask selects GPServer and OverwriteSceneLayer selects VideoServer.
          string serverTypes = "MapServer;ImageServer";
          if (sharingType == SharingType.SavingAsTileLayer)
            serverTypes = "MapServer;ImageServer";
          else if ((sharingType == SharingType.PublishLocatorLayer) || (sharingType == SharingType.OverwriteGeocodeService))
            serverTypes = "GeocodeServer";
          else if ((sharingType == SharingType.PublishGeodataLayer) || (sharingType == SharingType.PublishGeodataService))
            serverTypes = "GeodataServer";
          else if (sharingType == SharingType.WebMap)
            serverTypes = "MapServer;ImageServer";
          else if ((sharingType == SharingType.PublishGeoprocessingTask) || (sharingType == SharingType.OverwriteGPTask))
            serverTypes = "GPServer";
          else if (sharingType == SharingType.OverwriteSceneLayer)
            serverTypes = "VideoServer";

          // The cached list of federated server connections is replaced with a fresh result
          // filtered by the chosen server types.
          _serverConnectionItemInfos.Clear();
          _serverConnectionItemInfos = await SharingModule.GetServerConnectionsAsync(SharingTargetURLOverwrite, false, serverTypes); //No need to check the privilege and CanWrite

          // The same serverTypes string is passed on, so the federated server info matches the
          // connection list that was just loaded.
          UpdateFederatedServerInfo(serverTypes);

          // Selects the first connection as the default; it runs after the list is reloaded so
          // that index 0 refers to the new list.
          await SharingModule.SetServerConnectionID(0);//as default
        }

        // Privileges are fetched only while no positive privilege value is cached, so later
        // requests on a signed-in portal reuse it.
        if ((_userPrivilege <= 0) && IsSignedIn)
          await UpdatePrivilegeAsync(-1);

        if (IsSignedIn)
        {
          // Groups, categories and tags load one after another and only for a signed-in user; a
          // signed-out user keeps whatever lists were loaded before.
          await UpdateGroupItemsAsync(-1);
          await UpdateCategorySchemaItemsAsync(-1);
          await UpdateTagsSchemaItemsAsync(-1);
        }

        //IsReadOnlyPortal
        if (IsSignedIn)
        {
          // The sharing level is reset before the read-only check, so that check runs after the
          // reset has taken effect.
          ResetSharingLevel();
          await UpdateIsReadOnlyPortalAsync(-1);
        }
      }

      // Every path past this point needs an active sharing session; without one, debug builds stop
      // at the assertion and release builds return false.
      var activeSharingSession = SharingModule.GetActiveSharingSession();
      if (activeSharingSession == null)
      {
        Debug.Assert(false);
        return false;
      }

      // Ensure the service configuration, internal serviceDefinitiion, don't get created or retained
      activeSharingSession.ResetServiceConfigurations();

      //Update current view
      if ((sharingType == SharingType.PublishTileLayer) || (sharingType == SharingType.OverwriteImageLayer)
        || (sharingType == SharingType.OverwriteWebImageLayer) || (sharingType == SharingType.SavingAsTileLayer) || (sharingType == SharingType.OverwriteMapLayer))
        _currentMapView = null;
      else
        _currentMapView = SharingModule.MappingInternal.ActiveMapView;

      // Only check basemap if we have an active view
      if (_currentMapView != null && sharingType != SharingType.OverwriteMapLayer)
        CurrentMapHasBasemap = await SharingModule.IsMapHasBaseMapAsync(Project.Current.GetID(), _currentMapView.MapURI);

#pragma warning disable CA2000 // Dispose objects before losing scope
      // Clearing the current child before the switch means any case that returns false leaves no
      // child view model current. The analyzer warning is suppressed because the child stays in
      // _viewModels for reuse and is not disposed here.
      if (CurrentViewModel != null)
        CurrentViewModel = null;
#pragma warning restore CA2000 // Dispose objects before losing scope

      // Stored before the switch because the geoprocessing cases pass it to their child view model
      // as HistoryItem or InitialSharedItem.
      _historyItem = historyItem;

      // Most cases share one pattern: find an existing view model of the needed type in
      // _viewModels, create and add one if none exists so each type is held at most once,
      // initialize it, then set Caption and HelpContextID.
      switch (sharingType)
      {
        // This case and the web layer cases use fixed list positions 0 and 1 instead of a type
        // lookup, so they rely on _viewModels holding a WebMapViewModel at index 0 and a
        // WebLayerViewModel at index 1.
        case SharingType.WebMap:
          Caption = Properties.Resources.ShareWebMapCaption;
          var wmvm = _viewModels[0] as WebMapViewModel;
          await wmvm.InitAsync();
          CurrentViewModel = wmvm;
          // The help topic is chosen after InitAsync because IsScene and IsLinkChart are read from
          // the view model once it has initialized.
          if (wmvm.IsScene)
            HelpContextID = "120000940";
          else if (wmvm.IsLinkChart)
            HelpContextID = "120004731";
          else
            HelpContextID = "120000927";
          break;

        case SharingType.SaveWebMap:
          // A scene is detected from the view's viewing mode; with no active view, both isScene
          // and isLinkChart are false and the plain web map caption and help topic apply.
          bool isScene = (_currentMapView != null && (_currentMapView.MapViewingMode == MapViewingMode.SceneLocal || _currentMapView.MapViewingMode == MapViewingMode.SceneGlobal));
          bool isLinkChart = _currentMapView?.Map.MapType == MapType.LinkChart;


          // The caption checks link chart first and then scene, while the help topic below checks
          // scene first and then link chart.
          Caption = isLinkChart ? Properties.Resources.SaveWebLinkChartCaption :  isScene ? Properties.Resources.SaveWebSceneCaption : Properties.Resources.SaveWebMapCaption;
          var mapvm = _viewModels.OfType<SaveWebMapViewModel>().FirstOrDefault();
          if (mapvm == null)
          {
            mapvm = new SaveWebMapViewModel();
            _viewModels.Add(mapvm);
          }

          await mapvm.InitAsync();
          CurrentViewModel = mapvm;
          HelpContextID = isScene ? "120002910" : isLinkChart ? "120004888" : "120001870";
          break;

        case SharingType.ShareWebLayer:
        case SharingType.SavingAsWebLayer:
          // Reached only as SavingAsWebLayer, because ShareWebLayer was renamed at the top of the
          // method.
          var wlvm = _viewModels[1] as WebLayerViewModel;
          await wlvm.InitAsync();
          CurrentViewModel = wlvm;
          Caption = Properties.Resources.ShareWebLayerCaption;
          HelpContextID = "120000907";
          break;

        case SharingType.SaveAsOfflineServiceDefinition:
          var wlOfflineDef = _viewModels[1] as WebLayerViewModel;
          // The positional arguments end with two true flags and the save location, which put this
          // child into offline service definition mode.
          await wlOfflineDef.InitAsync(false, false, null, false, null, false, false, "", "", "", "", null, true, true, serviceDefinitionSaveLocation);
          CurrentViewModel = wlOfflineDef;
          Caption = Properties.Resources.SaveAsOfflineServiceDefinitionCaption;
          HelpContextID = "120002626";
          break;

        case SharingType.SaveAsOfflineTileServiceDefinition:
          var wlOfflineTileDef = _viewModels[1] as WebLayerViewModel;
          // The arguments match the preceding offline case except that the second one is true.
          await wlOfflineTileDef.InitAsync(false, true, null, false, null, false, false, "", "", "", "", null, true, true, serviceDefinitionSaveLocation);
          CurrentViewModel = wlOfflineTileDef;
          Caption = Properties.Resources.SaveAsOfflineServiceDefinitionCaption;
          HelpContextID = "120002626";
          break;

        case SharingType.ShareWebImageLayer:
        case SharingType.PublishWebImageLayer:
          var wilvm = _viewModels.OfType<WebImageLayerViewModel>().FirstOrDefault();
          if (wilvm == null)
          {
            wilvm = new WebImageLayerViewModel();
            _viewModels.Add(wilvm);
          }

          // The web image layer child is initialized in share-service mode for both of the case
          // labels above.
          await wilvm.InitAsync(isShareService: true);
          CurrentViewModel = wilvm;
          Caption = sharingType == SharingType.PublishWebImageLayer ? Properties.Resources.ShareWebLayerCaption : Properties.Resources.ShareWebLayerCaption;
          HelpContextID = "120000907";
          break;

        case SharingType.PublishTileLayer:
        case SharingType.SavingAsTileLayer:
          var wtvm = _viewModels.OfType<WebImageLayerViewModel>().FirstOrDefault();
          if (wtvm == null)
          {
            wtvm = new WebImageLayerViewModel();
            _viewModels.Add(wtvm);
          }

          // Only PublishTileLayer passes the target server and its URL; SavingAsTileLayer passes
          // empty strings for both.
          bool isPublishTile = (sharingType == SharingType.PublishTileLayer);
          await wtvm.InitAsync(saveAsTileLayer: true, dataPath: dataPath, targetServer: isPublishTile ? targetServer : "", targetServerUrl: isPublishTile ? targetServerUrl : "");
          CurrentViewModel = wtvm;
          Caption = isPublishTile ? Properties.Resources.PublishImageService : Properties.Resources.ShareWebLayerCaption;
          HelpContextID = isPublishTile ? "120002532" : "120002533";
          break;

        case SharingType.PublishKnowledgeGraphLayer:
        var wkgvm = _viewModels.OfType<WebImageLayerViewModel>().FirstOrDefault();
        if (wkgvm == null)
        {
          wkgvm = new WebImageLayerViewModel();
          _viewModels.Add(wkgvm);
        }

        // Knowledge graph layers reuse the same WebImageLayerViewModel instance as the image and
        // tile cases, initialized with isPackageLayer set.
        await wkgvm.InitAsync(saveAsTileLayer: true, isPackageLayer: true, dataPath: dataPath);
        CurrentViewModel = wkgvm;
        Caption = Properties.Resources.ShareWebLayerCaption;
        HelpContextID = "120000907";
        break;

        case SharingType.OverwriteWebLayer:
          var wloim = _viewModels[1] as WebLayerViewModel;
          // This and every other overwrite-style failure set CurrentSharingType to Unknown and
          // return false; because the current child was cleared earlier, the pane then has none.
          bool ret7 = await wloim.InitAsync(false, false, null, true);
          if (!ret7)
          {
            CurrentSharingType = SharingType.Unknown;
            return false;
          }
          CurrentViewModel = wloim;
          Caption = Properties.Resources.OverwriteWebLayerCaption;
          HelpContextID = "120000907";
          break;

        case SharingType.OverwriteWebMapLayer:
          var wloim2 = _viewModels.OfType<WebImageLayerViewModel>().FirstOrDefault();
          if (wloim2 == null)
          {
            wloim2 = new WebImageLayerViewModel();
            _viewModels.Add(wloim2);
          }

          // Overwriting a web map layer initializes the web image layer child in share-service
          // mode with overwriteService set.
          bool ret8 = await wloim2.InitAsync(isShareService: true, overwriteService: true);
          if (!ret8)
          {
            CurrentSharingType = SharingType.Unknown;
            return false;
          }
          CurrentViewModel = wloim2;
          Caption = Properties.Resources.OverwriteWebLayerCaption;
          HelpContextID = "120000907";
          break;

        case SharingType.PackageLayer:
          var mplvm = _viewModels.OfType<MapPackageViewModel>().FirstOrDefault();
          if (mplvm == null)
          {
            mplvm = new MapPackageViewModel();
            _viewModels.Add(mplvm);
          }

          await mplvm.InitAsync();
          CurrentViewModel = mplvm;
          Caption = Properties.Resources.MapPackageCaption;
          HelpContextID = "120002612";
          break;

        case SharingType.PackageBasemap:
          var mpbvm = _viewModels.OfType<MapPackageViewModel>().FirstOrDefault();
          if (mpbvm == null)
          {
            mpbvm = new MapPackageViewModel();
            _viewModels.Add(mpbvm);
          }

          // The true argument is the only difference from the PackageLayer case, which uses the
          // same MapPackageViewModel instance.
          await mpbvm.InitAsync(true);
          CurrentViewModel = mpbvm;
          Caption = Properties.Resources.PackageBasemapCaption;
          HelpContextID = "120000929";
          break;

        case SharingType.PackageDataFile:
          var lpvm = _viewModels.OfType<LayerPackageViewModel>().FirstOrDefault();
          if (lpvm == null)
          {
            lpvm = new LayerPackageViewModel();
            _viewModels.Add(lpvm);
          }

          await lpvm.InitAsync();
          CurrentViewModel = lpvm;
          Caption = Properties.Resources.PackageLayerCaption;
          HelpContextID = "120002613";

          break;

        case SharingType.PackageProject:
          var ppvm = _viewModels.OfType<ProjectPackageViewModel>().FirstOrDefault();
          if (ppvm == null)
          {
            ppvm = new ProjectPackageViewModel();
            _viewModels.Add(ppvm);
          }

          await ppvm.InitAsync();
          CurrentViewModel = ppvm;
          Caption = Properties.Resources.PackageProjectCaption;
          HelpContextID = "120002611";

          break;

        case SharingType.PackageTemplate:
          var ptvm = _viewModels.OfType<ProjectPackageViewModel>().FirstOrDefault();
          if (ptvm == null)
          {
            ptvm = new ProjectPackageViewModel();
            _viewModels.Add(ptvm);
          }

          // Project templates reuse the ProjectPackageViewModel of PackageProject, initialized
          // with true.
          await ptvm.InitAsync(true);
          CurrentViewModel = ptvm;
          Caption = Properties.Resources.ProjectTemplateCaption;
          HelpContextID = "120000924";

          break;

        case SharingType.PackageGeoprocessingLayer:
          var gplvm = _viewModels.OfType<GPPackageViewModel>().FirstOrDefault();
          if (gplvm == null)
          {
            gplvm = new GPPackageViewModel();
            _viewModels.Add(gplvm);
          }

          // HistoryItem is assigned before InitAsync so the value is already in place when
          // initialization runs.
          gplvm.HistoryItem = _historyItem;
          await gplvm.InitAsync();
          CurrentViewModel = gplvm;
          Caption = Properties.Resources.GPPackageCaption;
          HelpContextID = "120002615";

          break;

        case SharingType.PublishLocatorLayer:
        {
          // An empty or null targetServer means sharing to the portal as an item, which uses the
          // locator item child; a named server means publishing a geocode service, which uses the
          // service child.
          bool isShareService = string.IsNullOrEmpty(targetServer);

          if(isShareService)
          {
            Caption = Properties.Resources.ShareLocatorCaption;
            HelpContextID = "120001496";
          }
          else
          {
            Caption = Properties.Resources.PublishLocatorCaption;
            HelpContextID = "120001700";
          }

          // Both child types are handled as GeocodeViewModelBase, so a single InitAsync call
          // serves either one; each concrete type is still looked up and stored separately.
          var localVM = isShareService ? 
            _viewModels.OfType<LocatorItemViewModel>().FirstOrDefault() as GeocodeViewModelBase:
            _viewModels.OfType<GeocodeServiceViewModel>().FirstOrDefault() as GeocodeViewModelBase;

          if (localVM == null)
          {
            localVM = isShareService ?
              new LocatorItemViewModel() as GeocodeViewModelBase :
              new GeocodeServiceViewModel() as GeocodeViewModelBase;

            _viewModels.Add(localVM);
          }

          await localVM.InitAsync(dataPath, targetServer: targetServer, targetServerUrl: targetServerUrl);
          CurrentViewModel = localVM;
        }
          break;
        case SharingType.SaveAsOfflineServiceDefinitionLocator:
          {
            Caption = Properties.Resources.SaveAsOfflineServiceDefinitionCaption;
            HelpContextID = "120001700";

            // The non-tile locator save always uses the geocode service child and passes an empty
            // server URL, while the tile variant below uses the locator item child and passes
            // targetServerUrl.
            var localVM = _viewModels.OfType<GeocodeServiceViewModel>().FirstOrDefault() as GeocodeViewModelBase;

            if (localVM == null)
            {
              localVM = new GeocodeServiceViewModel() as GeocodeViewModelBase;

              _viewModels.Add(localVM);
            }

            await localVM.InitAsync(dataPath, false, false, null, false, targetServer,
                                    string.Empty, null, true, true, serviceDefinitionSaveLocation);
            CurrentViewModel = localVM;
          }
          break;
        case SharingType.SaveAsOfflineTileServiceDefinitionLocator:
          {
            Caption = Properties.Resources.SaveAsOfflineServiceDefinitionCaption;
            HelpContextID = "120001496";

            var localVM = _viewModels.OfType<LocatorItemViewModel>().FirstOrDefault() as GeocodeViewModelBase;

            if (localVM == null)
            {
              localVM = new LocatorItemViewModel() as GeocodeViewModelBase;

              _viewModels.Add(localVM);
            }

            await localVM.InitAsync(dataPath, false, false, null, false, targetServer,
                                    targetServerUrl, null, true, true, serviceDefinitionSaveLocation);
            CurrentViewModel = localVM;
          }
          break;
        case SharingType.PublishGeodataLayer:
        {
          // Applies the same item-or-service split by targetServer as the locator case, using the
          // geodata view model types.
          bool isShareService = string.IsNullOrEmpty(targetServer);

          if (isShareService)
          {
            Caption = Properties.Resources.ShareGeodataCaption;
          }
          else
          {
            Caption = Properties.Resources.PublishGeodataCaption; 
          }

          var localVM = isShareService ?
            _viewModels.OfType<GeodataItemViewModel>().FirstOrDefault() as GeodataViewModelBase :
            _viewModels.OfType<GeodataServiceViewModel>().FirstOrDefault() as GeodataViewModelBase;

          if (localVM == null)
          {
            localVM = isShareService ?
              new GeodataItemViewModel() as GeodataViewModelBase :
              new GeodataServiceViewModel() as GeodataViewModelBase;

            _viewModels.Add(localVM);
          }
          // Unlike the locator case, both branches share one help topic, set after the child view
          // model is chosen.
          HelpContextID = "120003702";

          await localVM.InitAsync(dataPath, targetServer: targetServer, targetServerUrl: targetServerUrl);
          CurrentViewModel = localVM;
        }
          break;
        case SharingType.SaveAsOfflineGeodataService:
          {
            Caption = Properties.Resources.SaveAsOfflineServiceDefinitionCaption;

            // Offline geodata service saves always use the service child and pass an empty server
            // URL, while the item variant below passes targetServerUrl.
            var localVM = _viewModels.OfType<GeodataServiceViewModel>().FirstOrDefault() as GeodataViewModelBase;

            if (localVM == null)
            {
              localVM = new GeodataServiceViewModel() as GeodataViewModelBase;

              _viewModels.Add(localVM);
            }

            HelpContextID = "120003703";

            await localVM.InitAsync(dataPath, false, false, null, false, targetServer,
                                    string.Empty, null, true, true, serviceDefinitionSaveLocation);
            CurrentViewModel = localVM;
          }
          break;
        case SharingType.SaveAsOfflineGeodataItem:
          {
            Caption = Properties.Resources.SaveAsOfflineServiceDefinitionCaption;

            var localVM = _viewModels.OfType<GeodataItemViewModel>().FirstOrDefault() as GeodataViewModelBase;

            if (localVM == null)
            {
              localVM = new GeodataItemViewModel() as GeodataViewModelBase;

              _viewModels.Add(localVM);
            }

            HelpContextID = "120003703";

            await localVM.InitAsync(dataPath, false, false, null, false, targetServer,
                                    targetServerUrl, null, true, true, serviceDefinitionSaveLocation);
            CurrentViewModel = localVM;
          }
          break;
        case SharingType.PublishGeoprocessingTask:
          // The filter skips GPServiceViewModel instances, so the web tool cases never pick up the
          // instance used by the GP service cases.
          var gpsvmlyr = _viewModels.FirstOrDefault(vm => vm is GPSharingWebToolViewModel && (!(vm is GPServiceViewModel))) as GPSharingWebToolViewModel;
          if (gpsvmlyr == null)
          {
            gpsvmlyr = new GPSharingWebToolViewModel();
            _viewModels.Add(gpsvmlyr);
          }

          // The initial shared item is assigned before InitAsync, as in the other geoprocessing
          // cases.
          gpsvmlyr.InitialSharedItem = _historyItem;
          await gpsvmlyr.InitAsync();
          CurrentViewModel = gpsvmlyr;
          Caption = Properties.Resources.WebToolCaption;
          HelpContextID = "120001202";

          break;

        case SharingType.PackageWebStyle:
          var wsvm = _viewModels.OfType<WebStyleViewModel>().FirstOrDefault();
          if (wsvm == null)
          {
            wsvm = new WebStyleViewModel();
            _viewModels.Add(wsvm);
          }

          await wsvm.InitAsync(dataPath);
          CurrentViewModel = wsvm;
          Caption = Properties.Resources.WebStyleCaption;
          HelpContextID = "120001260";
          break;

        case SharingType.PackageMobileMapPackage:
          var mmlvm = _viewModels.OfType<MobileMapPackageViewModel>().FirstOrDefault();
          if (mmlvm == null)
          {
            mmlvm = new MobileMapPackageViewModel();
            _viewModels.Add(mmlvm);
          }

          await mmlvm.InitAsync();
          CurrentViewModel = mmlvm;
          Caption = Properties.Resources.MobileMapPackageCaption;
          HelpContextID = "120002610";
          break;

        case SharingType.PublishMapService:
          var mapservicevm = _viewModels.OfType<MapServiceViewModel>().FirstOrDefault();
          if (mapservicevm == null)
          {
            mapservicevm = new MapServiceViewModel();
            _viewModels.Add(mapservicevm);
          }

          // Named arguments pass the target server, its URL and the map path that was opened
          // before the portal block.
          await mapservicevm.InitAsync(targetServer: targetServer, targetServerUrl: targetServerUrl, mapPath: dataPath);
          CurrentViewModel = mapservicevm;
          Caption = Properties.Resources.PublishMapService;
          HelpContextID = "120001699";
          break;

        case SharingType.SaveAsOfflineServiceDefinitionMapService:
          var saveasmapservicevm = _viewModels.OfType<MapServiceViewModel>().FirstOrDefault();
          if (saveasmapservicevm == null)
          {
            saveasmapservicevm = new MapServiceViewModel();
            _viewModels.Add(saveasmapservicevm);
          }

          // Passes dataPath and targetServer, an empty server URL, and the offline flags with the
          // save location.
          await saveasmapservicevm.InitAsync(false, false, null, false, null, false, false, "", dataPath, targetServer, string.Empty,
                                             null, true, true, serviceDefinitionSaveLocation);
          CurrentViewModel = saveasmapservicevm;
          Caption = Properties.Resources.SaveAsOfflineServiceDefinitionCaption;
          HelpContextID = "120002627";
          break;

        case SharingType.OverwriteMapService:
          var alvm = _viewModels.OfType<MapServiceViewModel>().FirstOrDefault();
          if (alvm == null)
          {
            alvm = new MapServiceViewModel();
            _viewModels.Add(alvm);
          }

          // Unlike the publish case, this call also passes targetServerUrl and the item being
          // overwritten, and it can return false.
          bool ret = await alvm.InitAsync(false, false, null, false, null, false, false, "", dataPath, targetServer, targetServerUrl,
                        overwriteServiceIvv);
          if (!ret)
          {
            CurrentSharingType = SharingType.Unknown;
            return false;
          }
          CurrentViewModel = alvm;
          Caption = Properties.Resources.OverwriteMapService;
          HelpContextID = "120001699";
          break;

        case SharingType.OverwriteImageLayer:
        case SharingType.OverwriteWebImageLayer:
          // One WebImageLayerViewModel instance serves both labels; the target server and URL are
          // passed only for OverwriteImageLayer.
          bool isOverwriteImage = (sharingType == SharingType.OverwriteImageLayer);
          var ivvm = _viewModels.OfType<WebImageLayerViewModel>().FirstOrDefault();
          if (ivvm == null)
          {
            ivvm = new WebImageLayerViewModel();
            _viewModels.Add(ivvm);
          }

          // Whether an item to overwrite was supplied decides the fourth argument; the overwrite
          // item itself is passed last.
          bool ret2 = await ivvm.InitAsync(false, false, null, overwriteServiceIvv.HasValue, null, true, false, dataPath, "",
                  isOverwriteImage ? targetServer : "", isOverwriteImage ? targetServerUrl : "", overwriteServiceIvv);
          if (!ret2)
          {
            CurrentSharingType = SharingType.Unknown;
            return false;
          }

          CurrentViewModel = ivvm;
          Caption = isOverwriteImage ? Properties.Resources.OverwriteImageServiceCaption : Properties.Resources.OverwriteWebLayerCaption;
          HelpContextID = isOverwriteImage ? "120002534" : "120002530";
          break;

        case SharingType.PublishWebTask:
          var wtsvm = _viewModels.OfType<TaskItemPackageViewModel>().FirstOrDefault();
          if (wtsvm == null)
          {
            wtsvm = new TaskItemPackageViewModel();
            _viewModels.Add(wtsvm);
          }

          await wtsvm.InitAsync();
          CurrentViewModel = wtsvm;
          Caption = Properties.Resources.TaskItemCaption;
          HelpContextID = "120002628";
          break;

        case SharingType.PublishGPService:
          var gpsvm = _viewModels.OfType<GPServiceViewModel>().FirstOrDefault();
          if (gpsvm == null)
          {
            gpsvm = new GPServiceViewModel();
            _viewModels.Add(gpsvm);
          }

          gpsvm.InitialSharedItem = _historyItem;
          // The third argument is false here, while OverwriteGPTask passes true to its web tool
          // child.
          await gpsvm.InitAsync(targetServer, targetServerUrl, false);
          CurrentViewModel = gpsvm;
          Caption = Properties.Resources.PublishGPServiceCaption;
          HelpContextID = "120002617";
          break;

        case SharingType.CreateSpatioTemporalDataStore:
          Caption = Properties.Resources.ShareSdcxCaption;
          var sdcxvm = _viewModels.OfType<SDCXViewModel>().FirstOrDefault();
          if (sdcxvm == null)
          {
            sdcxvm = new SDCXViewModel();
            _viewModels.Add(sdcxvm);
          }

          // Spatiotemporal data stores have no help topic, so HelpContextID is set to an empty
          // string.
          await sdcxvm.InitAsync(dataPath: dataPath);
          CurrentViewModel = sdcxvm;
          HelpContextID = String.Empty;
          break;

        case SharingType.ShareTDSUsingWebLayer:
          Caption = Properties.Resources.ShareWebLayerCaption;
          var tdsvm = _viewModels.OfType<TDSViewModel>().FirstOrDefault();
          if (tdsvm == null)
          {
            tdsvm = new TDSViewModel();
            _viewModels.Add(tdsvm);
          }

          await tdsvm.InitAsync();
          CurrentViewModel = tdsvm;
          // TDS sharing also clears the help topic.
          HelpContextID = ""; 
          break;

        case SharingType.PublishDeepLearningPackage:
          var dlpvm = _viewModels.OfType<DeepLearningPackageViewModel>().FirstOrDefault();
          if (dlpvm == null)
          {
            dlpvm = new DeepLearningPackageViewModel();
            _viewModels.Add(dlpvm);
          }

          await dlpvm.InitAsync(dataPath);
          CurrentViewModel = dlpvm;
          Caption = Properties.Resources.DeepLearningPackageCaption;
          HelpContextID = "120002616";
          break;

        case SharingType.PublishTableService:
          var tablevm = _viewModels.OfType<TableServiceViewModel>().FirstOrDefault();
          if (tablevm == null)
          {
            tablevm = new TableServiceViewModel();
            _viewModels.Add(tablevm);
          }

          await tablevm.InitAsync();
          CurrentViewModel = tablevm;
          Caption = Properties.Resources.ShareWebTableCaption;
          HelpContextID = "120000907";
          break;

        case SharingType.OverwriteTableService:
          var otablevm = _viewModels.OfType<TableServiceViewModel>().FirstOrDefault();
          if (otablevm == null)
          {
            otablevm = new TableServiceViewModel();
            _viewModels.Add(otablevm);
          }

          // Publishing and overwriting a table service use the same TableServiceViewModel
          // instance; only the overwrite call can fail the request.
          bool ret3 = await otablevm.InitAsync(overwriteService: true);
          if (!ret3)
          {
            CurrentSharingType = SharingType.Unknown;
            return false;
          }
          CurrentViewModel = otablevm;
          Caption = Properties.Resources.OverwriteWebTableCaption;
          HelpContextID = "120000907";
          break;

        case SharingType.OverwriteGeocodeService:
        {
          // As in the locator publish case, an empty or null targetServer selects the portal item
          // child and a named server selects the service child.
          bool isShareService = string.IsNullOrEmpty(targetServer);

          if (isShareService)
          {
            Caption = Properties.Resources.OverwriteLocator;
            HelpContextID = "120001793";
          }
          else
          {
            Caption = Properties.Resources.OverwriteGeocodeService;
            HelpContextID = "120001794";
          }

          var overwriteGeocodeVM = isShareService ?
            _viewModels.OfType<LocatorItemViewModel>().FirstOrDefault() as GeocodeViewModelBase :
            _viewModels.OfType<GeocodeServiceViewModel>().FirstOrDefault() as GeocodeViewModelBase;

          if (overwriteGeocodeVM == null)
          {
            overwriteGeocodeVM = isShareService ?
              new LocatorItemViewModel() as GeocodeViewModelBase :
              new GeocodeServiceViewModel() as GeocodeViewModelBase;

            _viewModels.Add(overwriteGeocodeVM);
          }

          // The overwrite flag and the item being overwritten are passed by name alongside the
          // target server details.
          await overwriteGeocodeVM.InitAsync(dataPath, overwrite: true, targetServer: targetServer,
                                            targetServerUrl: targetServerUrl, overwriteIiv: overwriteServiceIvv);
          CurrentViewModel = overwriteGeocodeVM;
        }
          break;

        case SharingType.SaveWebLayer:
          var svm = _viewModels.OfType <SaveWebLayerViewModel>().FirstOrDefault();
          if(svm == null)
          {
            svm = new SaveWebLayerViewModel();
            _viewModels.Add(svm);
          }
          // Saving a web layer can fail during initialization, which ends the request with
          // CurrentSharingType set to Unknown.
          bool ret4 = await svm.InitAsync();
          if (!ret4)
          {
            CurrentSharingType = SharingType.Unknown;
            return false;
          }
          CurrentViewModel = svm;
          Caption = Properties.Resources.SaveWebLayerCaption;
          HelpContextID = "120004147";
          break;

        case SharingType.PublishHostedFeatureLayers:
          var hmlyrVM = _viewModels.OfType<HostedMapServiceViewModel>().FirstOrDefault();
          if (hmlyrVM == null)
          {
            hmlyrVM = new HostedMapServiceViewModel();
            _viewModels.Add(hmlyrVM);
          }

          await hmlyrVM.InitAsync();
          CurrentViewModel = hmlyrVM;
          Caption = Properties.Resources.PublishLayerFromFeaturesCaption;
          HelpContextID = "120000907";
          break;

        case SharingType.OverwriteGPTask:
          var ognvm = _viewModels.FirstOrDefault(vm => vm is GPSharingWebToolViewModel && (!(vm is GPServiceViewModel))) as GPSharingWebToolViewModel;
          if (ognvm == null)
          {
            ognvm = new GPSharingWebToolViewModel();
            _viewModels.Add(ognvm);
          }

          ognvm.InitialSharedItem = _historyItem;
          // Passes true as the third argument, along with the target server details and the item
          // being overwritten.
          bool ret5 = await ognvm.InitAsync(targetServer, targetServerUrl, true, overwriteServiceIvv);
          if (!ret5)
          {
            CurrentSharingType = SharingType.Unknown;
            return false;
          }
          CurrentViewModel = ognvm;
          Caption = Properties.Resources.OverwriteWebToolCaption;
          HelpContextID = "120001202";
          break;

        case SharingType.SaveAsOfflineServiceDefinitionGPTask:
          var oGPTsvm = _viewModels.FirstOrDefault(vm => vm is GPSharingWebToolViewModel && (!(vm is GPServiceViewModel))) as GPSharingWebToolViewModel;
          if (oGPTsvm == null)
          {
            oGPTsvm = new GPSharingWebToolViewModel();
            _viewModels.Add(oGPTsvm);
          }

          oGPTsvm.InitialSharedItem = _historyItem;
          // The offline web tool save passes empty server strings with the offline flags and the
          // save location.
          await oGPTsvm.InitAsync("", "", false, null, true, true, serviceDefinitionSaveLocation);
          CurrentViewModel = oGPTsvm;
          Caption = Properties.Resources.SaveAsOfflineServiceDefinitionCaption;
          HelpContextID = "120001202";
          break;

        case SharingType.SaveAsOfflineServiceDefinitionGPService:
          var oGPSvc = _viewModels.OfType<GPServiceViewModel>().FirstOrDefault();
          if (oGPSvc == null)
          {
            oGPSvc = new GPServiceViewModel();
            _viewModels.Add(oGPSvc);
          }

          oGPSvc.InitialSharedItem = _historyItem;
          // Same argument shape as the offline web tool save, but on the GP service child.
          await oGPSvc.InitAsync("", "", false, null, true, true, serviceDefinitionSaveLocation);
          CurrentViewModel = oGPSvc;
          Caption = Properties.Resources.SaveAsOfflineServiceDefinitionCaption;
          HelpContextID = "120002617";
          break;

        case SharingType.OverwriteGPService:
          var ognsvm = _viewModels.OfType<GPServiceViewModel>().FirstOrDefault();
          if (ognsvm == null)
          {
            ognsvm = new GPServiceViewModel();
            _viewModels.Add(ognsvm);
          }

          ognsvm.InitialSharedItem = _historyItem;
          // Passes false as the third argument, as the publish GP service case does, plus the item
          // being overwritten.
          bool ret6 = await ognsvm.InitAsync(targetServer, targetServerUrl, false, overwriteServiceIvv);
          if (!ret6)
          {
            CurrentSharingType = SharingType.Unknown;
            return false;
          }
          CurrentViewModel = ognsvm;
          Caption = Properties.Resources.OverwriteGPServiceCaption;
          HelpContextID = "120002617";
          break;

        case SharingType.SaveWebMapLayer:
          var swlyr = _viewModels.OfType <SaveKnowledgeGraphLayerViewModel>().FirstOrDefault();
          if(swlyr == null)
          {
            swlyr = new SaveKnowledgeGraphLayerViewModel();
            _viewModels.Add(swlyr);
          }

          // A false result from the knowledge graph layer child ends the request like the other
          // overwrite-style failures.
          bool isSuccess = await swlyr.InitAsync();
          if (!isSuccess)
          {
            CurrentSharingType = SharingType.Unknown;
            return false;
          }
          CurrentViewModel = swlyr;
          Caption = Properties.Resources.SaveKnowledgeGraphLayerCaption;
          HelpContextID = "120004886";
          break;

        case SharingType.OverwriteMapLayer:
          var omplyr = _viewModels.OfType<PublishExtractCacheViewModel>().FirstOrDefault();
          if (omplyr == null)
          {
            omplyr = new PublishExtractCacheViewModel();
            _viewModels.Add(omplyr);
          }

          // dataPath is the eighth positional argument; the map view was left unset for this type
          // and its basemap check skipped.
          await omplyr.InitAsync(false, false, null, false, null, false, false, dataPath);
          CurrentViewModel = omplyr;
          Caption = Properties.Resources.ShareWebLayerCaption;
          HelpContextID = "120000907";
          break;

        case SharingType.OverwriteSceneLayer:
          var omsvyr = _viewModels.OfType<PublishVideoServiceViewModel>().FirstOrDefault();
          if (omsvyr == null)
          {
            omsvyr = new PublishVideoServiceViewModel();
            _viewModels.Add(omsvyr);
          }

          // Uses the same argument shape as the map layer overwrite, on the video service child,
          // with no help topic.
          await omsvyr.InitAsync(false, false, null, false, null, false, false, dataPath);
          CurrentViewModel = omsvyr;
          Caption = Properties.Resources.ShareWebLayerCaption;
          HelpContextID = "";
          break;
      }

      // The tab text always mirrors the caption chosen by the case above.
      TabText = Caption;

      //ExternalSessionID
      (CurrentViewModel as PackageViewModelBase).ExternalSessionID = externalSessionID;

      // The sharing type is published only after the child has initialized, so observers of
      // CurrentSharingType never see a half-prepared pane.
      CurrentSharingType = sharingType;
      // The analyzer results are re-initialized last, after the new child view model is current.
      AnalyzerResultsVM.Init();
      return true;
    }

  }

}
