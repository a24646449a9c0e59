/*
 * Drives the live-traffic TMC settings of a network dataset's traffic property page. Initialize
 * reads the dataset schema props: it collects the candidate traffic tables and the string fields
 * of the chosen table, and it loads the authorization portals and the persisted feed update type.
 * Four mutually exclusive booleans act as radio buttons, and each one routes through
 * SetFeedUpdateType. That method swaps ActiveFeedProps for a view model built by
 * FeedPropsVMFactory and records the choice on the TMC feed manager. Property changes from the
 * active portal and from the active feed props are forwarded and mark the parent sub page
 * modified. UpdateSubStatus then composes a single error, warning or success label.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  internal sealed class TrafficSettingsLiveTMCTrafficViewModel
    : TrafficSettingsLiveTrafficViewModelBase
  {
    /// <summary>
    /// Commands are created only outside test mode, so in test mode both command fields stay null.
    /// The browse command is enabled only while feed props can be updated and the directory feed
    /// type is selected.
    /// </summary>
    public TrafficSettingsLiveTMCTrafficViewModel(TrafficSettingsLiveTrafficSubPage parentSubPage)
      : base(LiveTrafficStandard.TMC, parentSubPage)
    {
      if (!FrameworkApplication.TestMode)
      {
        _browseTrafficFeedDirectoryCmd = new RelayCommand(() =>
        {
          BrowseTrafficFeedDirectory();
        }, () =>
        {
          return
            CanUpdateTrafficFeedProps &&
            IsTrafficFeedUpdateTypeDirectory
            ;
        }, true, true);

        _configureTrafficDataServiceCmd = new RelayCommand(() =>
        {
          ShowConfigureTrafficDataServiceDialogTMC();
        }, true);
      }
    }

    /// <summary>
    /// Uses the same TestMode guard as the constructor, because in test mode the command fields
    /// were never assigned and disconnecting them would dereference null.
    /// </summary>
    ~TrafficSettingsLiveTMCTrafficViewModel()
    {
      if (!FrameworkApplication.TestMode)
      {
        _browseTrafficFeedDirectoryCmd.Disconnect();

        _configureTrafficDataServiceCmd.Disconnect();
      }
    }

    /// <summary>
    /// A missing grandparent page counts as unsupported through the null-coalescing true, and both
    /// cases return without touching any state. An exception anywhere in the body is shown as an
    /// error label, and IsInitialized stays false, so UpdateSubStatus keeps returning early.
    /// </summary>
    internal void Initialize()
    {
      if (GrandParentPage?.IsUnsupported ?? true)
      {
        return;
      }
      try
      {
        var ndsTraffic = NetworkDatasetSchemaProps.TrafficDataModel;

        // The request flag comes from the grandparent page's list of standards in use, not from
        // the feed manager.
        IsRequestedToUseLiveTrafficStandard =
          GrandParentPage.UsedLiveTrafficStandards.Contains(LiveTrafficStandard.TMC)
          ;

        // Keeps only the source schemas whose geometry type is the null geometry, that is, schemas
        // without geometry.
        var ndsSourceSchemas = NetworkDatasetSchemaProps.DataSourceSchemaItemStructs
          .Where(s => s.GeometryType == mitaDorType.mitaDorNull)
          .ToArray();

        var candidateLiveTrafficTables = new List<NDSourceSchema>();
        // The masked compare tests whether the traffic auxiliary bit is set, whatever other
        // auxiliary bits a table also carries.
        var auxTrafficNDSSchemas = ndsSourceSchemas
          .Where(ts => (ts.AuxiliarySchemaTypesFlag & esriNetworkSchemaAuxiliaryType.esriNetworkSchemaAuxiliaryTypeTraffic) == esriNetworkSchemaAuxiliaryType.esriNetworkSchemaAuxiliaryTypeTraffic)
          ;
        // When at least one traffic table exists, an entry from NDSourceSchemaStructFactory is
        // placed ahead of the traffic tables in the list. When none exists the list stays empty,
        // and UpdateSubStatus reports that through the no-candidate-tables warning.
        if (auxTrafficNDSSchemas.Any())
        {
          candidateLiveTrafficTables.Add(NetworkDatasetSchemaProps.NDSourceSchemaStructFactory());

          candidateLiveTrafficTables.AddRange(auxTrafficNDSSchemas);
        }

        CandidateLiveTrafficTables = candidateLiveTrafficTables.ToArray();

        CandidateLiveTrafficTableNames =
         new ObservableCollection<string>(CandidateLiveTrafficTables.Select(ts => ts.TableName));

        // The field name is assigned before the table name and before the refresh.
        // RefreshLiveTrafficFields keeps the current field only if it is among the new table's
        // string fields, so this order lets the persisted field survive.
        LiveTrafficFieldName = ndsTraffic.DynamicTrafficTMCFieldName;
        LiveTrafficTableName = ndsTraffic.DynamicTrafficTableName;

        // Called explicitly because the table-name setter refreshes only once the grandparent page
        // is initialized.
        RefreshLiveTrafficFields();

        var mgrTMCLiveTrafficFeeds = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager;

        // A missing feed manager is treated as no feed.
        var feedUpdateType = mgrTMCLiveTrafficFeeds?.ActiveFeedUpdateType ?? TrafficFeedUpdateType.None;

        // The persisted type is captured before SetFeedUpdateType can change the manager's active
        // type. The auto-property raises no notification, so the change is announced by hand on
        // the next line.
        IsPersistedFeedUpdateTypeGPServiceAuthorizedByCredentials =
          feedUpdateType == TrafficFeedUpdateType.GPServiceAuthorizedByCredentials;

        NotifyPropertyChanged(nameof(IsPersistedFeedUpdateTypeGPServiceAuthorizedByCredentials));

        // Portals are loaded before the feed type is applied, so that SetFeedUpdateType can copy
        // the status from ActiveAuthorizationPortal into a portal-authorized feed view model.
        UpdateAuthorizationPortals();

        // Without a field name, no feed can be used, so the persisted feed type is overridden with
        // None.
        if (string.IsNullOrWhiteSpace(LiveTrafficFieldName))
        {
          feedUpdateType = TrafficFeedUpdateType.None;
        }

        SetFeedUpdateType(mgrTMCLiveTrafficFeeds, feedUpdateType);

        ShowMessageLabel = false;

        IsInitialized = true;
      }
      catch (Exception exc)
      {
        MessageLabel = exc.ToString();

        ShowMessageLabel = true;

        MessageType = MessageType.Error;
      }
    }

    #region Live Traffic

    /// <summary>
    /// The new table name is written through to the traffic data model only after the grandparent
    /// page is initialized. During Initialize, only the view model value changes.
    /// </summary>
    public string LiveTrafficTableName
    {
      get => _liveTrafficTableName;
      set
      {
        if (SetProperty(ref _liveTrafficTableName, value))
        {
          var ndsTraffic = NetworkDatasetSchemaProps.TrafficDataModel;
          if (GrandParentPage.IsInitialized && ndsTraffic is not null)
          {
            ndsTraffic.DynamicTrafficTableName = value;

            try
            {
              // IsDelaySetModified stays true while the refresh cascades into the field-name and
              // feed-type setters. The finally block clears it even if the refresh throws, and
              // SetParentSubPageModified then runs once afterwards.
              IsDelaySetModified = true;

              RefreshLiveTrafficFields();

              // If the newly chosen table has no string field that could be selected, the feed is
              // reset to None.
              if (string.IsNullOrWhiteSpace(LiveTrafficFieldName))
              {
                var mgrTMCLiveTrafficFeeds = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager;

                SetFeedUpdateType(mgrTMCLiveTrafficFeeds, TrafficFeedUpdateType.None);
              }
            }
            catch (Exception exc)
            {
              ExceptionLogger.Log(exc);
            }
            finally
            {
              IsDelaySetModified = false;
            }

            SetParentSubPageModified();
          }
        }
      }
    }

    /// <summary>
    /// Writes through to the data model's TMC field name only when the grandparent page is
    /// initialized and the data model exists.
    /// </summary>
    public string LiveTrafficFieldName
    {
      get => _liveTrafficFieldName;
      set
      {
        if (SetProperty(ref _liveTrafficFieldName, value))
        {
          var ndsTraffic = NetworkDatasetSchemaProps.TrafficDataModel;
          if (GrandParentPage.IsInitialized && ndsTraffic is not null)
          {
            ndsTraffic.DynamicTrafficTMCFieldName = value;

            SetParentSubPageModified();
          }
        }
      }
    }

    #endregion Live Traffic

    #region TrafficFeedUpdateType

    /// <summary>
    /// Only a transition to true acts. A transition to false is ignored because SetFeedUpdateType
    /// clears the other flags itself. Calls that arrive while SetFeedUpdateType is running return
    /// at its IsUpdatingFeedType guard.
    /// </summary>
    public bool IsTrafficFeedUpdateTypeNone
    {
      get => _isTrafficFeedUpdateTypeNone;
      set
      {
        if (SetProperty(ref _isTrafficFeedUpdateTypeNone, value))
        {
          if (value)
          {
            var mgrTMCLiveTrafficFeeds = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager;
            if (mgrTMCLiveTrafficFeeds is not null)
            {
              SetFeedUpdateType(mgrTMCLiveTrafficFeeds, TrafficFeedUpdateType.None);
            }
          }
        }
      }
    }

    /// <summary>
    /// Selecting portal authorization makes SetFeedUpdateType build the portal feed view model and
    /// seed its status from the active portal.
    /// </summary>
    public bool IsTrafficFeedUpdateTypeGPServiceAuthorizedByPortal
    {
      get => _isTrafficFeedUpdateTypeGPServiceAuthorizedByPortal;
      set
      {
        if (SetProperty(ref _isTrafficFeedUpdateTypeGPServiceAuthorizedByPortal, value))
        {
          if (value)
          {
            var mgrTMCLiveTrafficFeeds = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager;
            if (mgrTMCLiveTrafficFeeds is not null)
            {
              SetFeedUpdateType(mgrTMCLiveTrafficFeeds, TrafficFeedUpdateType.GPServiceAuthorizedByPortal);
            }
          }
        }
      }
    }

    public bool IsTrafficFeedUpdateTypeDirectory
    {
      get => _isTrafficFeedUpdateTypeDirectory;
      set
      {
        if (SetProperty(ref _isTrafficFeedUpdateTypeDirectory, value))
        {
          if (value)
          {
            var mgrTMCLiveTrafficFeeds = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager;
            if (mgrTMCLiveTrafficFeeds is not null)
            {
              SetFeedUpdateType(mgrTMCLiveTrafficFeeds, TrafficFeedUpdateType.Directory);
            }
          }
        }
      }
    }

    /// <summary>
    /// Unlike the other three flags, this one also requires the grandparent page to be initialized
    /// before it switches the feed type.
    /// </summary>
    public bool IsTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials
    {
      get => _isTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials;
      set
      {
        if (SetProperty(ref _isTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials, value))
        {
          if (value)
          {
            var mgrTMCLiveTrafficFeeds = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager;
            if (GrandParentPage.IsInitialized && mgrTMCLiveTrafficFeeds is not null)
            {
              SetFeedUpdateType(mgrTMCLiveTrafficFeeds, TrafficFeedUpdateType.GPServiceAuthorizedByCredentials);
            }
          }
        }
      }
    }

    /// <summary>
    /// Plain auto-property with no change notification; Initialize raises the notification for it
    /// manually.
    /// </summary>
    public bool IsPersistedFeedUpdateTypeGPServiceAuthorizedByCredentials { get; set; }

    /// <summary>
    /// Re-entrancy guard held by SetFeedUpdateType while it flips the four type flags, whose
    /// setters would otherwise call back into it.
    /// </summary>
    private bool IsUpdatingFeedType { get; set; }

    #endregion TrafficFeedUpdateType

    #region TrafficFeedGPServiceAuthorizationPortalViewModel

    public bool HasAnyAuthorizationPortals
    {
      get => _hasAnyAuthorizationPortals;
      set => SetProperty(ref _hasAnyAuthorizationPortals, value);
    }

    /// <summary>
    /// Moves the PropertyChanged subscription from the items of the previous collection to the
    /// items of the new one. Items are subscribed only when the collection is assigned, so
    /// UpdateAuthorizationPortals replaces the whole collection rather than editing it.
    /// </summary>
    public ObservableCollection<TrafficFeedGPServiceAuthorizationPortalViewModel> AuthorizationPortals
    {
      get => _authorizationPortals;
      set
      {
        var prevValue = _authorizationPortals;

        if (SetProperty(ref _authorizationPortals, value))
        {
          if (!FrameworkApplication.TestMode)
          {
            if (prevValue is not null)
            {
              foreach (var vm in prevValue)
              {
                vm.PropertyChanged -= AuthorizationPortal_PropertyChanged;
              }
            }

            if (value is not null)
            {
              foreach (var vm in value)
              {
                vm.PropertyChanged += AuthorizationPortal_PropertyChanged;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// SwitchAuthorizationPortal sets this while it assigns a task name, so
    /// AuthorizationPortal_PropertyChanged skips copying the task name and querying its status.
    /// </summary>
    public bool IsUpdatingActiveAuthorizationPortal { get; set; }

    /// <summary>
    /// The returned Task of SwitchAuthorizationPortal is not awaited, so the setter can return
    /// before the portal traffic check and the following status update finish.
    /// </summary>
    public TrafficFeedGPServiceAuthorizationPortalViewModel ActiveAuthorizationPortal
    {
      get => _activeAuthorizationPortal;
      set
      {
        var prevValue = _activeAuthorizationPortal;

        if (SetProperty(ref _activeAuthorizationPortal, value))
        {
          SwitchAuthorizationPortal(value, prevValue);
        }
      }
    }

    /// <summary>
    /// Moves the change handler from the old feed props to the new ones. Once the page is
    /// initialized, it also pushes the view values into the new model and stores that model as the
    /// dataset's TrafficFeedLocation; a null value clears the location.
    /// </summary>
    public TrafficFeedPropsViewModelBase ActiveFeedProps
    {
      get => _activeFeedProp;
      set
      {
        var prevValue = _activeFeedProp;

        if (SetProperty(ref _activeFeedProp, value))
        {
          if (!FrameworkApplication.TestMode)
          {
            if (prevValue is not null)
            {
              prevValue.PropertyChanged -= TrafficFeedProps_PropertyChanged;
            }

            if (value is not null)
            {
              value.PropertyChanged += TrafficFeedProps_PropertyChanged;
            }
          }

          var ndsTraffic = NetworkDatasetSchemaProps.TrafficDataModel;
          if (GrandParentPage.IsInitialized && ndsTraffic is not null)
          {
            value?.SynchronizeAssociatedModel();

            ndsTraffic.TrafficFeedLocation = value?.TrafficFeedModel;
          }
        }
      }
    }

    #endregion TrafficFeedGPServiceAuthorizationPortalViewModel

    /// <summary>
    /// Kept in the same order as CandidateLiveTrafficTableNames, and RefreshLiveTrafficFields looks
    /// tables up in it by name.
    /// </summary>
    private NDSourceSchema[] CandidateLiveTrafficTables { get; set; }

    public ObservableCollection<string> CandidateLiveTrafficTableNames
    {
      get => _candidateLiveTrafficTableNames;
      set => SetProperty(ref _candidateLiveTrafficTableNames, value);
    }

    public ObservableCollection<string> CandidateLiveTrafficFieldNames
    {
      get => _candidateLiveTrafficFieldNames;
      set => SetProperty(ref _candidateLiveTrafficFieldNames, value);
    }

    public ICommand BrowseTrafficFeedDirectoryCmd => _browseTrafficFeedDirectoryCmd;

    public ICommand ConfigureTrafficDataServiceCmd => _configureTrafficDataServiceCmd;

    #region Events

    /// <summary>
    /// Only changes to the feed value description, status message or status type mark the parent
    /// sub page modified; every other property is ignored.
    /// </summary>
    private void TrafficFeedProps_PropertyChanged(object sender, PropertyChangedEventArgs eargs)
    {
      try
      {
        if (sender is not TrafficFeedPropsViewModelBase vmFeedProps)
        {
          return;
        }

        if (eargs is null)
        {
          return;
        }

        switch (eargs.PropertyName)
        {
          case nameof(TrafficFeedPropsViewModelBase.FeedPropsValueDescription):
          case nameof(TrafficFeedPropsViewModelBase.StatusMessage):
          case nameof(TrafficFeedPropsViewModelBase.StatusMessageType):
            SetParentSubPageModified();
            break;
          default:
            return;
        }
      }
      catch (Exception exc)
      {
        ExceptionLogger.Log(exc);
      }
    }

    /// <summary>
    /// Forwards a portal change only when portal authorization is selected, the sender is the
    /// active portal, and the active feed props are a portal-authorized view model. Any property
    /// handled here marks the parent sub page modified for this standard.
    /// </summary>
    private void AuthorizationPortal_PropertyChanged(object sender, PropertyChangedEventArgs eargs)
    {
      try
      {
        if (sender is not TrafficFeedGPServiceAuthorizationPortalViewModel eventArgsOwner)
        {
          return;
        }

        if (eargs is null)
        {
          return;
        }

        if (!IsTrafficFeedUpdateTypeGPServiceAuthorizedByPortal)
        {
          return;
        }

        if (eventArgsOwner != ActiveAuthorizationPortal)
        {
          return;
        }

        if (ActiveFeedProps is TrafficFeedGPServiceAuthorizedByPortalViewModel vmAuthorizedByPortal)
        {
          switch (eargs.PropertyName)
          {
            // A task name change is copied to the feed props, and a non-empty name is re-queried
            // for its status message. The copy is skipped while SwitchAuthorizationPortal is
            // assigning the name itself.
            case nameof(TrafficFeedGPServiceAuthorizationPortalViewModel.TaskName):
              if (!IsUpdatingActiveAuthorizationPortal)
              {
                var taskName = eventArgsOwner.TaskName;

                vmAuthorizedByPortal.TaskName = taskName;

                // update the status message and output document link

                if (!string.IsNullOrEmpty(taskName))
                {
                  var (message, messageType) = eventArgsOwner.QueryTaskNameStatus(taskName);

                  vmAuthorizedByPortal.AssignStatus(message, messageType);
                }
              }
              break;
            case nameof(TrafficFeedGPServiceAuthorizationPortalViewModel.StatusMessageType):
              vmAuthorizedByPortal.StatusMessageType = eventArgsOwner.StatusMessageType;
              break;
            case nameof(TrafficFeedGPServiceAuthorizationPortalViewModel.StatusMessage):
              vmAuthorizedByPortal.StatusMessage = eventArgsOwner.StatusMessage;
              break;
            default:
              return;
          }

          ParentSubPage.SetModified(Standard);
        }
      }
      catch (Exception exc)
      {
        ExceptionLogger.Log(exc);
      }
    }

    #endregion Events

    /// <summary>
    /// Does nothing until Initialize has succeeded. The messages below are collected into separate
    /// error and warning slots, and a single label is chosen from them at the end.
    /// </summary>
    internal override void UpdateSubStatus()
    {
      if (!IsInitialized)
      {
        return;
      }

      base.UpdateSubStatus();

      UpdateSubMissingFlags();

      var grandParentStatusFlags = GrandParentPage.MissingFlags;

      // Masks the grandparent's missing flags down to the TMC category. The standard counts as
      // valid when nothing in that category is missing, or when the only missing item is the feed
      // and a non-None feed is assigned. For example, flags equal to LiveTMCTrafficFeed with a
      // Directory feed active is valid; with the None feed active it is invalid.
      var liveTFLTMCTrafficFlags = grandParentStatusFlags & TrafficFlagsContext.GetLiveTrafficCategory(Standard);

      bool isValidLiveTrafficStandard =
          liveTFLTMCTrafficFlags == TrafficSchemaTypeEnumFlag.None ||
          (
            liveTFLTMCTrafficFlags == TrafficSchemaTypeEnumFlag.LiveTMCTrafficFeed &&
            HasAssignedFeed
          )
          ;

      string messageText = string.Empty;

      string errMessageText = string.Empty;

      string warnMessageText = string.Empty;

      // Falls back to the generic read-only text when the schema props give no message of their
      // own.
      string datasetReadOnlyMessageText =
        NetworkDatasetSchemaProps?.DefaultDatasetNotEditableMessage
        ?? GeneralNetworkDatasetPropertyPageViewRes.PrivilegeStatus_ReadOnly;

      ShowSetupTrafficDataServiceHyperlinks = false;

      // Using the standard can be requested only when the dataset supports traffic and is
      // editable; missing schema props count as false.
      var canRequestToUseLiveTrafficStandard =
        (NetworkDatasetSchemaProps?.SupportsTraffic ?? false)
        &&
        (NetworkDatasetSchemaProps?.IsDatasetEditable ?? false)
        ;

      // This is true when the auxiliary usage flags include TimeZone. Editability comes in
      // separately through canRequestToUseLiveTrafficStandard at the next step.
      var isDatasetEditableAndHasTimeZone =
        (NetworkDatasetSchemaProps?.AuxiliaryUsageTypesFlag ?? AuxiliaryUsageTypesFlag.None)
          .HasFlag(AuxiliaryUsageTypesFlag.TimeZone)
        ;

      var canEditItems = false;

      if (IsRequestedToUseLiveTrafficStandard)
      {
        canEditItems =
          canRequestToUseLiveTrafficStandard && isDatasetEditableAndHasTimeZone
          ;

        // Set the sub message

        var messageType =
          NetworkDatasetSchemaProps?.MessageType
          ?? MessageType.Error;

        // Missing schema props default to Error, so the read-only text then shows as an error.
        // Message types other than Warning and Error leave both slots empty.
        switch (messageType)
        {
          case MessageType.Warning:
            {
              warnMessageText = datasetReadOnlyMessageText;
            }
            break;
          case MessageType.Error:
            {
              errMessageText = datasetReadOnlyMessageText;
            }
            break;
        }

        if (isValidLiveTrafficStandard)
        {
          ActiveFeedProps.UpdateStatus();

          var feedMessageType = ActiveFeedProps.StatusMessageType;

          // The feed's own status is reported only while feed props can be updated and the status
          // is not Critical. Because it is assigned after the read-only text, it replaces that
          // text in the same slot.
          if (
            QueryCanUpdateTrafficFeedProps() &&
            feedMessageType != MessageType.Critical
            )
          {
            var feedMessageText = ActiveFeedProps.StatusMessage;

            if (!string.IsNullOrWhiteSpace(feedMessageText))
            {
              if (feedMessageType == MessageType.Warning)
              {
                warnMessageText = feedMessageText;
              }
              else
              if (feedMessageType == MessageType.Error)
              {
                errMessageText = feedMessageText;
              }
            }
            else
            {
              // A warning or error with a blank text gets the generic TMC feed message instead.
              switch (feedMessageType)
              {
                case MessageType.Warning:
                  {
                    warnMessageText = TrafficSettingsPropertyPageViewRes.Live_TMC_Warning_TrafficFeed_Generic;
                  }
                  break;
                case MessageType.Error:
                  {
                    errMessageText = TrafficSettingsPropertyPageViewRes.Live_TMC_Error_TrafficFeed_Generic;
                  }
                  break;
              }
            }
          }
          else
          {
            // HistoricalTrafficStreetsProfilesJoinTableName cannot be the same as LiveTrafficTableName

            var historicalTrafficSubPage =
              GrandParentPage.GetSubPage(TrafficSettingsItemType.HistoricalTraffic) as TrafficSettingsHistoricalTrafficSubPage;

            // The historical sub page's join table must not be the same table as the live traffic
            // table. The names are compared ignoring case, and the warning is written straight to
            // the label, where a later error or warning can replace it.
            var historyTrafficTableName = historicalTrafficSubPage.HistoricalTrafficStreetsProfilesJoinTableName;

            var liveTrafficTableName = LiveTrafficTableName;

            if (!string.IsNullOrWhiteSpace(historyTrafficTableName) &&
                !string.IsNullOrWhiteSpace(liveTrafficTableName) &&
                string.Equals(
                  historyTrafficTableName,
                  liveTrafficTableName,
                  StringComparison.InvariantCultureIgnoreCase))
            {
              MessageLabel = TrafficSettingsPropertyPageViewRes.TrafficStreetsTablesDuplicateAssignmentUsageWarning;
              MessageType = MessageType.Warning;
            }
          }

          // A portal that still needs a traffic data service raises an error, reveals the setup
          // hyperlinks, and marks the active portal's core status as an error.
          if (IsTrafficFeedUpdateTypeGPServiceAuthorizedByPortal &&
              !string.IsNullOrWhiteSpace(NeedSetupTrafficDataServiceMessage))
          {
            errMessageText = NeedSetupTrafficDataServiceMessage;

            ShowSetupTrafficDataServiceHyperlinks = true;

            ActiveAuthorizationPortal.CoreStatusMessageType = MessageType.Error;
          }
        }
        else
        {
          // For an invalid standard, only one warning is chosen, in this priority: no candidate
          // tables, then a missing table name, then a missing field name.
          if (CandidateLiveTrafficTableNames.Count == 0)
          {
            warnMessageText = TrafficSettingsPropertyPageViewRes.Live_TMC_Warning_NoCandidateStreetsTMCTables;
          }
          else
          {
            if (liveTFLTMCTrafficFlags.HasFlag(TrafficSchemaTypeEnumFlag.LiveTMCTrafficTableName))
            {
              warnMessageText = TrafficSettingsPropertyPageViewRes.Live_TMC_Warning_MissingTrafficTableName;
            }
            else
            {
              if (liveTFLTMCTrafficFlags.HasFlag(TrafficSchemaTypeEnumFlag.LiveTMCTrafficTMCFieldName))
              {
                warnMessageText = TrafficSettingsPropertyPageViewRes.Live_TMC_Warning_MissingTrafficFieldName;
              }
            }
          }
        }
      }

      // Errors take precedence over warnings, and warnings over the success text. When all three
      // are blank, the label keeps its current value.
      if (!string.IsNullOrWhiteSpace(errMessageText))
      {
        MessageLabel = errMessageText;
        MessageType = MessageType.Error;
      }
      else if (!string.IsNullOrWhiteSpace(warnMessageText))
      {
        MessageLabel = warnMessageText;
        MessageType = MessageType.Warning;
      }
      else if (!string.IsNullOrWhiteSpace(messageText))
      {
        MessageLabel = messageText;
        MessageType = MessageType.SuccessMessage;
      }

      ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);

      // The capability flags are published last, after the messages, and CanUpdateTrafficFeedProps
      // is re-queried at this point.
      CanRequestToUseLiveTrafficStandard = canRequestToUseLiveTrafficStandard;
      CanEditItems = canEditItems;
      CanUpdateTrafficFeedProps = QueryCanUpdateTrafficFeedProps();
    }

    internal override bool HasAssignedFeed
    {
      get
      {
        var vm = ActiveFeedProps;
        // A feed counts as assigned when active feed props exist and their type is not None.
        return vm is not null && vm.FeedUpdateType != TrafficFeedUpdateType.None;
      }
    }

    /// <summary>
    /// Rebuilds the field list from the string-typed fields of the table whose name matches
    /// LiveTrafficTableName, ignoring case. Null FieldTypes or FieldNames give an empty list.
    /// </summary>
    private void RefreshLiveTrafficFields()
    {
      var ndsTrafficTable = CandidateLiveTrafficTables.FirstOrDefault(st =>
        string.Equals(st.TableName, LiveTrafficTableName, StringComparison.OrdinalIgnoreCase)
      );

      // Example: FieldTypes String, Integer, String with FieldNames TMC, ID, Name yield indexes 0
      // and 2, and therefore the names TMC and Name.
      var candidateFieldIndexes =
        ndsTrafficTable.FieldTypes?.Select((ft, i) => new { FieldType = (esriFieldType)ft, Index = i })
          .Where(p => p.FieldType == esriFieldType.esriFieldTypeString)
          .Select(p => p.Index)
          .ToArray()
        ?? Array.Empty<int>();

      var candidateFieldNames =
        ndsTrafficTable.FieldNames
          ?.Select((n, i) => new { Name = n, Index = i })
          .Where(p => candidateFieldIndexes.Contains(p.Index))
          .Select(p => p.Name)
          .ToArray()
        ?? Array.Empty<string>();

      CandidateLiveTrafficFieldNames = new ObservableCollection<string>(candidateFieldNames);

      string defaultModelFieldName = LiveTrafficFieldName;

      // The current field is kept if it is among the candidates, ignoring case. Otherwise a single
      // candidate is taken; with several, the one named TMC in any case is taken; failing both,
      // the field is left empty. For example, candidates Name and tmc with a current value of X
      // select tmc.
      if (string.IsNullOrWhiteSpace(defaultModelFieldName) ||
          !candidateFieldNames.Contains(defaultModelFieldName, StringComparer.InvariantCultureIgnoreCase)
         )
      {
        defaultModelFieldName = string.Empty;

        if (candidateFieldNames.Length == 1)
        {
          defaultModelFieldName = candidateFieldNames.First();
        }
        else
        {
          // Choose the TMC named feild as the default

          var tmcFieldName = candidateFieldNames.FirstOrDefault(n => n.ToUpperInvariant() == "TMC");

          if (tmcFieldName is not null)
          {
            defaultModelFieldName = tmcFieldName;
          }
        }
      }

      LiveTrafficFieldName = defaultModelFieldName;
    }

    /// <summary>
    /// Reuses the active view model when its type already matches. If the manager has no persisted
    /// props for the requested type, a None view model is returned, so SetFeedUpdateType falls back
    /// to None.
    /// </summary>
    private TrafficFeedPropsViewModelBase FeedPropsVMFactory(TrafficFeedUpdateType feedUpdateType)
    {
      if (ActiveFeedProps is not null && ActiveFeedProps.FeedUpdateType == feedUpdateType)
      {
        return ActiveFeedProps;
      }

      var mgrTMCLiveTrafficFeeds = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager;

      var cimFeedLocation = mgrTMCLiveTrafficFeeds.GetFeedProps(feedUpdateType);

      if (cimFeedLocation is null)
      {
        return new TrafficFeedNoneViewModel();
      }

      TrafficFeedPropsViewModelBase feedPropsVM = null;

      switch (feedUpdateType)
      {
        case TrafficFeedUpdateType.GPServiceAuthorizedByPortal:
          {
            feedPropsVM = new TrafficFeedGPServiceAuthorizedByPortalViewModel(
              cimFeedLocation as TrafficFeedGPService);
          }
          break;
        case TrafficFeedUpdateType.GPServiceAuthorizedByCredentials:
          {
            // Besides the persisted props, the credentials view model receives the feed URL and
            // the error message held by the manager.
            var authorizedByCredentialsFeedUrl = mgrTMCLiveTrafficFeeds.TrafficFeedAuthorizedByCredentialsFeedUrl;

            var authorizedByCredentialsErrorMessage = mgrTMCLiveTrafficFeeds.TrafficFeedAuthorizedByCredentialsErrorMessage;

            feedPropsVM = new TrafficFeedGPServiceAuthorizedByCredentialsViewModel(
              cimFeedLocation as TrafficFeedGPService, authorizedByCredentialsFeedUrl, authorizedByCredentialsErrorMessage);
          }
          break;
        case TrafficFeedUpdateType.Directory:
          {
            feedPropsVM = new TrafficFeedDirectoryViewModel(
              cimFeedLocation as TrafficFeedDirectory);
          }
          break;
        default:
          {
            // including TrafficFeedUpdateType.None

            feedPropsVM = new TrafficFeedNoneViewModel();
          }
          break;
      }

      return feedPropsVM;
    }

    /// <summary>
    /// Returns false without changes when called re-entrantly, when no manager is given, or when
    /// the requested type is already active. It returns true once the view model, the flags and the
    /// manager have been switched.
    /// </summary>
    private bool SetFeedUpdateType(TMCLiveTrafficFeedManager mgrTMCLiveTrafficFeeds, TrafficFeedUpdateType feedUpdateType)
    {
      if (IsUpdatingFeedType)
      {
        return false;
      }

      // NetworkDatasetSchemaProps should not be null if this SubPage is initialized (Initialize())

      if (mgrTMCLiveTrafficFeeds is null)
      {
        return false;
      }

      var activeFeedProps = ActiveFeedProps;

      if (activeFeedProps is not null &&
          activeFeedProps.FeedUpdateType == feedUpdateType)
      {
        return false;
      }

      // Raised before the flag setters below run, because each of them calls back into this method
      // and must find the guard set.
      IsUpdatingFeedType = true;

      // Pass the current values from the view to the subject, trafficFeedModel, before
      // the new feed props view model is created because properties, such as the portal url
      // and virtual toolbox, can be edited in the view and not bound to the view model, so
      // the #DEFAULT# values can be persisted. For example, feedPropsVM.
      if (activeFeedProps is not null)
      {
        activeFeedProps.SynchronizeAssociatedModel();
      }

      // Create the new traffic feed properties view model

      var feedPropsVM = FeedPropsVMFactory(feedUpdateType);

      if (feedPropsVM is TrafficFeedGPServiceAuthorizedByPortalViewModel)
      {
        // Update the feedPropsVM status from the currently active authorization portal

        feedPropsVM.AssignStatus(ActiveAuthorizationPortal);
      }

      // The effective type is taken from the created view model, which may have fallen back to
      // None. For example, a request for Directory with no persisted directory props ends up
      // selecting None.
      feedUpdateType = feedPropsVM?.FeedUpdateType ?? TrafficFeedUpdateType.None;

      // The other flags are cleared first and the selected flag is set afterwards, so at the end
      // exactly one of the four flags is true.
      if (feedUpdateType != TrafficFeedUpdateType.None)
      {
        if (IsTrafficFeedUpdateTypeNone)
        {
          IsTrafficFeedUpdateTypeNone = false;
        }
      }

      if (feedUpdateType != TrafficFeedUpdateType.GPServiceAuthorizedByPortal)
      {
        if (IsTrafficFeedUpdateTypeGPServiceAuthorizedByPortal)
        {
          IsTrafficFeedUpdateTypeGPServiceAuthorizedByPortal = false;
        }
      }

      if (feedUpdateType != TrafficFeedUpdateType.GPServiceAuthorizedByCredentials)
      {
        if (IsTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials)
        {
          IsTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials = false;
        }
      }

      if (feedUpdateType != TrafficFeedUpdateType.Directory)
      {
        if (IsTrafficFeedUpdateTypeDirectory)
        {
          IsTrafficFeedUpdateTypeDirectory = false;
        }
      }

      switch (feedUpdateType)
      {
        case TrafficFeedUpdateType.None:
          {
            if (!IsTrafficFeedUpdateTypeNone)
            {
              IsTrafficFeedUpdateTypeNone = true;
            }
          }
          break;
        case TrafficFeedUpdateType.GPServiceAuthorizedByPortal:
          {
            if (!IsTrafficFeedUpdateTypeGPServiceAuthorizedByPortal)
            {
              // The status is copied again after the flag is set, from the active portal as it
              // stands at that point.
              IsTrafficFeedUpdateTypeGPServiceAuthorizedByPortal = true;

              // Update the feedPropsVM status from the newly established authorization portal

              feedPropsVM.AssignStatus(ActiveAuthorizationPortal);
            }
          }
          break;
        case TrafficFeedUpdateType.GPServiceAuthorizedByCredentials:
          {
            if (!IsTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials)
            {
              IsTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials = true;
            }
          }
          break;
        case TrafficFeedUpdateType.Directory:
          {
            if (!IsTrafficFeedUpdateTypeDirectory)
            {
              IsTrafficFeedUpdateTypeDirectory = true;
            }
          }
          break;
        // Any other type returns false before the active props or the manager are changed.
        default:
          {
            return false;
          }
      }

      // Assigning ActiveFeedProps first synchronizes the new model and stores it as
      // TrafficFeedLocation; only then does the manager record the active type.
      ActiveFeedProps = feedPropsVM;

      mgrTMCLiveTrafficFeeds.ActiveFeedUpdateType = feedUpdateType;

      SetParentSubPageModified();

      IsUpdatingFeedType = false;

      return true;
    }

    /// <summary>
    /// Acts only while feed props can be updated and the active feed is a directory view model.
    /// When the current path exists, the dialog opens in its parent folder with that folder
    /// preselected; for example, X:\a\b opens in X:\a with b selected.
    /// </summary>
    internal void BrowseTrafficFeedDirectory()
    {
      TrafficFeedDirectoryViewModel vmTargetFeedPropsDirectory = null;

      if (CanUpdateTrafficFeedProps &&
          ActiveFeedProps is not null)
      {
        if (ActiveFeedProps.FeedUpdateType == TrafficFeedUpdateType.Directory)
        {
          vmTargetFeedPropsDirectory = ActiveFeedProps as TrafficFeedDirectoryViewModel;
        }
      }

      if (vmTargetFeedPropsDirectory is null)
      {
        return;
      }

      try
      {
        FrameworkApplication.FindModule("esri_geodatabase_module");

        var browseEnv = new BrowseEnvironment("esri_browseDialogFilters_folders")
        {
          Title = TrafficSettingsPropertyPageViewRes.Live_TMC_TrafficFeed_Directory_BrowseDialogTitle,
          IsMultipleSelect = false,
          IsSaveMode = false,
          SaveLocation = false,
        };

        string feedDirectoryPath = vmTargetFeedPropsDirectory.FeedPropsValueDescription ?? string.Empty;

        if (!string.IsNullOrWhiteSpace(feedDirectoryPath) &&
            Directory.Exists(feedDirectoryPath))
        {
          string selectedDirName = Path.GetFileName(feedDirectoryPath);

          DirectoryInfo parentDirectory = Directory.GetParent(feedDirectoryPath);

          if (parentDirectory is not null)
          {
            browseEnv.InitialLocation = parentDirectory.FullName;
            browseEnv.SelectedText = selectedDirName;
          }
        }

        // A null or false dialog result leaves the current path unchanged.
        bool? isOk = BrowseDialog.ShowDialog(browseEnv);

        if (!isOk.HasValue || !isOk.Value)
        {
          return;
        }

        feedDirectoryPath = browseEnv.SelectedItems.FirstOrDefault()?.Path ?? string.Empty;

        if (!string.IsNullOrWhiteSpace(feedDirectoryPath))
        {
          // Setting the description raises a change on the feed props, which
          // TrafficFeedProps_PropertyChanged turns into a modified mark.
          vmTargetFeedPropsDirectory.FeedPropsValueDescription = feedDirectoryPath;
        }
      }
      catch (Exception exc)
      {
        // Exceptions from the browse are only traced, so the stored path stays unchanged.
        Trace.WriteLine(exc.Message);
      }
    }

    /// <summary>
    /// Builds the Uri from the active portal's URL. A null dialog result counts as cancelled, and
    /// only a confirmed dialog reloads the portals.
    /// </summary>
    internal async void ShowConfigureTrafficDataServiceDialogTMC()
    {
      var portalUrl = ActiveAuthorizationPortal.AuthorizationPortalModel.PortalUrl;

      var portalUri = new Uri(portalUrl);

      bool dialogResult = (await ShowConfigureTrafficDataServiceDialog(portalUri)) ?? false;

      if (dialogResult)
      {
        await ReloadAuthorizationPortals();
      }
    }

    /// <summary>
    /// First checks traffic support for the portal that is now active. When portal-authorized feed
    /// props are active, it copies the portal's name and its default next task name into them while
    /// IsUpdatingActiveAuthorizationPortal is set. If the new portal is null in that case, it
    /// returns before refreshing the status.
    /// </summary>
    internal async Task SwitchAuthorizationPortal(
      TrafficFeedGPServiceAuthorizationPortalViewModel vmAuthorizationPortal, TrafficFeedGPServiceAuthorizationPortalViewModel prevValue)
    {
      await CheckPortalTraffic(ActiveAuthorizationPortal?.AuthorizationPortalModel.PortalUrl);

      if (ActiveFeedProps is TrafficFeedGPServiceAuthorizedByPortalViewModel vmAuthorizedByPortal)
      {
        if (vmAuthorizationPortal is null)
        {
          return;
        }

        IsUpdatingActiveAuthorizationPortal = true;

        // sync the selected vm.portal.url/vm.task properties to the associated properties of the model object

        string profileName = vmAuthorizationPortal.Name ?? string.Empty;

        // The previous portal is passed in so that the new portal can derive its default task name
        // from it.
        string nextTaskName = vmAuthorizationPortal.QueryDefaultNextTaskName(prevValue);

        vmAuthorizationPortal.TaskName = nextTaskName;

        vmAuthorizedByPortal.AssignPropertyGroup(
          profileName,
          nextTaskName,
          vmAuthorizationPortal.StatusMessage,
          vmAuthorizationPortal.TaskNameStatusMessageType
        );

        IsUpdatingActiveAuthorizationPortal = false;
      }

      UpdateSubStatus();
    }

    /// <summary>
    /// IsPerformingAsyncPortalRequests is set for the whole reload and cleared in finally. Failures
    /// are logged, and the existing portal list is kept.
    /// </summary>
    private async Task ReloadAuthorizationPortals()
    {
      try
      {
        IsPerformingAsyncPortalRequests = true;

        await NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager.LoadAuthorizationPortals();

        // The URL of the currently selected portal is passed on, so the same portal stays selected
        // after the reload.
        UpdateAuthorizationPortals(
          ActiveAuthorizationPortal?.AuthorizationPortalModel.PortalUrl);
      }
      catch (Exception exc)
      {
        ExceptionLogger.Log(exc);
      }
      finally
      {
        IsPerformingAsyncPortalRequests = false;
      }
    }

    /// <summary>
    /// Wraps each portal of the manager in a view model. The portal to select comes from the
    /// manager's default, or from the given URL when one is supplied. The view model whose URL
    /// matches, ignoring case, receives that portal's default task name.
    /// </summary>
    private void UpdateAuthorizationPortals(string defaultPortalUrl = null)
    {
      var mgrTMCLiveTrafficFeeds = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager;

      var authorizationPortalArray = mgrTMCLiveTrafficFeeds?.AuthorizationPortalArray ?? Array.Empty<NDTrafficFeedGPServiceAuthorizationPortal>();

      var defaultAuthorizationPortal = mgrTMCLiveTrafficFeeds?.QueryDefaultAuthorizationPortal() ?? default;

      if (defaultPortalUrl is not null)
      {
        // override the default authorization portal with the currently selected one (i.e. persist the current URL binding)

        defaultAuthorizationPortal = mgrTMCLiveTrafficFeeds.AuthorizationPortalArray.FirstOrDefault((p) =>
          string.Equals(p.PortalUrl, defaultPortalUrl, StringComparison.InvariantCultureIgnoreCase)
        );
      }

      var authorizationPortalVMArray =
        authorizationPortalArray.Select(p => new TrafficFeedGPServiceAuthorizationPortalViewModel(p)).ToArray();

      var defaultAuthorizationPortalVM =
        authorizationPortalVMArray.FirstOrDefault((p) =>
          string.Equals(
            p.AuthorizationPortalModel.PortalUrl, defaultAuthorizationPortal.PortalUrl, StringComparison.InvariantCultureIgnoreCase)
        );

      if (defaultAuthorizationPortalVM is not null)
      {
        defaultAuthorizationPortalVM.TaskName = defaultAuthorizationPortal.DefaultTaskName;
      }

      // The collection is assigned before the active portal, so the selected item is already in
      // the list and subscribed when the ActiveAuthorizationPortal setter starts
      // SwitchAuthorizationPortal.
      AuthorizationPortals = new ObservableCollection<TrafficFeedGPServiceAuthorizationPortalViewModel>(authorizationPortalVMArray);

      HasAnyAuthorizationPortals = authorizationPortalVMArray?.Any() ?? false;

      ActiveAuthorizationPortal = defaultAuthorizationPortalVM;
    }

    private string _liveTrafficTableName;

    private string _liveTrafficFieldName;

    /// <summary>
    /// Backing field for ActiveFeedProps; its PropertyChanged handler is attached and detached only
    /// through that setter.
    /// </summary>
    private TrafficFeedPropsViewModelBase _activeFeedProp;

    private bool _hasAnyAuthorizationPortals;

    private ObservableCollection<TrafficFeedGPServiceAuthorizationPortalViewModel> _authorizationPortals;

    private TrafficFeedGPServiceAuthorizationPortalViewModel _activeAuthorizationPortal;

    /// <summary>
    /// Starts empty so that bindings see an empty list before Initialize fills it.
    /// </summary>
    private ObservableCollection<string> _candidateLiveTrafficTableNames = [];

    private ObservableCollection<string> _candidateLiveTrafficFieldNames = [];

    /// <summary>
    /// Stays null in test mode, because the constructor creates the commands only outside it.
    /// </summary>
    private readonly RelayCommand _browseTrafficFeedDirectoryCmd;

    private readonly RelayCommand _configureTrafficDataServiceCmd;

    /// <summary>
    /// The four type flags below form one radio group; SetFeedUpdateType keeps exactly one of them
    /// true.
    /// </summary>
    private bool _isTrafficFeedUpdateTypeNone;

    private bool _isTrafficFeedUpdateTypeGPServiceAuthorizedByPortal;

    private bool _isTrafficFeedUpdateTypeDirectory;

    private bool _isTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials;
  }
}
