/*
 * Runs the share workflow for a web layer in stages. It resets job state and runs pre-checks, then
 * picks a service type, connection name and server connection ID from the service flags and checks
 * that the service name is free or that the overwrite target exists. After that it writes the
 * layer configuration, runs the analyzer, and may warn about large caches. Publishing then goes
 * either through an external process or through an in-process job with a progress dialog. Most
 * failure paths set FailedToShare and FailedToShareMessage instead of throwing. The other members
 * build the success message from the finished job's statuses, map flags to service type and
 * subtype, decide whether a connected service definition may be saved, and react to tab changes.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using eSVCServiceType = ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType;
using ArcGIS.Desktop.Metadata;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Sharing.Views;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Sharing.Properties;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
  internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
  {
    #region Share

    /// <summary>
    /// Runs one share attempt and returns at the first failed stage. Passing saveSD as true keeps
    /// SaveServiceDefinition as it is set even when the share is not offline. The outcome is
    /// reported through FailedToShare and FailedToShareMessage rather than a return value.
    /// </summary>
    private async Task Share_Internal(bool saveSD = false)
    {
      // Clears any job ID left from an earlier attempt. A new ID is read from the session's
      // processID only once publishing has been tried.
      CurrentJobID = -1;
      HideJobMessage();

      // SaveServiceDefinition must be settled here, because SetCallingContext and
      // SetCachingOptionsForSaveSD below both read it.
      if (!OfflineServiceDefinition && !saveSD)
        SaveServiceDefinition = false;

      FailedToShare = false;

      // These first checks run before IsBusy is set, so their early returns leave the busy state
      // untouched.
      if (!await OnBeforeShare())
      {
        FailedToShare = true;
        FailedToShareMessage = "Failed to check OnBeforeShare()";
        return;
      }

      if (!ValidToShare)
      {
        FailedToShare = true;
        FailedToShareMessage = "ValidToShare is false";
        return;
      }

      NotifyPropertyChanged("ManageWebURLMessage");

      SetCallingContext();

      SetCachingOptionsForSaveSD();

      if (!ValidateNameLength())
      {
        FailedToShare = true;
        FailedToShareMessage = "Failed in ValidateNameLength";
        return;
      }

      // With no active session the method returns silently: FailedToShare stays false and IsBusy
      // has not been set yet.
      var sharingSession = SharingModule.GetActiveSharingSession();
      if (sharingSession == null)
        return;
      // From here on, every early return must clear IsBusy itself.
      IsBusy = true;
      ShowLayerTypeWarning = Visibility.Collapsed;

      // Later checks read DockPaneVM.CurrentMapView, so the pane's map view is activated first if
      // it is not the active one.
      if (!DockPaneVM.IsRightActiveMapView())
      {
        DockPaneVM.ActivateCurrentMapView();
        DockPaneVM.Activate();
      }

      if (IsScene && DockPaneVM.CurrentMapView.MapViewingMode == MapViewingMode.SceneLocal && !DockPaneVM.IsPortalSupportLocalWebScene)
      {
        // In test mode message boxes are skipped, and the result is carried only by FailedToShare
        // and its message.
        if (!FrameworkApplication.TestMode)
        {
          DialogManager.ShowMessageBox(Resources.SharingSceneLocalViewErrorMsg, Resources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
        }
        IsBusy = false;
        FailedToShare = true;
        FailedToShareMessage = Resources.SharingSceneLocalViewErrorMsg;
        return;
      }

      if (!await SuppressUnsavedEdit())
      {
        IsBusy = false;
        FailedToShare = true;
        FailedToShareMessage = "Failed in SuppressUnsavedEdit()";
        return;
      }

      // The try block covers only the name and overwrite lookups. Any exception from them is
      // reported as a failed server check.
      try
      {
        string sWebFeatureLayerLabel = Resources.WebFeatureLayerLower;
        // These defaults hold when no service flag matches. Only the first branch whose condition
        // is true applies, so the order of the branches decides the type when several flags are
        // set.
        eSVCServiceType serviceType = eSVCServiceType.Unknown;
        string sConnectionName = "";
        var serverConnectionID = SharingModule.GetServerConnectionID();
        string sServerConnectionID = serverConnectionID.ToString();
        bool checkForDuplicate = false;

        if (FeatureService)
        {
          sWebFeatureLayerLabel = Resources.WebFeatureLayer;
          serviceType = eSVCServiceType.FeatureServer;
          sConnectionName = "Feature Service";
        }
        else if (HostedTileService || DynamicMapService || (ExtractedCacheService && ExtractedCacheTile))
        {
          sWebFeatureLayerLabel = Resources.WebTileLayer;
          serviceType = eSVCServiceType.MapServer;
          sConnectionName = "Map Service";
          if (DynamicMapService)
          {
            // A hosted map image layer uses connection ID "0" instead of the ID from
            // GetServerConnectionID.
            sServerConnectionID = _hostedMapImageLayer ? "0" : GetServerConnectionID().ToString();
          }
        }
        else if (SceneService || (ExtractedCacheService && ExtractedCacheServiceType == ExtractedCacheSceneService))
        {
          sWebFeatureLayerLabel = Resources.WebFeatureLayer;
          serviceType = eSVCServiceType.SceneServer;
          sConnectionName = "Scene Service";
          // Duplicate checking is requested only when the scene cache is built on the client or
          // the cache is extracted.
          checkForDuplicate = SceneCacheOnClient || ExtractedCacheService;
        }
        else if (ImageService)
        {
          sWebFeatureLayerLabel = Resources.ImageServiceLayer;
          serviceType = eSVCServiceType.ImageServer;
          sConnectionName = "Image Service";
          sServerConnectionID = GetServerConnectionID().ToString();
        }
        else if (ElevationService || (ExtractedCacheService && ExtractedCacheElevation))
        {
          sWebFeatureLayerLabel = Resources.WebElevationLayer;
          serviceType = eSVCServiceType.ImageServer;
          sConnectionName = "Image Service";
          // A locally built elevation cache uses connection ID "0". Otherwise the server
          // connection ID is used.
          sServerConnectionID = CacheOption == CacheOption.LocalBuildCache ? "0" : GetServerConnectionID().ToString();
        }
        else if (VectorTileService || (ExtractedCacheService && ExtractedCacheServiceType == ExtractedCacheVectorTileService))
        {
          sWebFeatureLayerLabel = Resources.VectorTileServiceLayer;
          serviceType = eSVCServiceType.VectorTileServer;
          sConnectionName = "Vector Tile Service";
          checkForDuplicate = VectorTileCacheOnClient || ExtractedCacheService;
        }
        else if (SDSFeatureService)
        {
          sWebFeatureLayerLabel = Resources.WebFeatureLayer;
          serviceType = eSVCServiceType.FeatureServer;
          sConnectionName = "Feature Service";
          sServerConnectionID = GetServerConnectionID().ToString();
        }
        else if (Tiles3DService || (ExtractedCacheService && ExtractedCacheServiceType == ExtractedCache3DTilesService))
        {
          sWebFeatureLayerLabel = Resources.ContentType3DTilesService;
          serviceType = eSVCServiceType.Tiles3DServer;
          sConnectionName = "3DTiles Service";
        }
        else if (VideoService)
        {
          sWebFeatureLayerLabel = Resources.ContentTypeVideoService;
          serviceType = eSVCServiceType.VideoServer;
          sConnectionName = "Video Service";
          sServerConnectionID = GetServerConnectionID().ToString();
        }

        // An extracted cache always ends up with the server connection ID. For example, an
        // extracted elevation cache with LocalBuildCache gets "0" at the elevation branch, and
        // that is replaced here.
        if (ExtractedCacheService)
        {
          sServerConnectionID = GetServerConnectionID().ToString();
        }

        // These service types ask GetFullName to take the folder into account when it builds the
        // name that is checked.
        bool checkForFolder = DynamicMapService || ElevationService || ImageService || SceneServiceByRef || VectorTileServiceByRef || ExtractedCacheService || VideoService;
        // A video service skips GetFullName and uses Name with each whitespace character replaced
        // by SharingUtilities.DefaultReplaceChar. "My Video", for example, becomes "My", the
        // replace char, then "Video".
        var serviceFullName = VideoService ? new string(Name.Select(x => char.IsWhiteSpace(x) ? SharingUtilities.DefaultReplaceChar : x).ToArray()) : GetFullName(checkForFolder);
        // For SDS feature services the name is Name with whitespace replaced, prefixed with
        // "DocDBFeatureLayers/" when HasNoDocDbLayer is true and "CDWFeatureLayers/" otherwise.
        if (SDSFeatureService)
        {
          var cdwFullName = new string(Name.Select(x => char.IsWhiteSpace(x) ? SharingUtilities.DefaultReplaceChar : x).ToArray());
          serviceFullName = $"{(HasNoDocDbLayer ? "DocDBFeatureLayers/" : "CDWFeatureLayers/")}{cdwFullName}";
        }

        // An offline definition skips the lookup, and (false, false) counts as "name free". Item1
        // means the name is in use; Item2 picks the recycle-bin wording of the conflict message
        // below.
        var result = OfflineServiceDefinition ? new Tuple<bool, bool>(false, false) :
                                           await SharingModule.IsServiceNameInUseAsync(Project.Current.GetID(), sServerConnectionID,
                                              serviceFullName, sConnectionName, checkForDuplicate, Progressor.None);

        //Test for existing web tools for scene services and vector tile services (not map services)
        //that are not <ServerName> specific since they do not generate tile caches that are server name specific
        //The web tools item name is simply the service name
        if (SceneServiceByRef || VectorTileServiceByRef)
        {
          // The second lookup runs only if the first found no conflict. It queries as "Map
          // Service" against the server connection ID with no duplicate check, and its result
          // replaces the first.
          if (!result.Item1)    //will also search Recycle Bin for an existing item conflict -no direct REST API to check Recycle Bin
          {
            result = await SharingModule.IsServiceNameInUseAsync(Project.Current.GetID(), GetServerConnectionID().ToString(),
            serviceFullName, "Map Service", false, Progressor.None);
          }
        }

        // When overwriting, the name-in-use result is ignored. The target that will be replaced
        // must exist instead.
        if (Overwrite)
        {
          // Map services and image services on a standalone server are checked by server service
          // URL using the _serverConnectionID field. Every other type is checked as a portal item
          // by item ID and service type.
          if (IsMapService || (ImageService && PublishToStandaloneServer))
          {
            var overwriteResult = await sharingSession.CanOverwriteServerService(_serverConnectionID.ToString(), OverwrittenServerServiceURL);
            if (!overwriteResult.Item1)
            {
              if (!FrameworkApplication.TestMode)
              {
                DialogManager.ShowMessageBox(Resources.CannotOverwritePortalItemDoesNotExist, Resources.OverwriteWebLayerCaption, MessageBoxButton.OK, MessageBoxImage.Error);
              }
              IsBusy = false;
              FailedToShare = true;
              FailedToShareMessage = Resources.CannotOverwritePortalItemDoesNotExist;
              return;
            }
          }
          else
          {
            var overwriteResult = await sharingSession.CanOverwriteWebLayer(OverwrittenPortalURL, "", OverwriteItemItemID, serviceType, "");
            if (!overwriteResult.Item1)
            {
              if (!FrameworkApplication.TestMode)
              {
                DialogManager.ShowMessageBox(Resources.CannotOverwritePortalItemDoesNotExist, Resources.OverwriteWebLayerCaption, MessageBoxButton.OK, MessageBoxImage.Error);
              }
              IsBusy = false;
              FailedToShare = true;
              FailedToShareMessage = Resources.CannotOverwritePortalItemDoesNotExist;
              return;
            }
          }
        }
        else if (result.Item1)
        {
          // Item2 chooses between the recycle-bin message and the plain name-exists message, and
          // both are formatted with Name.
          string failureMsg = string.Format(result.Item2 ? Resources.WebLayerNameExistRecycleBinMessage : Resources.WebLayerNameExistMessage, Name);

          FailedToShare = true;
          FailedToShareMessage = failureMsg;
          if (FrameworkApplication.TestMode)
          {
            IsBusy = false;
            return;
          }

          DialogManager.ShowMessageBox(failureMsg, Resources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
          IsBusy = false;
          return;
        }
      }
      catch
      {
        // For types that resolve a server connection, the federated server information is
        // refreshed before the failure is reported.
        if (DynamicMapService || ElevationService || ImageService || SceneServiceByRef || VectorTileServiceByRef || ExtractedCacheService || VideoService)
          await DockPaneVM.UpdateFederatedServer();

        if (!FrameworkApplication.TestMode)
        {
          DialogManager.ShowMessageBox(Resources.FailedCheckServerMessage, Resources.ConnectionError, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        IsBusy = false;
        FailedToShare = true;
        FailedToShareMessage = Resources.FailedCheckServerMessage;
        return;
      }

      // The layer configs are written back, the cache location and config are updated, and the
      // in-memory database is checked before UpdateSharingInfo, so the sharing info is built from
      // the current settings.
      await WriteBackLayerConfigsAsync();

      SetUserCacheLocation(LocalCacheLocation, false);

      UpdateConfig();

      CheckInMemoryDB();

      if (!UpdateSharingInfo(false))
      {
        IsBusy = false;
        FailedToShare = true;
        FailedToShareMessage = "Failed in UpdateSharingInfo()";
        return;
      }
      // _isSharing stays true from here through the analysis and publish steps. Most later exits
      // clear it along with IsBusy.
      _isSharing = true;

      // The first analysis runs on the sharing info just built. A failure to run it differs from
      // analyzer errors, which are handled next.
      if (!await AnalyzeInternal())
      {
        ErrorMessage = Resources.ErrorTitle;
        NotifyPropertyChanged("ErrorMessage");
        ShowError = Visibility.Visible;
        _isSharing = false;
        IsBusy = false;
        FailedToShare = true;
        FailedToShareMessage = "Failed to run Analyze()";
        return;
      }

      if (DockPaneVM.AnalyzerResultsVM.ErrorNum > 0)
      {
        // Switches the pane to the tab that shows the analyzer results: index 1 when _saveWebLayer
        // is set, 2 for an SLPK share or extracted cache, and 3 otherwise.
        SelectedIndex = _saveWebLayer ? 1 : (IsShareSLPK || ExtractedCacheService) ? 2 : 3;
        ErrorMessage = Resources.ErrorShareMessage;
        NotifyPropertyChanged("ErrorMessage");
        ShowError = Visibility.Visible;
        _isSharing = false;
        IsBusy = false;
        FailedToShare = true;
        FailedToShareMessage = "Failed with analyze error";
        return;
      }

      // The warning about new field types appears only outside test mode and only until the user
      // ticks "don't show again". That choice is saved to Settings.Default.
      if (!FrameworkApplication.TestMode && HasNewFieldTypesAnalyzerWarning() && !Settings.Default.HideNewFieldTypesWarning)
      {
        var dontAskAgain = false;
        // Cancel is the default button. Any answer other than OK stops the share without setting
        // FailedToShare.
        if (ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ref dontAskAgain, SharingPaneViewRes.DonnotShowThisAgain, Application.Current.MainWindow, SharingPaneViewRes.NewFieldTypesWarningMessage, Resources.WarningTitle, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel, "111024170") != MessageBoxResult.OK)
        {
          _isSharing = false;
          IsBusy = false;
          return;
        }

        if (dontAskAgain)
        {
          Settings.Default.HideNewFieldTypesWarning = true;
          Settings.Default.Save();
        }
      }

      // SharingInfo is read into a local, adjusted by SetSaveSDProps through ref, and written back
      // so the session holds the adjusted values.
      var sharingInfo = sharingSession.SharingInfo;

      // If GetSDSaveLocation fails, the share stops without setting FailedToShare.
      if (!GetSDSaveLocation())
      {
        _isSharing = false;
        IsBusy = false;
        return;
      }

      SetSaveSDProps(ref sharingInfo);

      sharingSession.SharingInfo = sharingInfo;

      // Saving a definition changed the sharing info, so the analyzer runs again. Here the results
      // tab index depends only on IsShareSLPK.
      if (SaveServiceDefinition)
      {
        if (!await AnalyzeInternal())
        {
          ErrorMessage = Resources.ErrorTitle;
          NotifyPropertyChanged("ErrorMessage");
          ShowError = Visibility.Visible;
          _isSharing = false;
          IsBusy = false;
          FailedToShare = true;
          FailedToShareMessage = "Failed to run Analyze()";
          return;
        }

        if (DockPaneVM.AnalyzerResultsVM.ErrorNum > 0)
        {
          SelectedIndex = IsShareSLPK ? 2 : 3;
          ErrorMessage = Resources.ErrorShareMessage;
          NotifyPropertyChanged("ErrorMessage");
          ShowError = Visibility.Visible;
          _isSharing = false;
          IsBusy = false;
          FailedToShare = true;
          FailedToShareMessage = "Failed with analyze error";
          return;
        }
      }

      // The large-cache prompt applies only to hosted tile services outside test mode, and only
      // when an estimate of tile count and size can be had.
      if (HostedTileService && !FrameworkApplication.TestMode)
      {
        long estimatedTileCount = 0;
        long estimatedTileSize = 0;
        if (TileManifest.GetEstimatedTileInfo(ref estimatedTileCount, ref estimatedTileSize))
        {
          var showWarning = !OfflineServiceDefinition;
          if (showWarning)
          {
            // An offline definition skips the credit check and shows no prompt. The estimated size
            // is divided by _roughEstimateRatio before it is passed on.
            showWarning = await SharingModule.DoesShowAGOCreditWarningAsync(estimatedTileCount, estimatedTileSize / (long)_roughEstimateRatio, Progressor.None);
          }
          if (showWarning)
          {
            // The prompt shows the estimated tile count together with the CacheSize property, not
            // the raw estimated size.
            var message = string.Format(Resources.LargeCachWarningMessage, estimatedTileCount, CacheSize);

            // Any answer other than Yes marks the share as failed, with the prompt text as the
            // message.
            if (DialogManager.ShowMessageBox(message, Resources.LargeCachWarningCaption, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
              _isSharing = false;
              IsBusy = false;
              FailedToShare = true;
              FailedToShareMessage = message;
              return;
            }
          }
        }
      }

      // If CheckServiceFolder fails, the method returns without clearing IsBusy or _isSharing
      // here.
      if (!await CheckServiceFolder())
        return;

      SetOverwriteThumbnailPath();

      IsModified = false;

      // The active view settings are saved as map defaults just before publishing, once every
      // check has passed.
      await SharingModule.MappingInternal.SaveActiveViewSettingsAsMapDefaultsAsync();

      SharingModule.SetProcessingStatus(eOverallProcessingStatus.overallProcessingStatusInProgress);

      // On the external-process path, PublishAsync runs with no progressor and the module is told
      // the external process has started. Progress is then followed through CheckCurrentProcess on
      // the job ID.
      if (RunningExternalProcess())
      {
        try
        {
          await sharingSession.PublishAsync(Progressor.None);
          SharingModule.SetStartExternalProcess();
        }
        catch (Exception ex)
        {
          ErrorMessage = ex.Message;
          NotifyPropertyChanged("ErrorMessage");
          ShowError = Visibility.Visible;
          _isSharing = false;
          IsBusy = false;
          FailedToShare = true;
          FailedToShareMessage = ErrorMessage;
          return;
        }

        // The job ID is read only after PublishAsync returns. An exception from publishing leaves
        // it at -1.
        CurrentJobID = sharingSession.SharingInfo.processID;

        if (!string.IsNullOrEmpty(ExternalSessionID))
        {
          // Listeners for the external session get the job ID as soon as initialization is done.
          SharingPaneStatusEvent.Publish(new SharingPaneStatusEventArgs(ExternalSessionID, SharingPaneStatus.InitializationComplete, CurrentJobID));
        }

        // _isSharing is cleared and IsSharingProcessRunning is set before the process check
        // starts. A failed check clears the running flag again.
        _isSharing = false;
        IsSharingProcessRunning = true;
        if (!await CheckCurrentProcess(CurrentJobID, false))
        {
          IsSharingProcessRunning = false;
          ErrorMessage = Resources.FailedCheckProcessMsg;
          NotifyPropertyChanged("ErrorMessage");
          ShowError = Visibility.Visible;
          IsBusy = false;
          FailedToShare = true;
          FailedToShareMessage = ErrorMessage;
          return;
        }
        IsBusy = false;

        return;
      }

      // On the in-process path, a progress dialog wraps a cancelable progressor. That progressor
      // is registered on the module as ActiveProgressSource and passed to PublishAsync.
      var progDlg = new ProgressDialog(Resources.PublishingProgress, Resources.CancelingMessage, false);
      var progSource = new CancelableProgressorSource(progDlg);

      SharingModule.ActiveProgressSource = progSource;

      progDlg.Show();
      try
      {
        // The sharing job must be initialized before PublishAsync runs.
        await sharingSession.InitializeSharingJob();
        await sharingSession.PublishAsync(progSource.Progressor);
      }
      catch (OperationCanceledException)
      {
        // Cancellation surfaces as OperationCanceledException and is caught before the general
        // handler. The job ID is still read from the session.
        progDlg.Hide();
        CurrentJobID = sharingSession.SharingInfo.processID;
        ErrorMessage = Resources.CancelSharingMessage;
        NotifyPropertyChanged("ErrorMessage");
        ShowError = Visibility.Visible;
        _isSharing = false;
        IsBusy = false;
        FailedToShare = true;
        FailedToShareMessage = ErrorMessage;
        return;
      }
      catch (Exception ex)
      {
        progDlg.Hide();
        // Any other publishing exception hides the dialog and shows the exception message as the
        // error.
        CurrentJobID = sharingSession.SharingInfo.processID;
        ErrorMessage = ex.Message;
        NotifyPropertyChanged("ErrorMessage");
        ShowError = Visibility.Visible;
        _isSharing = false;
        IsBusy = false;
        FailedToShare = true;
        FailedToShareMessage = ErrorMessage;
        return;
      }

      progDlg.Hide();

      CurrentJobID = sharingSession.SharingInfo.processID;

      if (!string.IsNullOrEmpty(ExternalSessionID))
      {
        SharingPaneStatusEvent.Publish(new SharingPaneStatusEventArgs(ExternalSessionID, SharingPaneStatus.InitializationComplete, CurrentJobID));
      }
      // As on the external-process path, a failed process check marks the share as failed.
      if (!await CheckCurrentProcess(CurrentJobID, false))
      {
        ErrorMessage = Resources.FailedCheckProcessMsg;
        NotifyPropertyChanged("ErrorMessage");
        ShowError = Visibility.Visible;
        FailedToShare = true;
        FailedToShareMessage = ErrorMessage;
      }

      // The busy and sharing flags are cleared whatever the process check returned.
      _isSharing = false;
      IsBusy = false;
    }

    /// <summary>
    /// Writes the CallingContext staging property on the current manifest: 2 when saving a service
    /// definition, 0 otherwise. Nothing is written when there is no manifest.
    /// </summary>
    private void SetCallingContext()
    {
      var facadeManifest = GetCurrentManifest();
      if (facadeManifest != null)
      {
        if (SaveServiceDefinition)
        {
          facadeManifest.SetProperty("CallingContext", ePropertySet.ePropertySetStagingSettings, 2, "");
        }
        else
        {
          facadeManifest.SetProperty("CallingContext", ePropertySet.ePropertySetStagingSettings, 0, "");
        }
      }
    }

    /// <summary>
    /// Applies only when saving a connected, non-offline definition. It forces ManualBuildCache for
    /// a dynamic map service that does not draw dynamically, or for a hosted tile service.
    /// </summary>
    private void SetCachingOptionsForSaveSD()
    {
      if (SaveServiceDefinition && !OfflineServiceDefinition)
      {
        if (DynamicMapService && DrawServiceOption != DrawingOption.DrawDynamically && CacheOption != CacheOption.ManualBuildCache)
        {
          CacheOption = CacheOption.ManualBuildCache;
          // Both branches set the same option, so returning here only skips the second check.
          return;
        }

        if (HostedTileService && CacheOption != CacheOption.ManualBuildCache)
        {
          CacheOption = CacheOption.ManualBuildCache;
        }
      }
    }

    /// <summary>
    /// Syncs the cache location, config and sharing info, then asks the session to estimate the
    /// tile cache for the given quality and levels. It returns an empty pair when there is no
    /// session and null when UpdateSharingInfo fails, so callers must handle both.
    /// </summary>
    public async Task<Tuple<string, string>> CalculateCacheSize(double quality, string levels)
    {
      var sharingSession = SharingModule.GetActiveSharingSession();
      if (sharingSession == null)
        return new Tuple<string, string>("", "");

      SetUserCacheLocation(LocalCacheLocation, false);

      UpdateConfig();

      if (!UpdateSharingInfo(false))
        return null;

      return await sharingSession.EstimateTileCache(quality, levels, Progressor.None);
    }

    /// <summary>
    /// Builds the success text in a fixed order: a saved service definition first, then the job's
    /// cache status if it has a cached job, then a failed snapshot, a table-only feature service,
    /// and finally the plain success message.
    /// </summary>
    public override string GetSuccessMessage()
    {
      // Here the message is formatted with the current time, not the job's end time.
      if (SaveServiceDefinition)
        return string.Format(Resources.ShowMessageFormat, PublishToStandaloneServer ? Resources.SuccessStagedMapServiceMessage : Resources.SuccessStageWebLayerMessage, DateTime.Now);

      // A failed snapshot changes the wording of the cached and non-cached web-layer messages, but
      // not the map-service ones.
      bool snapshotFailed = CurrentSharingJob.CreatingSnapshotStatus == SharingJob.status_Failed;

      if (CurrentSharingJob.HasCachedJob())
      {
        if (CurrentSharingJob.GetCacheStatus() == SharingJob.status_Succeeded)
        {
          // Partial tile import failures take precedence over the success wording even when the
          // cache status is Succeeded.
          if (CurrentSharingJob.IsTileServicePartialFailures())
          {
            return string.Format(Resources.FailedImportTilesWebLayerErrorMessage, CurrentSharingJob.DisplayEndTime, DateTime.Now);
          }
          return string.Format(PublishToStandaloneServer ? Resources.ShowCachingMapServiceMessageFormat : (snapshotFailed ? Resources.ShowCachingWebLayerWithFailedSnapshotMessageFormat : Resources.ShowCachingWebLayerMessageFormat),
                                CurrentSharingJob.DisplayEndTime, DateTime.Now);
        }
        else if (CurrentSharingJob.GetCacheStatus() == SharingJob.status_Failed)
        {
          return string.Format(PublishToStandaloneServer ? Resources.FailedCacheMapServiceErrorMessage : (snapshotFailed ?
            Resources.FailedCacheWebLayerWithFailedSnapshotMessageFormat : Resources.FailedCacheWebLayerErrorMessage),
                                CurrentSharingJob.DisplayEndTime, DateTime.Now);
        }
        else if (CurrentSharingJob.GetCacheStatus() == SharingJob.status_Unknown)
        {
          return string.Format(PublishToStandaloneServer ? Resources.FailedCheckCacheMapServiceErrorMessage : (snapshotFailed ?
            Resources.FailedCheckCacheWebLayerWithFailedSnapshotMessageFormat : Resources.FailedCheckCacheWebLayerErrorMessage),
                                CurrentSharingJob.DisplayEndTime, DateTime.Now);
        }
        else if (CurrentSharingJob.GetCacheStatus() == SharingJob.status_Manual)
        {
          // With a manual cache status, a dynamic map service that reuses an existing cache gets
          // the plain success message with the job's end time.
          if (DynamicMapService && DrawServiceOption == DrawingOption.UseExistingCache)
            return string.Format(Resources.ShowMessageFormat, PublishToStandaloneServer ? Resources.SuccessShareMapServiceMessage : Resources.SuccessShareWebLayerMessage, CurrentSharingJob.DisplayEndTime);
          else
            return string.Format(PublishToStandaloneServer ? Resources.ShowMessageMapServiceManualCacheInfoFormat : (snapshotFailed ?
              Resources.ShowMessageWebLayerManualCacheWithFailedSnapshotInfoFormat : Resources.ShowMessageWebLayerManualCacheInfoFormat),
                                CurrentSharingJob.DisplayEndTime);
        }
        else
        {
          // Any other cache status gets the cache-info message with the job's end time.
          return string.Format(PublishToStandaloneServer ? Resources.ShowMessageMapServiceCacheInfoFormat : Resources.ShowMessageWebLayerCacheInfoFormat,
                                CurrentSharingJob.DisplayEndTime);
        }
      }

      if (snapshotFailed)
        return string.Format(Resources.SuccessShareWebLayerWithFailedSnapshotMessage, DateTime.Now);

      // A feature service marked as table-only reports a web table instead of a web layer.
      if (_tableOnly && FeatureService)
        return string.Format(Resources.ShowMessageFormat, Resources.SuccessShareWebTableMessage, DateTime.Now);

      return string.Format(Resources.ShowMessageFormat, PublishToStandaloneServer ? Resources.SuccessShareMapServiceMessage : Resources.SuccessShareWebLayerMessage, DateTime.Now);
    }

    /// <summary>
    /// Maps the scene, elevation and 3D tiles flags to a subtype string. Within each branch the
    /// first matching flag wins; for example, a scene that is both point cloud and building returns
    /// "SceneServicePointCloud". A scene service with none of these flags falls through and returns
    /// an empty string.
    /// </summary>
    public override string GetServiceSubType()
    {
      if (_sceneService)
      {
        if (IsPointCloud)
          return "SceneServicePointCloud";
        else if (Is3DMultiPatch)
          return "3DMultiPatch";
        else if (Is3DPoint)
          return "3DPoint";
        else if (Is3DBuilding)
          return "Building";
        else if (IsIntegratedMesh)
          return "IntegratedMesh";
        else if (Is3DVoxel)
          return "3DVoxel";
      }
      else if (_elevationService)
      {
        return "ImageServiceLERC";
      }
      else if (Tiles3DService)
      {
        if (IsIntegratedMesh)
          return "IntegratedMesh";
        else if (IsGaussianSplat)
          return "GaussianSplat";
        else
          return "3DObject";
      }
      else if (ExtractedCacheService && ExtractedCacheServiceType == ExtractedCache3DTilesService)
      {
        if (ExtractedCache3DTilesIntegratedMesh)
          return "IntegratedMesh";
        else
          return "3DObject";
      }

      return "";
    }

    /// <summary>
    /// Vector tile is checked before every other flag. Flags not listed here, such as elevation,
    /// video or extracted cache, yield Unknown.
    /// </summary>
    public override eSVCServiceType GetServiceType()
    {
      if (VectorTileService)
        return eSVCServiceType.VectorTileServer;

      if (FeatureService)
        return eSVCServiceType.FeatureServer;
      else if (HostedTileService || DynamicMapService)
        return eSVCServiceType.MapServer;
      else if (SceneService)
        return eSVCServiceType.SceneServer;
      else if (ImageService)
        return eSVCServiceType.ImageServer;

      return eSVCServiceType.Unknown;
    }

    /// <summary>
    /// Scene, offline and config-only shares are excluded before Overwrite is checked. Because
    /// Overwrite returns true first, an overwrite is a candidate even when it is a video or
    /// extracted cache service, which would otherwise be excluded.
    /// </summary>
    public override bool IsCandidateToSaveConnectedSD
    {
      get
      {
        if (ConfigOnly)
          return false;

        if (OfflineServiceDefinition)
          return false;

        if (IsScene)
          return false;

        if (Overwrite)
          return true;

        if (IsHostedMapImageService())
          return false;

        if (ExtractedCacheService)
          return false;

        if (KnowledgeGraphLayerService)
          return false;

        if (VideoService)
          return false;

        return true;
      }
    }

    /// <summary>
    /// Each read also sets SaveSDTooltip to the reason text that comes with the result.
    /// </summary>
    public override bool IsServiceTypeForSaveConnectedSD
    {
      get
      {
        Tuple<bool, string> result = GetIsServiceTypeForSaveConnectedSD();
        SaveSDTooltip = result.Item2;
        return result.Item1;
      }
    }
    #endregion

    /// <summary>
    /// Vector tile services and SDS feature services are disabled, each with its own tooltip. Every
    /// other type is allowed.
    /// </summary>
    public Tuple<bool, string> GetIsServiceTypeForSaveConnectedSD()
    {
      if (VectorTileService)
        return new Tuple<bool, string>(false, Resources.SaveSDDisabledVTtooltip);

      if (SDSFeatureService)
        return new Tuple<bool, string>(false, Resources.SaveSDDisabledSDSFStooltip);

      return new Tuple<bool, string>(true, Resources.SaveAsServiceDefinitionTooltip);
    }

    /// <summary>
    /// Callers cannot await this method. UpdateShareStatus runs only after UpdateOverwriteStatus
    /// has finished.
    /// </summary>
    public override async void RecheckValidToShare()
    {
      await UpdateOverwriteStatus();
      UpdateShareStatus();
    }

    /// <summary>
    /// Refreshes new-content settings from Folder and Name only for certain tab indices. Since
    /// &amp;&amp; binds tighter than ||, the cases are: SLPK voxel on index 1, SLPK non-voxel on
    /// index 2, non-SLPK on index 2, and extracted cache or knowledge graph on index 1. The instant
    /// type-change notice is collapsed on every tab change.
    /// </summary>
    public override void SelectedTabChanged()
    {
      if ((IsShareSLPK && ((Is3DVoxel && SelectedIndex == 1) || (!Is3DVoxel && SelectedIndex == 2)))
                          || (!IsShareSLPK && SelectedIndex == 2)
                            || ExtractedCacheService && SelectedIndex == 1 
                            || KnowledgeGraphLayerService && SelectedIndex == 1)
      {
        UpdateNewContent(Folder, Name);
      }
      ShowInstantTypeChangeInfo = Visibility.Collapsed;
    }
  }
}
