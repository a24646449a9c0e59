/*
 * Drives the sharing-pane flow that saves one selected knowledge graph layer as a web layer.
 * InitAsync must run first. It checks for an active sharing session and for exactly one selected
 * knowledge graph layer, then fills the name, title, summary and tags, loads the manifest and
 * builds the preview tree of content to be created. Share then validates, analyzes, and checks the
 * name and folder. It publishes either through an external process or in-process under a
 * cancelable progress dialog, then records the job id and checks that job's status. Each failure
 * after the busy flag is set clears the busy and sharing flags, and most failures also set
 * FailedToShare with a message.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Sharing;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing;
using ArcGIS.Desktop.Sharing.Properties;
using ESRI.ArcGIS.ItemIndex;
using GISClient;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
  class SaveKnowledgeGraphLayerViewModel : WebLayerViewModel
  {
    public SaveKnowledgeGraphLayerViewModel() : base()
    {
      // The package type is set at construction so the base view model treats this session as
      // saving a knowledge graph layer.
      SetPackageType(esriPackageType.esriPackageType_SaveKnowledgeGraphLayer);
    }

    public override ObservableCollection<PanelHeader> SharingMapPanelHeader
    {
      get
      {
        // The headers are built only when the collection is null or empty, so the two tabs,
        // General and Content, are created once and then reused.
        if (_panelHeader is null || _panelHeader.Count() == 0)
        {
          _panelHeader = new ObservableCollection<PanelHeader>();
          PanelHeader general = new PanelHeader { Text = Properties.Resources.General };
          PanelHeader content = new PanelHeader { Text = Properties.Resources.Content };
          _panelHeader.Add(general);
          _panelHeader.Add(content);
        }
        return _panelHeader;
      }
    }

    /// <summary>
    /// InitAsync copies the layer name here, so it holds the name as it was at initialization,
    /// whatever DisplayName later becomes.
    /// </summary>
    public string SourceName { get; set; }

    public override string FinishSharingMessage
    {
      get => ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.FinishSaving;
    }

    public override string PublishButtonText
    {
      get => ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.SaveText;
    }

    public async Task<bool> InitAsync()
    {
      // Without an active sharing session this returns false before Reset or any other state
      // change.
      if (SharingModule.GetActiveSharingSession() == null)
        return false;

      // Reset and the map capture run before the selection checks, so a false return for a wrong
      // selection still leaves the view model reset.
      Reset();

      // select items only
      SelectionOnly = true;

      // get active map
      _activeMap = DockPaneVM.CurrentMapView.Map;

      //get selected layer
      if (SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count != 1)
        return false;

      // Zero selected layers, several, or a single layer of another type all make InitAsync return
      // false.
      if (SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0] is not ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer)
        return false;

      // add the layer to layer list
      LayerItems.Add(new LayerItem(SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0]));

      // set message to not displayed
      ValidName = Visibility.Collapsed;

      //upload online by default
      UploadOnline = true;
      SaveLocal = false;

      DisplayName = SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0].Name;
      SourceName = DisplayName;

      Title = string.Format(Resources.SaveWebKnowledgeGraphLayerTitleFormat, DisplayName);

      // Item info is looked up by the layer's URI; a null result leaves Summary and tags as Reset
      // left them.
      var iteminfovalue = await ItemInfoHelper.GetItemInfoValueForSharingAsync(LayerItems[0].Layer.URI);

      // summary
      if (iteminfovalue is not null)
      {
        // A null snippet becomes an empty string, so this path never sets Summary to null.
        Summary = iteminfovalue.Value.snippet == null ? string.Empty : iteminfovalue.Value.snippet;
        SetTags(iteminfovalue.Value.tags);
      }

      // check valid relative path changed
      UpdateValidFederateServerInfo(string.Empty);

      // These two flags mark the content as a knowledge graph layer service rather than a feature
      // service before the manifest and content tree are built.
      _featureService = false;

      KnowledgeGraphLayerService = true;

      // get manifest
      await GetManifest(eSVCServiceType.eSVCServiceTypeESRI, string.Empty, esriSVCServerType.esriSVCServerType_LightweightOnline, 0, string.Empty);

      // update jobs folder/service name
      await UpdateNewContent(Folder, DisplayName);
   
      await UpdateSharingPaneMessage();

      // Cleared only after every field above is filled, so the pane starts out unmodified.
      IsModified = false;
      IsBusy = false;

      return true;
    }

    public override async Task Share()
    {
      // The job id and job message from an earlier run are cleared before any check, so a failed
      // attempt never shows a stale job.
      CurrentJobID = -1;
      HideJobMessage();

      FailedToShare = false;
      // This check returns before IsBusy is set, so there is no busy state to undo.
      if (!ValidToShare)
      {
        FailedToShare = true;
        FailedToShareMessage = "ValidToShare is false";
        return;
      }

      this.NotifyPropertyChanged(() => ManageWebURLMessage);

      //get active sharing session
      SharingSession activeSession = SharingModule.GetActiveSharingSession();
      // A missing session returns silently and does not set FailedToShare.
      if (activeSession == null)
        return;

      // show busy animation
      IsBusy = true;

      ShowLayerTypeWarning = Visibility.Collapsed;
      // When IsRightActiveMapView reports false, the current map view and then the TOC are
      // activated before the config update and the analysis run.
      if (!DockPaneVM.IsRightActiveMapView())
      {
        DockPaneVM.ActivateCurrentMapView();

        // activate TOC
        DockPaneVM.Activate();
      }

      // update service config based on publish to
      UpdateConfig();

      // UpdateSharingInfo runs after UpdateConfig, so it works from the settings chosen in the
      // pane.
      if (!UpdateSharingInfo(false))
      {
        IsBusy = false;
        FailedToShare = true;
        FailedToShareMessage = "Failed in UpdateSharingInfo()";
        return;
      }

      // _isSharing is set only after the early checks; every later exit sets it back to false.
      _isSharing = true;

      // run analyze
      if (!await AnalyzeInternal())
      {
        ErrorMessage = Resources.ErrorTitle;
        this.NotifyPropertyChanged(() => ErrorMessage);
        ShowError = Visibility.Visible;
        _isSharing = false;
        IsBusy = false;
        FailedToShare = true;
        FailedToShareMessage = "Failed to run Analyze()";
        return;
      }

      //make sure no errors returned from the analyzer
      if (DockPaneVM.AnalyzerResultsVM.ErrorNum > 0)
      {
        SelectedIndex = 2;  // show analyzer messages
        ErrorMessage = Resources.ErrorShareMessage;
        this.NotifyPropertyChanged(() => ErrorMessage);
        ShowError = Visibility.Visible;
        _isSharing = false;
        IsBusy = false;
        FailedToShare = true;
        FailedToShareMessage = "Failed with analyze error";
        return;
      }

      // check the service name
      if (!(await CheckServiceName() && await CheckServiceFolder()))
      {
        // Failure messages come from the checks themselves. The folder is checked only when the
        // name check passes.
        _isSharing = false;
        IsBusy = false;
        return;
      }

      IsModified = false;

      //set sharing is in progress
      SharingModule.SetProcessingStatus(eOverallProcessingStatus.overallProcessingStatusInProgress);

      // The external-process path publishes with no progressor and no dialog, and it does not call
      // InitializeSharingJob.
      if (RunningExternalProcess())
      {
        try
        {
          //Publish
          await activeSession.PublishAsync(Progressor.None);
          SharingModule.SetStartExternalProcess();
        }
        catch (Exception ex)
        {
          ErrorMessage = ex.Message;
          this.NotifyPropertyChanged(() => ErrorMessage);
          ShowError = Visibility.Visible;
          _isSharing = false;
          IsBusy = false;
          FailedToShare = true;
          FailedToShareMessage = ErrorMessage;
          return;
        }

        // The job id is read after PublishAsync returns. The start event is sent only when
        // ExternalSessionID is non-empty.
        CurrentJobID = activeSession.SharingInfo.processID;
        if (!string.IsNullOrEmpty(ExternalSessionID))
          SharingPaneStatusEvent.Publish(new SharingPaneStatusEventArgs(ExternalSessionID, SharingPaneStatus.Start, CurrentJobID));

        _isSharing = false;
        // _isSharing is cleared while IsSharingProcessRunning stays true, which separates the
        // submit phase from the running job.
        IsSharingProcessRunning = true;

        //set timer to query status of current process
        if (!await CheckCurrentProcess(CurrentJobID, false))
        {
          IsSharingProcessRunning = false;
          ErrorMessage = Resources.FailedCheckProcessMsg;
          this.NotifyPropertyChanged(() => ErrorMessage);
          ShowError = Visibility.Visible;
          IsBusy = false;
          FailedToShare = true;
          FailedToShareMessage = ErrorMessage;
          return;
        }

        IsBusy = false;
        return;
      }

      // The dialog's progressor source is registered on SharingModule, and a cancel from it
      // surfaces as the OperationCanceledException handled below.
      var progDlg = new ProgressDialog(Resources.PublishingProgress, Resources.CancelingMessage, false);
      var progSource = new CancelableProgressorSource(progDlg);

      SharingModule.ActiveProgressSource = progSource;
      progDlg.Show();

      try
      {
        // InitializeSharingJob has to complete before PublishAsync on this path.
        await activeSession.InitializeSharingJob();  // set passcode
        //Publish
        await activeSession.PublishAsync(progSource.Progressor);
      }
      catch (OperationCanceledException) // user canceled
      {
        progDlg.Hide();
        // The job id is still recorded on cancel or failure, so later status handling can refer to
        // the job.
        CurrentJobID = activeSession.SharingInfo.processID;
        ErrorMessage = Resources.CancelSharingMessage;
        this.NotifyPropertyChanged(() => ErrorMessage);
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
        CurrentJobID = activeSession.SharingInfo.processID;
        ErrorMessage = ex.Message;
        this.NotifyPropertyChanged(() => ErrorMessage);
        ShowError = Visibility.Visible;
        _isSharing = false;
        IsBusy = false;
        FailedToShare = true;
        FailedToShareMessage = ErrorMessage;
        return;
      }

      progDlg.Hide();

      CurrentJobID = activeSession.SharingInfo.processID;
      if (!string.IsNullOrEmpty(ExternalSessionID))
        SharingPaneStatusEvent.Publish(new SharingPaneStatusEventArgs(ExternalSessionID, SharingPaneStatus.Start, CurrentJobID));

      // A failed status check reports an error but, unlike the external path, does not return
      // early; the flags are cleared below either way.
      if (!await CheckCurrentProcess(CurrentJobID, false))
      {
        ErrorMessage = Resources.FailedCheckProcessMsg;
        this.NotifyPropertyChanged(() => ErrorMessage);
        ShowError = Visibility.Visible;
        FailedToShare = true;
        FailedToShareMessage = ErrorMessage;
      }

      _isSharing = false;
      IsBusy = false;
    }

    // get success message
    public override string GetSuccessMessage()
    {
      string successMsg;

      // The table message needs both _tableOnly and FeatureService. Otherwise a standalone server
      // gets the map service message, and every other case gets the web layer message, stamped
      // with the current local time.
      if ((_tableOnly) && FeatureService)
        successMsg = Resources.SuccessShareWebTableMessage;
      else if (PublishToStandaloneServer)
        successMsg = Resources.SuccessShareMapServiceMessage;
      else
        successMsg = Resources.SuccessShareWebLayerMessage;

      return string.Format(Resources.ShowMessageFormat, successMsg, DateTime.Now);
    }

    /// <summary>
    /// Rebuilds the preview tree. The root holds either the new service directly or a folder that
    /// holds it, and an empty folder string means the root. For folder "Jobs" and one composite
    /// layer with two layers and one table, the tree is root, then Jobs, then the service, then
    /// three children. folder must not be null, since its Length is read.
    /// </summary>
    public override async Task UpdateNewContent(string folder, string name)
    {
      ServiceItemType contentType = ServiceItemType.ServiceItemTypeKnowledgeGraphLayer;

      ServiceFolderItemViewModel folderItem = null;
      // check if a folder
      if (folder.Length > 0)
      {
        // The folder node is built outside the lock and attached to the root only at the end.
        folderItem = new ServiceFolderItemViewModel(_rootFolderItem, _rootFolderItem, true, folder);
        folderItem.Children.Clear();
      }

      // All changes to the shared root tree and NewServiceItem happen under _locks. The selection
      // is cleared before the children it may refer to are removed.
      lock (_locks)
      {
        _rootFolderItem.ItemSelection.ClearSelection();

        _rootFolderItem.Children.Clear();

        NewServiceItem.Clear();
        NewServiceItem.Add(_rootFolderItem);
        ServiceItemViewModel newService = new ServiceItemViewModel(_rootFolderItem, ((folder.Length > 0) ? folderItem : _rootFolderItem), true,
                                                                   name, contentType,
                                                                   "", "", "");
        newService.Children.Clear();

        // create a layer item
        foreach (var item in LayerItems)
        {
          // Only CompositeLayerWithTables items add children, one per layer and one per standalone
          // table, all tagged as feature service entries. Any other layer item adds none.
          if (item.Layer is CompositeLayerWithTables compLayer)
          {
            foreach (var layer in compLayer.Layers)
            {
              ServiceLayerItemViewModel layerItem = new ServiceLayerItemViewModel(_rootFolderItem, newService, true, layer,
                                                                                  ServiceType.LayerServiceTypeFeatureService, null,
                                                                                  false, false, false, false);
              newService.Children.Add(layerItem);
            }

            foreach (var table in compLayer.StandaloneTables)
            {
              ServiceLayerItemViewModel layerItem = new ServiceLayerItemViewModel(_rootFolderItem, newService, true, table,
                                                                                  ServiceType.LayerServiceTypeFeatureService, null,
                                                                                  false, false, false, false);
              newService.Children.Add(layerItem);
            }
          }
        }

        // For a non-empty folder, the service goes under the folder and the folder under the root;
        // otherwise the service goes straight under the root.
        if (folder.Length == 0)
          _rootFolderItem.Children.Add(newService);
        else if (folderItem is not null)
        {
          folderItem.Children.Add(newService);
          _rootFolderItem.Children.Add(folderItem);
        }
      }
    }

    public override async Task ChangeManifestAsync()
    {
      // A manifest change only refreshes the pane message and the share-related bindings.
      UpdateSharingPaneMessage();
    }

    public override string GetShareTooltip()
    {
      return Resources.SaveKnowledgeGraphLayerTooltip;
    }

    public async Task UpdateSharingPaneMessage()
    {
      ShowSharingPaneErrorMessage = Visibility.Collapsed;
      ShowHostedTableMessage = Visibility.Collapsed;

      // The error message shows when the connection is not a portal or the portal version is below
      // the minimum in the code. GetDisabledTooltip applies the same test. The hosted table
      // message is always hidden here.
      if (!DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("2024.2"))
      {
        SharingPaneErrorMessage = Resources.PortalNotSupportedKnowledgeGraphLayerMessage;
        ShowSharingPaneErrorMessage = Visibility.Visible;
      }

      // These notifications make bindings reread the share state and tooltips that depend on the
      // message just set.
      this.NotifyPropertyChanged(() => ValidToShare);
      this.NotifyPropertyChanged(() => AnalyzeTooltip);
      this.NotifyPropertyChanged(() => ShareTooltip);
      this.NotifyPropertyChanged(() => EnableAnalyzeShare);
    }

    public override string GetDisabledTooltip()
    {
      if (!DockPaneVM.IsPortal || DockPaneVM.PortalVersion < new Version("2024.2"))
        return Resources.PortalNotSupportedKnowledgeGraphLayerMessage;

      return base.GetDisabledTooltip();
    }

    // check existing name
    private async Task<bool> CheckServiceName()
    {
      //verify that the name is unique            
      string existMsg;
      try
      {
        // A web item of type Knowledge Graph Layer with the same Name in the same Folder counts as
        // a clash. In test mode the failure is still recorded, but no dialog is shown.
        if (await SharingModule.DoesWebItemExistAsync(Name, Folder, "Knowledge Graph Layer"))
        {
          existMsg = string.Format(Resources.KnowledgeGraphLayerNameExistMessage, Name);
          FailedToShare = true;
          FailedToShareMessage = existMsg;
          if (FrameworkApplication.TestMode)
            return false;

          DialogManager.ShowMessageBox(existMsg, Resources.ErrorTitle,
                                             MessageBoxButton.OK, MessageBoxImage.Error);
          return false;
        }
      }
      catch
      {
        // Any exception from the lookup refreshes the federated server, records a connection
        // failure and returns false.
        await DockPaneVM.UpdateFederatedServer();

        if (!FrameworkApplication.TestMode)
          DialogManager.ShowMessageBox(Resources.FailedCheckServerMessage, Resources.ConnectionError,
                                       MessageBoxButton.OK, MessageBoxImage.Error);

        FailedToShare = true;
        FailedToShareMessage = Resources.FailedCheckServerMessage;
        return false;
      }
      return true;
    }
  }
}
