/*
 * Builds the read-only summary of live traffic status shown on the traffic settings sub-page, and
 * offers commands to refresh it and copy it to the clipboard. Initialize stores the OpenLR and TMC
 * settings and the traffic config service, then runs a first Refresh from the stored initial
 * status JSON. Later refreshes ask the service for fresh status. Refresh uses OpenLR when its
 * settings are ready, falls back to a fixed TMC message when TMC is ready, and otherwise shows a
 * disabled message. SummaryText and Status each raise change notifications for the properties
 * derived from them.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;

using ESRI.ArcGIS.ItemIndex;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  internal sealed class TrafficSettingsLiveSummaryViewModel : ViewModelBase
  {
    private ItemInfoValue _iiv = default;

    private TrafficSettingsLiveOpenLRViewModel _openLRSettings = null;
    private TrafficSettingsLiveTMCViewModel _TMCSettings = null;
    private ITrafficConfigService _trafficConfigService = null;
    private readonly RelayCommand _refreshCmd;
    private readonly RelayCommand _copyToClipboardCmd;

    private string _summaryText;
    private bool _isRefreshCmdEnabled = true;
    private MessageType _status = MessageType.Information;
    private bool _statusVisible = true;

    /// <summary>
    /// In test mode neither command is created, so RefreshCmd and CopyToClipboardCmd are null
    /// there.
    /// </summary>
    public TrafficSettingsLiveSummaryViewModel(TrafficSettingsLiveSubPage parentSubPage)
    {
      if (!FrameworkApplication.TestMode)
      {
        _refreshCmd = new RelayCommand(() =>
        {
          Refresh();
        }, true);
        _copyToClipboardCmd = new RelayCommand(() =>
        {
          CopyToClipboard();
        }, true);
      }

      ParentSubPage = parentSubPage;
      if( parentSubPage.ParentPage?.ProjectItem?.ItemInfoValue is ItemInfoValue iiv )
        _iiv = iiv;
    }

    /// <summary>
    /// Uses the same TestMode check as the constructor, so it never disconnects commands that were
    /// not created.
    /// </summary>
    ~TrafficSettingsLiveSummaryViewModel()
    {
      if (!FrameworkApplication.TestMode)
      {
        _refreshCmd.Disconnect();
        _copyToClipboardCmd.Disconnect();
      }
    }

    #region Initialize & Refresh

    /// <summary>
    /// Refresh dereferences all three arguments, so this must run before any Refresh. Exceptions
    /// are swallowed, which can leave the summary empty.
    /// </summary>
    internal void Initialize(TrafficSettingsLiveOpenLRViewModel OpenLRSettings, TrafficSettingsLiveTMCViewModel TMCSettings, ITrafficConfigService trafficConfigService)
    {
      try
      {
        _openLRSettings = OpenLRSettings;
        _TMCSettings = TMCSettings;
        _trafficConfigService = trafficConfigService;
        Refresh(true);
      }
      catch (Exception)
      { }
    }
    #endregion Initialize & Refresh

    #region Public Properties

    internal TrafficSettingsLiveSubPage ParentSubPage { get; }

    /// <summary>
    /// The RefreshCmd
    /// </summary>
    public ICommand RefreshCmd => _refreshCmd;
    public bool IsRefreshCmdEnabled { get { return _isRefreshCmdEnabled; } set { SetProperty(ref _isRefreshCmdEnabled, value); } }

    /// <summary>
    /// The CopyToClipboardCmd
    /// </summary>
    public ICommand CopyToClipboardCmd => _copyToClipboardCmd;
    public bool CanCopyToClipboard { get { return !string.IsNullOrEmpty(SummaryText); } }

    public string SummaryText { get { return _summaryText; } set { SetProperty(ref _summaryText, value); NotifyPropertyChanged(() => CanCopyToClipboard); } }

    public MessageType Status { get { return _status; } set { SetProperty(ref _status, value); NotifyPropertyChanged(() => StatusText); } }

    /// <summary>
    /// Information, Error and Exception map to ok, fail and error labels. Any other status shows no
    /// text.
    /// </summary>
    public string StatusText
    {
      get
      {
        if (_status == MessageType.Information)
          return TrafficSettingsPropertyPageViewRes.Live_Summary_Status_LabelTextOk;
        else if (_status == MessageType.Error)
          return TrafficSettingsPropertyPageViewRes.Live_Summary_Status_LabelTextFail;
        else if (_status == MessageType.Exception)
          return TrafficSettingsPropertyPageViewRes.Live_Summary_Status_LabelTextError;

        return "";
      }
    }

    public bool StatusVisible { get { return _statusVisible; } set { SetProperty(ref _statusVisible, value); } }
    #endregion Public Properties

    #region Protected Methods

    /// <summary>
    /// The command is disabled for the whole run and re-enabled after the catch, so a failure does
    /// not leave it disabled. The wait cursor is disposed when the method returns.
    /// </summary>
    internal void Refresh(bool useInitialStatus = false)
    {
      using WaitCursor cursor = new();

      IsRefreshCmdEnabled = false;
      // reset all old text first
      Clear();

      bool wantToUseOpenLR = _openLRSettings.IsReadyToUseLiveTrafficStandard;
      bool wantToUseTmc = _TMCSettings.IsReadyToUseLiveTrafficStandard;

      try
      {
        // OpenLR wins when both standards are ready.
        if (wantToUseOpenLR)
        {
          StatusVisible = true;

          string trafficStatus = string.Empty;
          // The initial pass reads the status JSON already held in the auxiliary properties
          // instead of calling the service.
          if (useInitialStatus)
          {
            trafficStatus = ParentSubPage.NetworkDatasetSchemaProps.AuxiliaryTrafficProperties.InitialTrafficStatusJson;
          }
          else
          {
            string trafficClientID = ParentSubPage.NetworkDatasetSchemaProps.AuxiliaryTrafficProperties.NetworkClientID;

            string? pPath = null;
            // Only FGDB and Runtime datasets supply a physical path. Other types pass a null path
            // to the service.
            switch (ParentSubPage.NetworkDatasetSchemaProps.NetworkDatasetType)
            {
              case NetworkDatasetType.FGDB:
              case NetworkDatasetType.Runtime:
                pPath = ParentSubPage.NetworkDatasetSchemaProps.SchemaItemInfoValue?.physicalPath;
                break;
            }
            trafficStatus = _trafficConfigService.GetTrafficStatus(pPath, trafficClientID);
          }

          // A null status string sets nothing, so the summary stays empty after Clear.
          if (trafficStatus != null)
          {
            TrafficStatus status = JsonConvert.DeserializeObject<TrafficStatus>(trafficStatus);
            if (status.trafficCacheStatus != null)
            {
              JToken parsedJson = JToken.Parse(trafficStatus);
              // The summary is the key facts line followed by the full JSON, re-parsed so it
              // prints formatted.
              SummaryText = status.PrintImportantInfo() + Environment.NewLine + parsedJson;
              Status = status.isLastUpdateSuccessful ? MessageType.Information : MessageType.Error;
            }
            else
            {
              StatusVisible = false;
              SummaryText = TrafficSettingsPropertyPageViewRes.Live_Summary_Text_EmptyCache;
              Status = MessageType.Information;
            }
          }
        }
        else if (wantToUseTmc)
        {
          StatusVisible = false;
          SummaryText = TrafficSettingsPropertyPageViewRes.Live_Summary_Text_TMCSource;
          Status = MessageType.Information;
        }
        else
        {
          StatusVisible = false;
          SummaryText = TrafficSettingsPropertyPageViewRes.Live_Summary_Text_Disabled;
          Status = MessageType.Information;
        }
      }
      catch (Exception)
      {
        // The summary text is left as it was when the exception occurred.
        Status = MessageType.Exception;
      }

      IsRefreshCmdEnabled = true;
    }

    public void Clear()
    {
      StatusVisible = false;
      SummaryText = "";
    }

    /// <summary>
    /// Clears the clipboard before setting it, so only the summary text is left there.
    /// </summary>
    internal void CopyToClipboard()
    {
      if (!CanCopyToClipboard)
        return;

      VirtualClipboard.Clear();
      VirtualClipboard.SetText(SummaryText);
    }

    #endregion Protected Methods
  }
}
