using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing.Properties;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Sharing
{
  // The web layer page's steps that its pieces call: the tiling scheme it starts from, the pane's sharing type, the
  // overwrite's draft and status, the metadata it takes, the share's last checks, the server extensions of the scene and
  // vector tile services, what the portal supports.
  internal partial class WebLayerViewModel
  {
    // The tiling scheme file that a new cache starts from: the one suggested for the active map (null without a map).
    protected async Task<string> InitTileTilingScheme() => await GetSuggestedTilingSchemeFile();

    // Hosted tile layers and the other web layers are two sharing types of the pane; switching the page between them
    // carries the pane's type along (other types stay as they are).
    public Task UpdateSharingType()
    {
      var pane = DockPaneVM;
      if (pane != null && (pane.CurrentSharingType == SharingType.SavingAsWebLayer || pane.CurrentSharingType == SharingType.SavingAsTileLayer))
        pane.CurrentSharingType = HostedTileService ? SharingType.SavingAsTileLayer : SharingType.SavingAsWebLayer;
      return Task.CompletedTask;
    }

    // The overwrite's draft: made again from the current draft for the overwritten service (its folder, item, portal and
    // connection), keeping the service's by-reference flag.
    protected virtual async Task UpdateOverwriteConfig(int updateFlag)
    {
      SharingSession sharingSession = SharingModule.GetActiveSharingSession();
      if (sharingSession == null || _overwriteItem == null || !Overwrite)
        return;
      FacadeManifest manifest = await sharingSession.UpdateOverwriteServiceConfig(_manifestPath, GetServiceType(), GetServiceSubType(), Name,
        _overwriteItem._serviceFolderName, OverwriteItemItemID, OverwrittenPortalURL, updateFlag, _overwriteItem._connectionID);
      if (manifest == null)
        return;
      manifest.SetByReferenceFlag(_overwriteItem._byRef);
      UpdateCurrentManifest(manifest);
    }

    // The draft of the page's current kind of service is replaced by the one given.
    protected void UpdateCurrentManifest(FacadeManifest manifest)
    {
      GetCurrentManifest() = manifest;
    }

    // An overwrite goes ahead on the portal that the item was shared to, by an account that may update it.
    public async Task UpdateOverwriteStatus()
    {
      if (!Overwrite || string.IsNullOrEmpty(OverwriteItemItemID))
        return;
      bool valid = true;
      if (!SharingUtilities.IsSamePortal(OverwrittenPortalURL, DockPaneVM.ActivePortalURL))
      {
        valid = false;
        OverwriteErrorMessage = OverwriteErrorTooltip = Resources.OverwriteSwitchPortalErrorMessage;
      }
      else if (!DockPaneVM.IsSignedIn || !(await SharingModule.CanActiveUserUpdateServiceItem(OverwriteItemItemID)).Item1)
      {
        valid = false;
        OverwriteErrorMessage = OverwriteErrorTooltip = Resources.OverwriteInvalidConnectionErrorMessage;
      }
      ShowOverwriteError = valid ? Visibility.Collapsed : Visibility.Visible;
      ValidToOverwrite = valid;
      NotifyPropertyChanged("OverwriteErrorMessage");
    }

    // A vector tile cache is built on the auto suggested scheme unless one was chosen; without a scheme it takes the
    // default one.
    public Task ValidateVectorTileLayerTilingScheme()
    {
      if (VectorTileService && SelectedTilingSchema == null)
        GetDefaultVectorTileTilingScheme();
      NotifyPropertyChanged(nameof(AllowChangeTilingSchemaFormat));
      return Task.CompletedTask;
    }

    // The tiling scheme's format may change for a new cache that the page builds (not one that it keeps or takes).
    public bool AllowChangeTilingSchemaFormat => AllowChangeCacheOption && !UsingOrphaneCache && !IsTilingSchemeSameAsService;

    // The item's summary and tags from the map (or the first selected layer).
    public async Task LoadMapOrLayerMetadata()
    {
      var itemValue = SelectionOnly && LayerItems.Count > 0 ?
        await ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetItemInfoValueForSharingAsync(LayerItems[0].Layer.URI) :
        await ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetItemInfoValueForSharingAsync(_activeMap?.URI);
      if (!itemValue.HasValue)
        return;
      Summary = itemValue.Value.snippet ?? string.Empty;
      SetTags(itemValue.Value.tags);
    }

    // The item's summary and tags from the web layer that the page overwrites.
    public Task LoadWebLayerMetadata()
    {
      if (_overwriteItem != null)
      {
        if (SharingUtilities.GetParameterFromList(_overwriteItem._allProperties, "summary", out string summary))
          Summary = summary;
        if (SharingUtilities.GetParameterFromList(_overwriteItem._allProperties, "tags", out string tags))
          SetTags(tags);
      }
      return Task.CompletedTask;
    }

    // Follows the sharing job in the sharing log until it ends: false when it failed (or was cancelled).
    protected async Task<bool> CheckCurrentProcess(int jobID, bool showMessage)
    {
      while (true)
      {
        var job = CurrentSharingJob;
        if (job.JobID == jobID && job.Status != SharingJob.status_InProgress && job.Status != SharingJob.status_Unknown
          && job.Status != SharingJob.status_Canceling)
        {
          IsSharingProcessRunning = false;
          bool succeeded = job.Status == SharingJob.status_Succeeded || job.Status == SharingJob.status_Manual;
          if (!succeeded && showMessage)
            ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Resources.FailedCheckProcessMsg);
          return succeeded;
        }
        await Task.Delay(1000);
      }
    }

    // The analyzer warned of fields of types that older clients can't read.
    private bool HasNewFieldTypesAnalyzerWarning() =>
      DockPaneVM?.AnalyzerResultsVM?.GroupAnalyzeResults?.Any(group => group.Items.Any(item => item.CodeID == (int)AnalyzerMessageCodes.NewFieldTypes
        || (item.Children?.Any(child => child.CodeID == (int)AnalyzerMessageCodes.NewFieldTypes) ?? false))) == true;

    // Where a saved service definition goes: the location given when the page opened, else one the user picks (false
    // when the user cancels).
    private bool GetSDSaveLocation()
    {
      if (!SaveServiceDefinition || !string.IsNullOrEmpty(ServiceDefinitionSaveLocation))
        return true;
      var dialog = new Microsoft.Win32.SaveFileDialog { FileName = Name, DefaultExt = ".sd", Filter = "Service Definition (*.sd)|*.sd" };
      if (dialog.ShowDialog() != true)
        return false;
      ServiceDefinitionSaveLocation = dialog.FileName;
      return true;
    }

    // The sharing record takes where the service definition is saved (in its other settings).
    private void SetSaveSDProps(ref SharingInfo sharingInfo)
    {
      if (!SaveServiceDefinition || string.IsNullOrEmpty(ServiceDefinitionSaveLocation))
        return;
      string prop = "SaveSDLocation=" + ServiceDefinitionSaveLocation;
      sharingInfo.miscConfigProps = string.IsNullOrEmpty(sharingInfo.miscConfigProps) ? prop : sharingInfo.miscConfigProps + ";" + prop;
    }

    // An overwrite keeps the overwritten item's thumbnail: the draft's item information takes its URL.
    private void SetOverwriteThumbnailPath()
    {
      if (!Overwrite || string.IsNullOrEmpty(OverwriteItemThumbnailUrl))
        return;
      GetCurrentManifest()?.SetProperty("thumbnail", ePropertySet.ePropertySetInfo, OverwriteItemThumbnailUrl);
    }

    // What the portal takes: voxel and 3D object scene layers (gated by the portal's version as point clouds and
    // buildings are); LERC compressed tiles on hosted tile layers; exported tiles from hosted and vector tile layers that
    // the portal serves.
    public bool Is3DVoxelSceneLayerSupported => !DockPaneVM.IsPortal || DockPaneVM.PortalVersion >= new Version("10.3");
    public bool Is3DObjectScenLayerSupported => !DockPaneVM.IsPortal || DockPaneVM.PortalVersion >= new Version("9.2");
    public bool EnableTileLERCCompression => HostedTileService && !PublishToStandaloneServer;
    public bool EnableExportTiles => (HostedTileService || VectorTileService) && !PublishToStandaloneServer;

    // A vector tile service's draft: by reference on the federated server, else hosted.
    private async Task InitVectorTileManifest()
    {
      await GetManifest(eSVCServiceType.VectorTileServer, "",
        AvoidCopyingData ? GISClient.esriSVCServerType.esriSVCServerType_FullServer : GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline,
        AvoidCopyingData ? GetServerConnectionID() : 0, await InitTileTilingScheme());
    }

    // A scene or vector tile layer by reference is an extension of the map image service's draft: on as the page has it.
    private void UpdateSceneServerExtensions()
    {
      var extension = _dynamicManifest?.GetExtension(Constants.SubTypeSceneServer);
      if (extension != null)
        extension.Enabled = SceneService && SceneServiceByRef;
    }

    private void UpdateVectorServerExtensions()
    {
      var extension = _dynamicManifest?.GetExtension(Constants.SubTypeVectorTileServer);
      if (extension != null)
        extension.Enabled = VectorTileServiceByRef;
    }

    // The page shows whether the feature service's OGC features extension is on (the inverse of
    // UpdateFeatureServiceOGCService).
    private void LoadFeatureServiceOGCService()
    {
      var extension = _featureManifest?.GetExtension(OGCServerExtension);
      _ogcEnabled = extension != null && extension.Enabled;
      NotifyPropertyChanged(nameof(OGCEnabled));
    }

    // The kind of scene layer that the configured web scene layer shares, from its layers.
    private async Task CheckSceneServiceTypeAsync()
    {
      foreach (var layerItem in LayerItems)
      {
        if (layerItem.Layer == null)
          continue;
        if (layerItem.Layer is Tiles3DLayer || layerItem.Layer is GaussianSplatLayer)
        {
          await Check3DTilesSubType(layerItem.Layer);
          continue;
        }
        switch (SharingUtilities.Get3DSubLayerType(layerItem.Layer))
        {
          case "3DMultiPatch": Is3DMultiPatch = true; break;
          case "3DPoint": Is3DPoint = true; break;
          case "3DLine": Is3DLine = true; break;
          case "3DPolygon": Is3DPolygon = true; break;
          case "SceneServicePointCloud": case "PointCloud": IsPointCloud = true; break;
          case "Building": Is3DBuilding = true; break;
          case "IntegratedMesh": IsIntegratedMesh = true; break;
          case "3DVoxel": Is3DVoxel = true; break;
        }
      }
      NotifyPropertyChanged(nameof(IsPointCloud));
    }

    // Another federated server: the draft of a service that runs on it is made again for its connection.
    private async Task ChangeFederatedServerAsync()
    {
      if (DynamicMapService || ImageService || ElevationService || SDSFeatureService || VectorTileServiceByRef || (SceneService && SceneServiceByRef))
        await SetCurrentManifest(GetServiceType(), GetServiceSubType(), GISClient.esriSVCServerType.esriSVCServerType_FullServer);
    }
  }
}
