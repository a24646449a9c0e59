/*
 * Backs the TMC live-traffic panel of a network dataset's traffic settings page. It reads the
 * traffic data model and the TMC live traffic feed manager from the schema properties, offers
 * candidate join tables and their string fields, and keeps one of four radio-style feed update
 * types active. Initialize loads the state once. After that, property setters write edits back
 * into the data model only while the grandparent page is initialized, and they mark the parent sub
 * page modified. SetFeedUpdateType is the one path that swaps the active feed view model, syncs
 * the four flags and records the type on the manager, and IsUpdatingFeedType guards it against
 * re-entry. Portal view models are rebuilt from the manager and forward their changes into
 * portal-authorized feed props, and UpdateSubStatus then picks one error, warning or information
 * message to show.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using PropertyChanged;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using res = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TrafficSettingsPropertyPageViewRes;
using resNDSchema = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.GeneralNetworkDatasetPropertyPageViewRes;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    internal sealed class TrafficSettingsLiveTMCViewModel : TrafficSettingsLiveViewModelBase
    {
        #region Constructors
        /// <summary>
        /// Both commands are created only outside test mode, so in test mode the two command
        /// properties return null. The browse command's enable check requires editable feed props
        /// and the directory update type together.
        /// </summary>
        public TrafficSettingsLiveTMCViewModel(TrafficSettingsLiveSubPage parentSubPage) : base(LiveTrafficStandard.TMC, parentSubPage)
        {
            if (!FrameworkApplication.TestMode)
            {
                _browseTrafficFeedDirectoryCmd = new RelayCommand(() => BrowseTrafficFeedDirectory(), () => CanUpdateTrafficFeedProps && IsTrafficFeedUpdateTypeDirectory, true, true);
                _configureTrafficDataServiceCmd = new RelayCommand(() => ShowConfigureTrafficDataServiceDialogTMC(), true);
            }
        }

        /// <summary>
        /// Disconnects the two commands. It uses the same test-mode check as the constructor, so it
        /// never touches the fields that stay null in test mode.
        /// </summary>
        ~TrafficSettingsLiveTMCViewModel()
        {
            if (!FrameworkApplication.TestMode)
            {
                _browseTrafficFeedDirectoryCmd.Disconnect();
                _configureTrafficDataServiceCmd.Disconnect();
            }
        }
        #endregion

        #region Methods(public)
        /// <summary>
        /// The order of steps matters. RefreshLiveTrafficFields needs CandidateLiveTrafficTables
        /// and LiveTrafficTableName set first, and SetFeedUpdateType reads the
        /// ActiveAuthorizationPortal that UpdateAuthorizationPortals chooses. Any exception is
        /// shown as an error message and leaves IsInitialized false, and UpdateSubStatus then does
        /// nothing.
        /// </summary>
        internal void Initialize()
        {
            // A missing grandparent page counts as unsupported, so nothing is loaded and
            // IsInitialized keeps its current value.
            if (GrandParentPage?.IsUnsupported ?? true)
                return;

            try
            {
                var trafficDataModel = NetworkDatasetSchemaProps.TrafficDataModel;

                // A null list of used standards means this standard is not requested.
                IsRequestedToUseLiveTrafficStandard = GrandParentPage.UsedLiveTrafficStandards?.Contains(LiveTrafficStandard.TMC) ?? false;

                // Only sources whose geometry type is the null value are kept, so feature sources
                // are excluded from the candidates.
                var tableSourceItemStructs = NetworkDatasetSchemaProps.SchemaSourceItemStructs.Where(s => s.GeometryTypeEnumValue == ArcGIS.Core.CIM.mitaDorType.mitaDorNull).ToArray();

                var candidateTableSources = new System.Collections.Generic.List<NDSchemaSource>();
                // Keeps table sources whose auxiliary flags contain the streets-TMC join table
                // bit. Other bits may also be set.
                var tss_StreetsTMCTables = tableSourceItemStructs.Where(ts => (ts.SchemaSourceAuxiliaryTypesEnumFlag & NDSchemaSourceAuxiliaryTypesEnumFlag.LiveTrafficStreetsTMCJoinTable) == NDSchemaSourceAuxiliaryTypesEnumFlag.LiveTrafficStreetsTMCJoinTable);
                if (tss_StreetsTMCTables.Any())
                {
                    // A factory-made source goes at the head of the list, before the matching
                    // tables. The list is therefore either empty or has at least two entries: for
                    // example, two join tables give three candidates.
                    candidateTableSources.Add((NDStructFactory.NDSchemaSourceFactory()));
                    candidateTableSources.AddRange(tss_StreetsTMCTables);
                }

                CandidateLiveTrafficTables = candidateTableSources.ToArray();
                CandidateLiveTrafficTableNames = new ObservableCollection<string>(CandidateLiveTrafficTables.Select(ts => ts.TableName));

                // The setters write these values back to the data model only if the grandparent
                // page is already initialized. Otherwise they only store them.
                LiveTrafficFieldName = trafficDataModel?.DynamicTrafficTMCFieldName ?? string.Empty;
                LiveTrafficTableName = trafficDataModel?.DynamicTrafficTableName ?? string.Empty;
                // May replace LiveTrafficFieldName with a default when the stored name is not a
                // string field of the chosen table.
                RefreshLiveTrafficFields();

                var mgrTMCLiveTrafficFeeds = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager;
                // Without a manager, the feed type falls back to None.
                var trafficFeedUpdateType = mgrTMCLiveTrafficFeeds?.ActiveFeedUpdateType ?? TrafficFeedUpdateType.None;

                // Records the type as loaded, before any change made through the UI, and raises
                // the notification right after the assignment.
                IsPersistedFeedUpdateTypeGPServiceAuthorizedByCredentials = trafficFeedUpdateType == TrafficFeedUpdateType.GPServiceAuthorizedByCredentials;
                this.NotifyPropertyChanged(() => IsPersistedFeedUpdateTypeGPServiceAuthorizedByCredentials);

                // The portal list is built before the feed type is set, because SetFeedUpdateType
                // passes ActiveAuthorizationPortal to the status of portal-authorized props.
                UpdateAuthorizationPortals();

                // A feed is not kept active without a TMC field, so an empty field name forces
                // None whatever type was loaded.
                if (string.IsNullOrWhiteSpace(LiveTrafficFieldName))
                {
                    trafficFeedUpdateType = TrafficFeedUpdateType.None;
                }

                SetFeedUpdateType(mgrTMCLiveTrafficFeeds, trafficFeedUpdateType);

                ShowMessageLabel = false;
                IsInitialized = true;
            }
            catch (Exception exc)
            {
                // The whole exception text, including its stack trace, becomes the panel message.
                MessageLabel = exc.ToString();
                ShowMessageLabel = true;
                MessageType = MessageType.Error;
            }
        }
        #endregion

        #region Properties(public)
        /// <summary>
        /// A change of table is written to the data model, refreshes the field candidates and, if
        /// no usable field remains, drops the feed to None. IsDelaySetModified is true while those
        /// nested updates run and is reset in finally even when they throw. The sub page is then
        /// marked modified once.
        /// </summary>
        public string LiveTrafficTableName
        {
            get => _liveTrafficTableName;
            [SuppressPropertyChangedWarnings]
            set
            {
                if (SetProperty(ref _liveTrafficTableName, value, () => LiveTrafficTableName))
                {
                    var trafficDataModel = NetworkDatasetSchemaProps.TrafficDataModel;
                    if (GrandParentPage.IsInitialized && trafficDataModel != null)
                    {
                        trafficDataModel.DynamicTrafficTableName = value;

                        try
                        {
                            IsDelaySetModified = true;

                            // Refreshing may reassign LiveTrafficFieldName, and that setter writes
                            // the field name to the data model as well.
                            RefreshLiveTrafficFields();

                            // For example, switching to a table with two string fields, neither
                            // named TMC in any case, leaves the field empty and resets the feed to
                            // None.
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
        /// Assigning the current value again does nothing, because SetProperty reports no change. A
        /// new value reaches the data model only after the grandparent page is initialized.
        /// </summary>
        public string LiveTrafficFieldName
        {
            get => _liveTrafficFieldName;
            [SuppressPropertyChangedWarnings]
            set
            {
                if (SetProperty(ref _liveTrafficFieldName, value, () => LiveTrafficFieldName))
                {
                    var trafficDataModel = NetworkDatasetSchemaProps.TrafficDataModel;
                    if (GrandParentPage.IsInitialized && trafficDataModel != null)
                    {
                        trafficDataModel.DynamicTrafficTMCFieldName = value;
                        SetParentSubPageModified();
                    }
                }
            }
        }

        /// <summary>
        /// Setting this flag true switches the feed through SetFeedUpdateType. Setting it false
        /// does nothing by itself, because SetFeedUpdateType clears the flags that no longer apply
        /// when another type is chosen.
        /// </summary>
        public bool IsTrafficFeedUpdateTypeNone
        {
            get => _isTrafficFeedUpdateTypeNone;
            [SuppressPropertyChangedWarnings]
            set
            {
                if (SetProperty(ref _isTrafficFeedUpdateTypeNone, value, () => IsTrafficFeedUpdateTypeNone))
                {
                    if (value)
                    {
                        var mgrTMCLiveTrafficFeeds = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager;
                        if (mgrTMCLiveTrafficFeeds != null)
                        {
                            SetFeedUpdateType(mgrTMCLiveTrafficFeeds, TrafficFeedUpdateType.None);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Setting it true makes portal-authorized props active. Those props take their status from
        /// ActiveAuthorizationPortal.
        /// </summary>
        public bool IsTrafficFeedUpdateTypeGPServiceAuthorizedByPortal
        {
            get => _isTrafficFeedUpdateTypeGPServiceAuthorizedByPortal;
            [SuppressPropertyChangedWarnings]
            set
            {
                if (SetProperty(ref _isTrafficFeedUpdateTypeGPServiceAuthorizedByPortal, value, () => IsTrafficFeedUpdateTypeGPServiceAuthorizedByPortal))
                {
                    if (value)
                    {
                        var mgrTMCLiveTrafficFeeds = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager;
                        if (mgrTMCLiveTrafficFeeds != null)
                        {
                            SetFeedUpdateType(mgrTMCLiveTrafficFeeds, TrafficFeedUpdateType.GPServiceAuthorizedByPortal);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Setting it true makes directory props active, which also enables the browse command.
        /// </summary>
        public bool IsTrafficFeedUpdateTypeDirectory
        {
            get => _isTrafficFeedUpdateTypeDirectory;
            [SuppressPropertyChangedWarnings]
            set
            {
                if (SetProperty(ref _isTrafficFeedUpdateTypeDirectory, value, () => IsTrafficFeedUpdateTypeDirectory))
                {
                    if (value)
                    {
                        var mgrTMCLiveTrafficFeeds = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager;
                        if (mgrTMCLiveTrafficFeeds != null)
                        {
                            SetFeedUpdateType(mgrTMCLiveTrafficFeeds, TrafficFeedUpdateType.Directory);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Unlike the other three flags, this one switches the feed only when the grandparent page
        /// is initialized.
        /// </summary>
        public bool IsTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials
        {
            get => _isTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials;
            [SuppressPropertyChangedWarnings]
            set
            {
                if (SetProperty(ref _isTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials, value, () => IsTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials))
                {
                    if (value)
                    {
                        var mgrTMCLiveTrafficFeeds = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager;
                        if (GrandParentPage.IsInitialized && mgrTMCLiveTrafficFeeds != null)
                        {
                            SetFeedUpdateType(mgrTMCLiveTrafficFeeds, TrafficFeedUpdateType.GPServiceAuthorizedByCredentials);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Whether the manager's type was credentials-based when loaded. It is set only in
        /// Initialize and does not follow later switches.
        /// </summary>
        public bool IsPersistedFeedUpdateTypeGPServiceAuthorizedByCredentials { get; set; }

        /// <summary>
        /// Re-entry guard: the flag setters that SetFeedUpdateType calls would otherwise call it
        /// again.
        /// </summary>
        private bool IsUpdatingFeedType { get; set; }

        public bool HasAnyAuthorizationPortals
        {
            get => _hasAnyAuthorizationPortals;
            [SuppressPropertyChangedWarnings]
            set => SetProperty(ref _hasAnyAuthorizationPortals, value, () => HasAnyAuthorizationPortals);
        }

        /// <summary>
        /// Replacing the collection moves the PropertyChanged subscriptions from the old items to
        /// the new ones, so only current portals forward their changes. Test mode skips this
        /// wiring.
        /// </summary>
        public ObservableCollection<TrafficFeedGPServiceAuthorizationPortalViewModel> AuthorizationPortals
        {
            get => _authorizationPortals;
            [SuppressPropertyChangedWarnings]
            set
            {
                // The old collection is captured before SetProperty overwrites the field, so its
                // items can still be unsubscribed.
                var prev = _authorizationPortals;
                if (SetProperty(ref _authorizationPortals, value, () => AuthorizationPortals))
                {
                    if (!FrameworkApplication.TestMode)
                    {
                        if (prev != null)
                        {
                            foreach (var authPortal in prev)
                            {
                                authPortal.PropertyChanged -= AuthorizationPortal_PropertyChanged;
                            }
                        }
                        if (value != null)
                        {
                            foreach (var authPortal in value)
                            {
                                authPortal.PropertyChanged += AuthorizationPortal_PropertyChanged;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True while SwitchAuthorizationPortal assigns a default task name. During that time
        /// AuthorizationPortal_PropertyChanged does not copy the task name into the feed props a
        /// second time.
        /// </summary>
        public bool IsUpdatingActiveAuthorizationPortal { get; set; }

        public TrafficFeedGPServiceAuthorizationPortalViewModel ActiveAuthorizationPortal
        {
            get => _activeAuthorizationPortal;
            set
            {
                var prevValue = _activeAuthorizationPortal;

                if (SetProperty(ref _activeAuthorizationPortal, value, () => ActiveAuthorizationPortal))
                {
                    // The switch runs as a discarded task. The setter does not wait for the portal
                    // check awaited inside it.
                    _ = SwitchAuthorizationPortal(value, prevValue);
                }
            }
        }

        /// <summary>
        /// Swaps the event wiring the same way AuthorizationPortals does. Once the grandparent is
        /// initialized, it syncs the new props into their model and stores that model as the data
        /// model's feed location; a null value clears the location.
        /// </summary>
        public TrafficFeedPropsViewModelBase ActiveFeedProps
        {
            get => _activeFeedProp;
            [SuppressPropertyChangedWarnings]
            set
            {
                var prev = _activeFeedProp;
                if (SetProperty(ref _activeFeedProp, value, () => ActiveFeedProps))
                {
                    if (!FrameworkApplication.TestMode)
                    {
                        if (prev != null)
                            prev.PropertyChanged -= TrafficFeedProps_PropertyChanged;

                        if (value != null)
                            value.PropertyChanged += TrafficFeedProps_PropertyChanged;
                    }

                    var trafficDataModel = NetworkDatasetSchemaProps.TrafficDataModel;
                    if (GrandParentPage.IsInitialized && trafficDataModel != null)
                    {
                        value?.SynchronizeAssociatedModel();
                        trafficDataModel.TrafficFeedLocation = value?.TrafficFeedModel;
                    }
                }
            }
        }

        /// <summary>
        /// Filled together with CandidateLiveTrafficTableNames in Initialize, in the same order.
        /// RefreshLiveTrafficFields looks tables up here by name.
        /// </summary>
        private NDSchemaSource[] CandidateLiveTrafficTables { get; set; }

        public ObservableCollection<string> CandidateLiveTrafficTableNames
        {
            get => _candidateLiveTrafficTableNames;
            [SuppressPropertyChangedWarnings]
            set => SetProperty(ref _candidateLiveTrafficTableNames, value, () => CandidateLiveTrafficTableNames);
        }
        public ObservableCollection<string> CandidateLiveTrafficFieldNames
        {
            get => _candidateLiveTrafficFieldNames;
            [SuppressPropertyChangedWarnings]
            set => SetProperty(ref _candidateLiveTrafficFieldNames, value, () => CandidateLiveTrafficFieldNames);
        }

        public ICommand BrowseTrafficFeedDirectoryCmd => _browseTrafficFeedDirectoryCmd;
        public ICommand ConfigureTrafficDataServiceCmd => _configureTrafficDataServiceCmd;
        #endregion

        #region Methods(private)
        /// <summary>
        /// Only changes to the description and status mark the sub page modified. Other property
        /// names, and senders of another type, are ignored.
        /// </summary>
        private void TrafficFeedProps_PropertyChanged(object sender, PropertyChangedEventArgs eargs)
        {
            try
            {
                if (sender is not TrafficFeedPropsViewModelBase) return;
                if (eargs is null) return;

                switch (eargs.PropertyName)
                {
                    // vm events
                    case nameof(TrafficFeedPropsViewModelBase.FeedPropsValueDescription):
                    case nameof(TrafficFeedPropsViewModelBase.StatusMessage):
                    case nameof(TrafficFeedPropsViewModelBase.StatusMessageType):
                        SetParentSubPageModified();
                        break;

                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                ExceptionLogger.Log(exc);
            }
        }

        /// <summary>
        /// Copies a portal's task name and status into the active portal-authorized props. This
        /// happens only for the currently active portal and only while that update type is
        /// selected.
        /// </summary>
        private void AuthorizationPortal_PropertyChanged(object sender, PropertyChangedEventArgs eargs)
        {
            try
            {
                if (sender is not TrafficFeedGPServiceAuthorizationPortalViewModel senderAuthPortalVM)
                    return;

                if (eargs is null)
                    return;

                if (!IsTrafficFeedUpdateTypeGPServiceAuthorizedByPortal)
                    return;

                if (senderAuthPortalVM != ActiveAuthorizationPortal)
                    return;

                if (ActiveFeedProps is TrafficFeedGPServiceAuthorizedByPortalViewModel trafficFeedProps)
                {
                    switch (eargs.PropertyName)
                    {
                        case nameof(TrafficFeedGPServiceAuthorizationPortalViewModel.TaskName):
                            // Skipped during SwitchAuthorizationPortal, which hands the task name
                            // to the props itself through AssignPropertyGroup.
                            if (!IsUpdatingActiveAuthorizationPortal)
                            {
                                var taskName = senderAuthPortalVM.TaskName;
                                trafficFeedProps.TaskName = taskName;

                                // An empty task name is copied but not checked, so the props keep
                                // their previous status.
                                if (!string.IsNullOrEmpty(taskName))
                                {
                                    var (statusMessage, messageType) = senderAuthPortalVM.QueryTaskNameStatus(taskName);
                                    trafficFeedProps.AssignStatus(statusMessage, messageType);
                                }
                            }
                            break;

                        case nameof(TrafficFeedGPServiceAuthorizationPortalViewModel.StatusMessageType):
                            trafficFeedProps.StatusMessageType = senderAuthPortalVM.StatusMessageType;
                            break;

                        case nameof(TrafficFeedGPServiceAuthorizationPortalViewModel.StatusMessage):
                            trafficFeedProps.StatusMessage = senderAuthPortalVM.StatusMessage;
                            break;

                        default:
                            // Unhandled property names leave here, before the page is marked
                            // modified.
                            return;
                    }

                    // Reached only for the three handled properties.
                    ParentSubPage.SetModified(Standard);
                }
            }
            catch (Exception exc)
            {
                ExceptionLogger.Log(exc);
            }
        }
        #endregion

        #region Overrides (private)
        /// <summary>
        /// Collects at most one error, one warning and one information text, where later
        /// assignments replace earlier ones of the same kind. It then shows the error if there is
        /// one, else the warning, else the information. If all three stay empty, MessageLabel keeps
        /// its previous text and ShowMessageLabel follows that text.
        /// </summary>
        internal override void UpdateSubStatus()
        {
            if (!IsInitialized)
                return;

            base.UpdateSubStatus();
            UpdateSubMissingFlags();

            string msgError = string.Empty, msgWarning = string.Empty, msgInfo = string.Empty;

            var parentMissingFlags = GrandParentPage.MissingFlags;
            // Masks the grandparent's missing flags down to this standard's live traffic category.
            var liveTMCMissingFlags = TrafficFlagsContext.GetLiveTrafficCategory(Standard) & parentMissingFlags;
            // Feed status is checked when nothing in the category is missing, or when the feed
            // alone is missing but a feed type is assigned. For example, a missing table name
            // gives false, while a missing feed with Directory active gives true.
            var check4TrafficFeedMissingFlags = liveTMCMissingFlags == TrafficSchemaTypeEnumFlag.None || (liveTMCMissingFlags == TrafficSchemaTypeEnumFlag.LiveTMCTrafficFeed && HasAssignedFeed);

            // The read-only text is used as the first error or warning whenever the standard is
            // requested.
            string msgPatchFeature = NetworkDatasetSchemaProps?.DefaultDatasetNotEditableMessage ?? resNDSchema.PrivilegeStatus_ReadOnly;
            ShowSetupTrafficDataServiceHyperlinks = false;

            // Schema updates count as allowed only when the dataset uses traffic and updates are
            // unrestricted. Null schema properties give false.
            var requiredSchemaUpdatePrivileges = NetworkDatasetSchemaProps?.UsesTraffic ?? false
                                                    ? NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted ?? false
                                                    : false;
            var requiredTimeZoneAttributePrivileges = NetworkDatasetSchemaProps?.AuxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.TimeZone) ?? false;

            var requestedPrivileges = false;
            if (IsRequestedToUseLiveTrafficStandard)
            {
                // Editing items needs both the schema update right and time zone usage.
                requestedPrivileges = requiredSchemaUpdatePrivileges & requiredTimeZoneAttributePrivileges;

                // A type other than Error or Warning leaves the read-only text unused. Missing
                // schema properties count as Error.
                var msgType = NetworkDatasetSchemaProps?.MessageType ?? MessageType.Error;
                switch (msgType)
                {
                    case MessageType.Error:
                        msgError = msgPatchFeature;
                        break;
                    case MessageType.Warning:
                        msgWarning = msgPatchFeature;
                        break;
                }

                if (check4TrafficFeedMissingFlags)
                {
                    // Refreshes the feed status before it is read.
                    ActiveFeedProps.UpdateStatus();
                    var feedMessageType = ActiveFeedProps.StatusMessageType;
                    // A feed message is shown only while the feed props are editable. A blank
                    // message falls back to the generic warning or error text.
                    if (QueryCanUpdateTrafficFeedProps() && feedMessageType != MessageType.None)
                    {
                        var feedMessage = ActiveFeedProps.StatusMessage;

                        if (!string.IsNullOrWhiteSpace(feedMessage))
                        {
                            if (feedMessageType == MessageType.Warning)
                            {
                                msgWarning = feedMessage;
                            }
                            else if (feedMessageType == MessageType.Error)
                            {
                                msgError = feedMessage;
                            }
                        }
                        else
                        {
                            if (feedMessageType == MessageType.Warning)
                            {
                                msgWarning = res.Live_TMC_Warning_TrafficFeed_Generic;
                            }
                            else if (feedMessageType == MessageType.Error)
                            {
                                msgError = res.Live_TMC_Error_TrafficFeed_Generic;
                            }
                        }
                    }
                    else
                    {
                        // No errors, check other possible warnings

                        //      Check if historical and live tmc tables are the same
                        var lHistoricalTableName = (GrandParentPage.GetSubPage(TrafficSettingsItemType.Historical) as TrafficSettingsHistoricalSubPage).HistoricalTrafficStreetsProfilesJoinTableName;
                        // Compares the historical sub page's join table with this one, ignoring
                        // case. A match sets the label directly as a warning, so a later error or
                        // warning text still replaces it.
                        var lLiveTableName = LiveTrafficTableName;
                        if ((!string.IsNullOrWhiteSpace(lHistoricalTableName)) &&
                                (!string.IsNullOrWhiteSpace(lLiveTableName)) &&
                                string.Equals(lHistoricalTableName, lLiveTableName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            MessageLabel = res.General_Warning_SameTableIsAssignedForBothHistoricalAndLiveUsage;
                            MessageType = MessageType.Warning;
                        }
                    }

                    // With portal authorization selected, a pending setup message for the traffic
                    // data service overrides any earlier error, shows the setup links and marks
                    // the active portal as in error.
                    if (_isTrafficFeedUpdateTypeGPServiceAuthorizedByPortal &&
                            !string.IsNullOrWhiteSpace(NeedSetupTrafficDataServiceMessage))
                    {
                        msgError = NeedSetupTrafficDataServiceMessage;

                        ShowSetupTrafficDataServiceHyperlinks = true;

                        ActiveAuthorizationPortal.CoreStatusMessageType = MessageType.Error;
                    }
                }
                else
                {
                    // When the standard is not requested, one hint is shown, checked in this
                    // order: no candidate tables, then a missing table name, then a missing field
                    // name.
                    if (CandidateLiveTrafficTableNames.Count == 0)
                    {
                        msgWarning = res.Live_TMC_Warning_NoCandidateStreetsTMCTables;
                    }
                    else if (liveTMCMissingFlags.HasFlag(TrafficSchemaTypeEnumFlag.LiveTMCTrafficTableName))
                    {
                        msgWarning = res.Live_TMC_Warning_MissingTrafficTableName;
                    }
                    else if (liveTMCMissingFlags.HasFlag(TrafficSchemaTypeEnumFlag.LiveTMCTrafficTMCFieldName))
                    {
                        msgWarning = res.Live_TMC_Warning_MissingTrafficFieldName;
                    }
                }
            }

            if (!string.IsNullOrWhiteSpace(msgError))
            {
                MessageLabel = msgError;
                MessageType = MessageType.Error;
            }
            else if (!string.IsNullOrWhiteSpace(msgWarning))
            {
                MessageLabel = msgWarning;
                MessageType = MessageType.Warning;
            }
            else if (!string.IsNullOrWhiteSpace(msgInfo))
            {
                MessageLabel = msgInfo;
                MessageType = MessageType.Information;
            }

            ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);

            // The request option depends only on schema rights. Item editing also needs time zone
            // usage and is false when the standard is not requested.
            CanRequestToUseLiveTrafficStandard = requiredSchemaUpdatePrivileges;
            CanEditItems = requestedPrivileges;
            CanUpdateTrafficFeedProps = QueryCanUpdateTrafficFeedProps();
        }

        /// <summary>
        /// True when feed props exist and their type is not None.
        /// </summary>
        internal override bool HasAssignedFeed
        {
            get
            {
                var activeFeedProp = ActiveFeedProps;
                return activeFeedProp != null && activeFeedProp.FeedUpdateType != TrafficFeedUpdateType.None;
            }
        }
        #endregion

        /// <summary>
        /// Lists the string fields of the selected table by pairing each position in FieldTypes
        /// with the same position in FieldNames. It keeps the current field if it is listed
        /// (ignoring case) and otherwise picks a default.
        /// </summary>
        private void RefreshLiveTrafficFields()
        {
            // The table name is matched with an ordinal, case-insensitive comparison.
            var candidateLiveTrafficTable = CandidateLiveTrafficTables.FirstOrDefault(
                                                st => string.Equals(st.TableName, LiveTrafficTableName, StringComparison.OrdinalIgnoreCase)
                                                );

            var candidateFieldTypes = candidateLiveTrafficTable.FieldTypes;
            // Example: FieldTypes [Integer, String, String] gives indexes [1, 2]; with FieldNames
            // [OID, TMC, Name] the candidates are TMC and Name. Null type or name arrays give an
            // empty list.
            var candidateFieldIndexes = candidateFieldTypes?.Select((ft, i) => new { FieldType = (ArcGIS.Core.CIM.esriFieldType)ft, Index = i })
                                                            .Where(p => p.FieldType == ArcGIS.Core.CIM.esriFieldType.esriFieldTypeString)
                                                            .Select(p => p.Index)
                                                            .ToArray() ?? Array.Empty<int>();

            var candidateFieldNames = candidateLiveTrafficTable.FieldNames?.Select((n, i) => new { Name = n, Index = i })
                                                                .Where(p => candidateFieldIndexes.Contains(p.Index))
                                                                .Select(p => p.Name)
                                                                .ToArray() ?? Array.Empty<string>();

            CandidateLiveTrafficFieldNames = new ObservableCollection<string>(candidateFieldNames);

            var candidateFieldName = LiveTrafficFieldName;
            // A blank name, or one not in the list, counts as invalid.
            var hasInvalidFieldName = string.IsNullOrWhiteSpace(candidateFieldName) ||
                                        !candidateFieldNames.Contains(candidateFieldName, StringComparer.InvariantCultureIgnoreCase);
            if (hasInvalidFieldName)
            {
                candidateFieldName = string.Empty;
                // A single candidate is taken as it is. Otherwise the first field named TMC in any
                // case is chosen, and the name stays empty if there is none.
                if (candidateFieldNames.Length == 1)
                {
                    candidateFieldName = candidateFieldNames.First();
                }
                else
                {
                    var valFieldName = candidateFieldNames.FirstOrDefault(n => n.ToUpperInvariant() == "TMC");
                    if (valFieldName != null)
                    {
                        candidateFieldName = valFieldName;
                    }
                }
            }
            // Assigned even when nothing changed, because the setter skips equal values.
            LiveTrafficFieldName = candidateFieldName;
        }

        /// <summary>
        /// Reuses the active props when their type already matches, so edits in them are kept.
        /// Otherwise it wraps the manager's stored model for that type in the matching view model,
        /// and a missing model gives a None view model.
        /// </summary>
        private TrafficFeedPropsViewModelBase FeedPropsVMFactory(TrafficFeedUpdateType feedUpdateType)
        {
            if (ActiveFeedProps != null && ActiveFeedProps.FeedUpdateType == feedUpdateType)
            {
                return ActiveFeedProps;
            }

            var trafficFeedManager = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager;
            var currTrafficFeedModel = trafficFeedManager.GetFeedProps(feedUpdateType);
            if (currTrafficFeedModel == null)
            {
                return new TrafficFeedNoneViewModel();
            }

            TrafficFeedPropsViewModelBase trafficFeedProps = null;
            switch (feedUpdateType)
            {
                case TrafficFeedUpdateType.GPServiceAuthorizedByPortal:
                    trafficFeedProps = new TrafficFeedGPServiceAuthorizedByPortalViewModel(currTrafficFeedModel as TrafficFeedGPService);
                    break;

                case TrafficFeedUpdateType.GPServiceAuthorizedByCredentials:
                    {
                        // The credentials view model also receives the URL and error message the
                        // manager has stored for that feed.
                        var prevUrl = trafficFeedManager.TrafficFeedAuthorizedByCredentialsFeedUrl;
                        var prevErrMsg = trafficFeedManager.TrafficFeedAuthorizedByCredentialsErrorMessage;

                        trafficFeedProps = new TrafficFeedGPServiceAuthorizedByCredentialsViewModel(currTrafficFeedModel as TrafficFeedGPService, prevUrl, prevErrMsg);
                    }
                    break;

                case TrafficFeedUpdateType.Directory:
                    trafficFeedProps = new TrafficFeedDirectoryViewModel(currTrafficFeedModel as TrafficFeedDirectory);
                    break;

                case TrafficFeedUpdateType.None:
                default:
                    trafficFeedProps = new TrafficFeedNoneViewModel();
                    break;
            }

            return trafficFeedProps;
        }

        /// <summary>
        /// Returns false with no change when re-entered, when the manager is null, or when the
        /// requested type is already active. Otherwise it syncs the outgoing props into their model
        /// and builds the new props. It clears each flag that no longer applies before raising the
        /// new one, then publishes the props and stores the type on the manager.
        /// </summary>
        private bool SetFeedUpdateType(TMCLiveTrafficFeedManager mgrTMCLiveTrafficFeeds, TrafficFeedUpdateType feedUpdateType)
        {
            if (IsUpdatingFeedType)
                return false;

            if (mgrTMCLiveTrafficFeeds is null)
                return false;

            var prevfeedProps = ActiveFeedProps;
            if (prevfeedProps != null && prevfeedProps.FeedUpdateType == feedUpdateType)
                return false;

            IsUpdatingFeedType = true;

            // Synchronize prev feed props
            prevfeedProps?.SynchronizeAssociatedModel();

            // The factory's result decides the type that is applied, which may differ from the
            // requested one.
            var newFeedProps = FeedPropsVMFactory(feedUpdateType);
            if (newFeedProps is TrafficFeedGPServiceAuthorizedByPortalViewModel gpServiceAuthorizedByPortal)
            {
                gpServiceAuthorizedByPortal.AssignStatus(ActiveAuthorizationPortal);
            }

            feedUpdateType = newFeedProps?.FeedUpdateType ?? TrafficFeedUpdateType.None;
            // Flags are cleared before the new one is set. Each setter call comes back here and
            // stops at the IsUpdatingFeedType guard.
            if (feedUpdateType != TrafficFeedUpdateType.None)
            {
                if (IsTrafficFeedUpdateTypeNone)
                    IsTrafficFeedUpdateTypeNone = false;
            }

            if (feedUpdateType != TrafficFeedUpdateType.GPServiceAuthorizedByPortal)
            {
                if (IsTrafficFeedUpdateTypeGPServiceAuthorizedByPortal)
                    IsTrafficFeedUpdateTypeGPServiceAuthorizedByPortal = false;
            }

            if (feedUpdateType != TrafficFeedUpdateType.GPServiceAuthorizedByCredentials)
            {
                if (IsTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials)
                    IsTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials = false;
            }

            if (feedUpdateType != TrafficFeedUpdateType.Directory)
            {
                if (IsTrafficFeedUpdateTypeDirectory)
                    IsTrafficFeedUpdateTypeDirectory = false;
            }

            switch (feedUpdateType)
            {
                case TrafficFeedUpdateType.None:
                    if (!IsTrafficFeedUpdateTypeNone)
                        IsTrafficFeedUpdateTypeNone = true;
                    break;
                case TrafficFeedUpdateType.GPServiceAuthorizedByPortal:
                    if (!IsTrafficFeedUpdateTypeGPServiceAuthorizedByPortal)
                    {
                        IsTrafficFeedUpdateTypeGPServiceAuthorizedByPortal = true;
                        // The active portal's status is assigned to the new props again after the
                        // flag is raised.
                        newFeedProps.AssignStatus(ActiveAuthorizationPortal);
                    }
                    break;
                case TrafficFeedUpdateType.GPServiceAuthorizedByCredentials:
                    if (!IsTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials)
                        IsTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials = true;
                    break;
                case TrafficFeedUpdateType.Directory:
                    if (!IsTrafficFeedUpdateTypeDirectory)
                        IsTrafficFeedUpdateTypeDirectory = true;
                    break;
                default:
                    return false;
            }

            // Publishing the props also writes their model into the data model's feed location
            // once the grandparent is initialized.
            ActiveFeedProps = newFeedProps;
            // The manager records the type actually applied; for example, None when a table
            // without fields forced it.
            mgrTMCLiveTrafficFeeds.ActiveFeedUpdateType = feedUpdateType;

            SetParentSubPageModified();

            IsUpdatingFeedType = false;
            return true;
        }

        /// <summary>
        /// Works only when editing is allowed and the active props are of the directory kind. The
        /// chosen folder becomes the props' description value, which
        /// TrafficFeedProps_PropertyChanged treats as a modification.
        /// </summary>
        internal void BrowseTrafficFeedDirectory()
        {
            TrafficFeedDirectoryViewModel trafficDirPropsVM = null;
            if (CanUpdateTrafficFeedProps && ActiveFeedProps != null && ActiveFeedProps.FeedUpdateType == TrafficFeedUpdateType.Directory)
            {
                trafficDirPropsVM = ActiveFeedProps as TrafficFeedDirectoryViewModel;
            }

            if (trafficDirPropsVM == null)
                return;

            const string esri_geodatabase_module = "esri_geodatabase_module";
            const string esri_browseDialogFilters_folders = "esri_browseDialogFilters_folders";

            try
            {
                var geoDbModule = FrameworkApplication.FindModule(esri_geodatabase_module);

                var dirEnv = new BrowseEnvironment(esri_browseDialogFilters_folders)
                {
                    Title = res.Live_TMC_TrafficFeed_Directory_BrowseDialogTitle,
                    IsMultipleSelect = false,
                    IsSaveMode = false,
                    SaveLocation = false,
                };

                var prevDirectory = (string)trafficDirPropsVM.FeedPropsValueDescription ?? string.Empty;
                // When the previous folder still exists, the dialog opens in its parent with that
                // folder preselected. For example, C:\Feeds\Live gives the location C:\Feeds and
                // the selection Live. A root folder has no parent, so no initial location is set.
                if (!string.IsNullOrWhiteSpace(prevDirectory) && Directory.Exists(prevDirectory))
                {
                    var prevDirName = Path.GetFileName(prevDirectory);
                    var prevParentDir = Directory.GetParent(prevDirectory);

                    if (prevParentDir != null)
                    {
                        dirEnv.InitialLocation = prevParentDir.FullName;
                        dirEnv.SelectedText = prevDirName;
                    }
                }

                var result = BrowseDialog.ShowDialog(dirEnv);
                // A cancelled or closed dialog returns without changes.
                if (result == null || result == false)
                {
                    return;
                }

                // Only the first selected item is used, and a blank path keeps the previous value.
                prevDirectory = dirEnv.SelectedItems.FirstOrDefault()?.Path ?? string.Empty;
                if (!string.IsNullOrWhiteSpace(prevDirectory))
                {
                    trafficDirPropsVM.FeedPropsValueDescription = prevDirectory;
                }
            }
            catch (Exception exception)
            {
                // Failures are only written to trace output.
                Trace.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Opens the configure dialog for the active portal's URL. When the dialog returns true, it
        /// reloads the portal list so the new service state is picked up.
        /// </summary>
        internal async void ShowConfigureTrafficDataServiceDialogTMC()
        {
            var portalUri = new Uri(ActiveAuthorizationPortal.AuthorizationPortalModel.PortalUrl);
            var result = await ShowConfigureTrafficDataServiceDialog(portalUri);
            if (result == true)
            {
                await ReloadAuthorizationPortals();
            }
        }

        /// <summary>
        /// Checks the portal's traffic first. Then, if portal-authorized props are active, it gives
        /// the new portal a default next task name based on the previous portal and copies the
        /// name, task and status into the props before the status is recomputed.
        /// </summary>
        internal async Task SwitchAuthorizationPortal(TrafficFeedGPServiceAuthorizationPortalViewModel vmAuthorizationPortal, TrafficFeedGPServiceAuthorizationPortalViewModel prevValue)
        {
            // Reads ActiveAuthorizationPortal, which the setter has already replaced, rather than
            // the argument.
            await CheckPortalTraffic(ActiveAuthorizationPortal?.AuthorizationPortalModel.PortalUrl);

            if (ActiveFeedProps is TrafficFeedGPServiceAuthorizedByPortalViewModel trafficFeedProps)
            {
                // A null portal returns here and skips the status refresh at the end.
                if (vmAuthorizationPortal == null)
                    return;

                // Set around the task name assignment so that the portal's change event does not
                // also push the name to the props.
                IsUpdatingActiveAuthorizationPortal = true;

                var portalName = vmAuthorizationPortal.Name ?? string.Empty;
                var taskName = vmAuthorizationPortal.QueryDefaultNextTaskName(prevValue);
                vmAuthorizationPortal.TaskName = taskName;

                trafficFeedProps.AssignPropertyGroup(portalName, taskName, vmAuthorizationPortal.StatusMessage, vmAuthorizationPortal.TaskNameStatusMessageType);

                IsUpdatingActiveAuthorizationPortal = false;
            }
            
            UpdateSubStatus();
        }

        /// <summary>
        /// IsPerformingAsyncPortalRequests is set for the whole reload and cleared in finally.
        /// Failures are logged and leave the current list in place.
        /// </summary>
        private async Task ReloadAuthorizationPortals()
        {
            try
            {
                IsPerformingAsyncPortalRequests = true;

                await NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager.LoadAuthorizationPortals();
                // Passing the current URL keeps the same portal active. If that URL is no longer
                // listed, no portal becomes active.
                UpdateAuthorizationPortals(ActiveAuthorizationPortal?.AuthorizationPortalModel.PortalUrl);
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
        /// Rebuilds the portal view models from the manager and chooses the active one by URL,
        /// ignoring case: the given URL when one is supplied, otherwise the manager's default. Only
        /// the active portal gets the default task name.
        /// </summary>
        private void UpdateAuthorizationPortals(string defaultPortalUrl = null)
        {
            var trafficFeedManager = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager;
            var authorizationPortals = trafficFeedManager?.AuthorizationPortalArray ?? Array.Empty<NDTrafficFeedGPServiceAuthorizationPortal>();
            var defaultAuthorizationPortal = trafficFeedManager?.QueryDefaultAuthorizationPortal() ?? default(NDTrafficFeedGPServiceAuthorizationPortal);

            if (defaultPortalUrl != null)
            {
                defaultAuthorizationPortal = trafficFeedManager.AuthorizationPortalArray.FirstOrDefault(p => string.Equals(p.PortalUrl, defaultPortalUrl, StringComparison.InvariantCultureIgnoreCase));
            }

            var authPortalViewModels = authorizationPortals.Select(
                                            p => new TrafficFeedGPServiceAuthorizationPortalViewModel(p)
                                        ).ToArray();

            var activeAuthatizationPortal = authPortalViewModels.FirstOrDefault(
                                                p => string.Equals(p.AuthorizationPortalModel.PortalUrl, defaultAuthorizationPortal.PortalUrl, StringComparison.InvariantCultureIgnoreCase)
                                            );
            if (activeAuthatizationPortal != null)
                activeAuthatizationPortal.TaskName = defaultAuthorizationPortal.DefaultTaskName;

            // The collection is replaced before ActiveAuthorizationPortal is set, so the new
            // active portal already forwards its changes when the switch runs.
            AuthorizationPortals = new ObservableCollection<TrafficFeedGPServiceAuthorizationPortalViewModel>(authPortalViewModels);
            // With no manager, the list is empty and this is false.
            HasAnyAuthorizationPortals = authPortalViewModels?.Any() ?? false;
            ActiveAuthorizationPortal = activeAuthatizationPortal;
        }

        private ObservableCollection<string> _candidateLiveTrafficTableNames = new ObservableCollection<string>();
        private ObservableCollection<string> _candidateLiveTrafficFieldNames = new ObservableCollection<string>();
        private string _liveTrafficTableName;
        private string _liveTrafficFieldName;
        private TrafficFeedPropsViewModelBase _activeFeedProp;
        private bool _hasAnyAuthorizationPortals;
        private ObservableCollection<TrafficFeedGPServiceAuthorizationPortalViewModel> _authorizationPortals;
        private TrafficFeedGPServiceAuthorizationPortalViewModel _activeAuthorizationPortal;

        /// <summary>
        /// Null in test mode, because the constructor creates them only outside it.
        /// </summary>
        private readonly RelayCommand _browseTrafficFeedDirectoryCmd;
        private readonly RelayCommand _configureTrafficDataServiceCmd;

        /// <summary>
        /// Backing fields of the four radio-style flags. SetFeedUpdateType clears all of them
        /// except the one for the type it applies.
        /// </summary>
        private bool _isTrafficFeedUpdateTypeNone = false;
        private bool _isTrafficFeedUpdateTypeGPServiceAuthorizedByPortal = false;
        private bool _isTrafficFeedUpdateTypeDirectory = false;
        private bool _isTrafficFeedUpdateTypeGPServiceAuthorizedByCredentials = false;
    }
}
