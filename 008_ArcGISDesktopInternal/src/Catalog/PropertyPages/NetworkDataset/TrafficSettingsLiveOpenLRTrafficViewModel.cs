/*
 * Drives the OpenLR live-traffic section of a network dataset's traffic settings page. Initialize
 * builds the view state from two sources: the saved OpenLRTraffic model (attribute mapping,
 * service ID, feed IDs) and the traffic services and feeds returned by the client-config service.
 * From these it fills the Services list, the Feeds list and the attribute assignments, with their
 * checked and selected states set. The property setters subscribe change handlers on every item,
 * so each edit marks the parent sub page modified; when the default service is chosen, the active
 * portal is checked first. UpdateSubStatus writes the view selection back into the model and sets
 * the page messages, and QueryFromPropsOpenLRTrafficJson serializes the same selection to JSON.
 * The status, validation and query members read `_attributeAssignments` and
 * `AssignedTrafficService`, so they depend on Initialize having filled the collections.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// Specializes the shared live-traffic sub page view model for the OpenLR standard, adding
  /// service and feed selection and a property-to-attribute mapping.
  /// </summary>
  internal sealed class TrafficSettingsLiveOpenLRTrafficViewModel : TrafficSettingsLiveTrafficViewModelBase
  {
    /// <summary>
    /// Holds one assignment per default OpenLR mapping; the setter keeps change handlers attached
    /// to each item.
    /// </summary>
    private ObservableCollection<LiveOpenLRTrafficAttributeAssignmentViewModel> _attributeAssignments;

    #region Services and Feeds from ClientConfig

    /// <summary>
    /// Starts as an empty collection, so HasAnyFeeds can be read before Initialize runs.
    /// </summary>
    private ObservableCollection<LiveOpenLRTrafficFeedViewModel> _feeds = new ObservableCollection<LiveOpenLRTrafficFeedViewModel>();

    /// <summary>
    /// Keeps a fixed order once initialized: None, the default service, config services, an
    /// optional unknown service, and the feed container last.
    /// </summary>
    private ObservableCollection<LiveOpenLRTrafficFeedViewModel> _services = new ObservableCollection<LiveOpenLRTrafficFeedViewModel>();

    /// <summary>
    /// Set only by Initialize, from the result of reading the client config.
    /// </summary>
    private bool _hasAnyServicesOrFeedsFromClientConfig;
    private bool _hasErrorReadingClientConfig;

    #endregion

    private string _attributeAssignmentsMessage;
    private bool _showAttributeAssignmentsMessage;

    /// <summary>
    /// Stays null in test mode, because the constructor returns before creating it.
    /// </summary>
    private readonly RelayCommand _configureTrafficDataServiceCmd;

    /// <summary>
    /// Serves two purposes: it filters the matching client-config record out of the list, and it is
    /// the ID of the built-in default service entry.
    /// </summary>
    private const string DefaultServiceID = "ActivePortal";

    /// <summary>
    /// Static, so every instance compares against the same sentinel object by reference.
    /// </summary>
    private static NetworkAttributeWrapperViewModel _unmappedAttributeVM;

    #region Construction

    /// <summary>
    /// Passes OpenLR to the base class as the standard this sub page manages.
    /// </summary>
    public TrafficSettingsLiveOpenLRTrafficViewModel(TrafficSettingsLiveTrafficSubPage parentSubPage) : base(
      LiveTrafficStandard.OpenLR, parentSubPage)
    {
      if (FrameworkApplication.TestMode)
        return;

      _configureTrafficDataServiceCmd = new RelayCommand(() => { ShowConfigureTrafficDataServiceDialogOpenLR(); },
        true);
    }

    /// <summary>
    /// Disconnects the command; the test-mode guard matches the constructor, which leaves the field
    /// unset in that mode.
    /// </summary>
    ~TrafficSettingsLiveOpenLRTrafficViewModel()
    {
      if (FrameworkApplication.TestMode)
        return;

      _configureTrafficDataServiceCmd.Disconnect();
    }

    /// <summary>
    /// Initializes the view model. Must be called to properly initialize the underlying model
    /// from the NetworkDatasetSchemaProps.
    /// </summary>
    internal void Initialize()
    {
      // Returns when there is no grandparent page or the dataset is unsupported; the collections
      // then stay empty and IsInitialized is never set.
      if (GrandParentPage?.IsUnsupported ?? true)
      {
        // Don't initialize the page because unsupported NDs stay disabled.
        return;
      }

      try
      {
        // Set initial state from the model to the view.

        var modelOpenLRTraffic = NetworkDatasetSchemaProps.OpenLRTraffic;

        // The requested flag comes from the grandparent page's list of standards in use, not from
        // the OpenLR model.
        IsRequestedToUseLiveTrafficStandard = GrandParentPage.UsedLiveTrafficStandards.Contains(LiveTrafficStandard.OpenLR);

        // Builds fresh default mappings on each call, and each mapping receives the full candidate
        // list.
        var defaultAttributeMappings = LiveOpenLRTrafficAttributeAssignmentViewModel.GetDefaultMappings();

        var currentMap = modelOpenLRTraffic?.AttributeMapping;
        var candidateAttributes = GetCandidateNetworkAttributes();

        foreach (var attributeMapping in defaultAttributeMappings)
        {
          attributeMapping.Initialize(candidateAttributes);

          // The shared sentinel stays selected when there is no saved mapping, when the property
          // has no entry, or when no candidate matches the saved name.
          var currentAttributeVM = UnmappedAttributeVM; // Not mapped

          if (currentMap != null)
          {
            string currentAttributeName = currentMap.GetValueOrDefault(attributeMapping.PropertyName);

            // Names are matched without regard to case, so a saved "speed" selects a candidate
            // named "Speed"; the second argument is the fallback when nothing matches.
            currentAttributeVM = candidateAttributes.FirstOrDefault(
              (attribute) => string.Equals(attribute.Name,
                  currentAttributeName, StringComparison.OrdinalIgnoreCase), currentAttributeVM);
          }

          attributeMapping.SelectedItem = currentAttributeVM;
        }

        // Assigning through the property, rather than the field, attaches
        // AttributeAssignmentChanged to each mapping.
        AttributeAssignments = new ObservableCollection<LiveOpenLRTrafficAttributeAssignmentViewModel>(defaultAttributeMappings);

        // Services ------------------------------------------------------------------

        var feedsFromClientConfig = new List<LiveOpenLRTrafficFeedViewModel>();
        var servicesFromClientConfig = new List<LiveOpenLRTrafficFeedViewModel>();

        try
        {
          // Any exception from here to the end of the block sets the error flag; records added to
          // the lists before the failure stay in them.
          ServiceManager.Find<ITrafficConfigService>().GetTrafficConfigs(out var feedRecords, out var serviceRecords);

          if (feedRecords != null)
          {
            foreach (var feedRecord in feedRecords)
            {
              // Records without an ID are dropped, because selection and persistence work by ID.
              if (string.IsNullOrEmpty(feedRecord.ID))
                continue;

              var feedViewModel =
                new LiveOpenLRTrafficFeedViewModel
                {
                  Category = LiveOpenLRTrafficFeedCategory.GeneralFeed,
                  IsChecked = false,
                  Name = feedRecord.Name,
                  ID = feedRecord.ID
                };

              feedsFromClientConfig.Add(feedViewModel);
            }
          }

          if (serviceRecords != null)
          {
            foreach (var serviceRecord in serviceRecords)
            {
              if (string.IsNullOrEmpty(serviceRecord.ID))
                continue;

              // The default service is added separately as a fixed entry, so a config record with
              // the same ID is skipped here to avoid listing it twice.
              if (serviceRecord.ID == DefaultServiceID) // Exclude default service
                continue;

              var serviceViewModel =
                new LiveOpenLRTrafficFeedViewModel
                {
                  Category = LiveOpenLRTrafficFeedCategory.GeneralService,
                  IsChecked = false,
                  Name = serviceRecord.Name,
                  ID = serviceRecord.ID
                };

              servicesFromClientConfig.Add(serviceViewModel);
            }
          }

          // This flag is true when at least one usable feed or service survived the filters.
          HasAnyServicesOrFeedsFromClientConfig =
            feedsFromClientConfig.Count > 0 || servicesFromClientConfig.Count > 0;

          HasErrorReadingClientConfig = false;
        }
        catch (Exception)
        {
          HasAnyServicesOrFeedsFromClientConfig = false;
          HasErrorReadingClientConfig = true;
        }

        // Services and feeds from the model -----------------------------------------

        bool isDefaultServiceSelected = false;

        string notFoundServiceId = null;

        var notFoundFeedIds = new List<string>();

        // Get services and feeds from the OpenLR schema properties.

        string savedServiceId = modelOpenLRTraffic?.ServiceId;
        var savedFeedIds = modelOpenLRTraffic?.FeedIds;

        // A saved feed array that holds only empty strings still counts as having feeds, so None
        // stays unchecked in that case.
        bool hasFeedId = (savedFeedIds != null && savedFeedIds.Length > 0);
        bool isNoneSelected = (string.IsNullOrEmpty(savedServiceId) && (!hasFeedId));

        // Default service or feed - start
        if (hasFeedId)
        {
          // Saved feed IDs take precedence: whenever any are present, the saved service ID is
          // never examined.
          foreach (string savedFeedId in savedFeedIds)
          {
            if (string.IsNullOrEmpty(savedFeedId))
              continue;

            // Feed and service IDs are compared case-sensitively, unlike attribute names.
            var feedViewModel = feedsFromClientConfig.FirstOrDefault((feed) => (feed.ID == savedFeedId));

            if (feedViewModel != null)
              feedViewModel.IsChecked = true;
            else
              notFoundFeedIds.Add(savedFeedId);
          }
        }
        else
        {
          if (!string.IsNullOrEmpty(savedServiceId))
          {
            // The default service is only flagged here, because its entry is created below.
            if (savedServiceId == DefaultServiceID)
            {
              isDefaultServiceSelected = true;
            }
            else
            {
              var serviceViewModel = servicesFromClientConfig.FirstOrDefault((service) => (service.ID == savedServiceId));

              if (serviceViewModel != null)
                serviceViewModel.IsChecked = true;
              else
                notFoundServiceId = savedServiceId;
            }
          }
        }
        // Default service or feed - end

        // Create service and feed view models and add them to the lists

        var noneServiceOrFeed =
          new LiveOpenLRTrafficFeedViewModel
          {
            Category = LiveOpenLRTrafficFeedCategory.None,
            IsChecked = isNoneSelected,
            Name = Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Service_NoneName,
            ID = string.Empty
          };

        var defaultService =
          new LiveOpenLRTrafficFeedViewModel
          {
            Category = LiveOpenLRTrafficFeedCategory.DefaultService,
            IsChecked = isDefaultServiceSelected,
            Name = Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Service_DefaultName,
            ID = DefaultServiceID
          };

        // The pre-increments insert None at index 0 and the default service at index 1, ahead of
        // the config services.
        int index = -1;

        servicesFromClientConfig.Insert(++index, noneServiceOrFeed);
        servicesFromClientConfig.Insert(++index, defaultService);

        // A saved service ID that the config no longer lists is kept as a checked placeholder, so
        // the saved choice is shown and written back instead of being lost.
        if (notFoundServiceId != null)
        {
          string unknownServiceName =
            string.Format(Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Service_ServiceUnknownFormat1Arg,
              notFoundServiceId);

          var unknownService =
            new LiveOpenLRTrafficFeedViewModel
            {
              Category = LiveOpenLRTrafficFeedCategory.UnknownService,
              IsChecked = true,
              Name = unknownServiceName,
              ID = notFoundServiceId
            };

          servicesFromClientConfig.Add(unknownService);
        }

        // Each saved feed ID with no config match becomes a checked unknown feed. For example,
        // saved ["A","X"] with only A in the config checks A and appends X as unknown.
        foreach (string unknownFeedId in notFoundFeedIds)
        {
          string unknownFeedName =
            string.Format(Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Service_FeedUnknownFormat1Arg,
              unknownFeedId);

          var unknownFeed =
            new LiveOpenLRTrafficFeedViewModel
            {
              Category = LiveOpenLRTrafficFeedCategory.UnknownFeed,
              IsChecked = true,
              Name = unknownFeedName,
              ID = unknownFeedId
            };

          feedsFromClientConfig.Add(unknownFeed);
        }

        // Unknown feeds count toward this total, so the container is present whenever a non-empty
        // feed ID was saved, even if the config lists no feeds.
        if (feedsFromClientConfig.Count > 0)
        {
          var feedsContainerService =
            new LiveOpenLRTrafficFeedViewModel
            {
              Category = LiveOpenLRTrafficFeedCategory.FeedsContainerService,
              IsChecked = hasFeedId,
              Name = Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Service_FeedContainerName,
              ID = string.Empty
            };

          servicesFromClientConfig.Add(feedsContainerService);
        }

        // The setters notify about the collections themselves; the derived properties HasAnyFeeds
        // and IsFeedContainerServiceSelected are notified explicitly.
        Feeds = new ObservableCollection<LiveOpenLRTrafficFeedViewModel>(feedsFromClientConfig);
        NotifyPropertyChanged("HasAnyFeeds");

        Services = new ObservableCollection<LiveOpenLRTrafficFeedViewModel>(servicesFromClientConfig);
        NotifyPropertyChanged("IsFeedContainerServiceSelected");

        ShowMessageLabel = false;

        // IsInitialized is set before the portal check, so that code runs against a fully built
        // page.
        IsInitialized = true;

        // The portal check is not awaited, so Initialize returns before it completes.
        if (AssignedTrafficService.Category == LiveOpenLRTrafficFeedCategory.DefaultService)
        {
          // Only check the default portal.
          _ = ActivePortalSelected();
        }
      }
      catch (Exception e)
      {
        // Any failure during initialization is shown to the user as an information message
        // containing the exception text.
        MessageLabel = e.ToString();
        ShowMessageLabel = true;
        MessageType = MessageType.Information;
      }
    }

    #endregion

    #region View-only Properties

    public bool ShowAttributeAssignmentsMessage
    {
      get { return _showAttributeAssignmentsMessage; }
      set { SetProperty(ref _showAttributeAssignmentsMessage, value); }
    }

    public string AttributeAssignmentsMessage
    {
      get { return _attributeAssignmentsMessage; }
      set { SetProperty(ref _attributeAssignmentsMessage, value); }
    }

    public ObservableCollection<LiveOpenLRTrafficAttributeAssignmentViewModel> AttributeAssignments
    {
      get { return _attributeAssignments; }
      // Handlers are detached from the old items before replacement and attached to the new ones,
      // so each item has exactly one subscription.
      set
      {
        if (_attributeAssignments != null)
        {
          foreach (var assignmentVM in _attributeAssignments)
            assignmentVM.PropertyChanged -= AttributeAssignmentChanged;
        }
        SetProperty(ref _attributeAssignments, value, () => AttributeAssignments);

        if (_attributeAssignments != null)
        {
          foreach (var assignmentVM in _attributeAssignments)
            assignmentVM.PropertyChanged += AttributeAssignmentChanged;
        }
      }
    }

    #endregion

    #region Available Services and Feeds from Client Config View

    public bool HasAnyServicesOrFeedsFromClientConfig
    {
      get { return _hasAnyServicesOrFeedsFromClientConfig; }

      set
      {
        SetProperty(ref _hasAnyServicesOrFeedsFromClientConfig,
          value, () => HasAnyServicesOrFeedsFromClientConfig);
      }
    }

    public bool HasErrorReadingClientConfig
    {
      get { return _hasErrorReadingClientConfig; }

      set
      {
        SetProperty(ref _hasErrorReadingClientConfig,
          value, () => HasErrorReadingClientConfig);
      }
    }

    /// <summary>
    /// True only when a feed container entry exists and is checked.
    /// </summary>
    public bool IsFeedContainerServiceSelected
    {
      get =>
        Services?.FirstOrDefault(f => f.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService)?.IsChecked
        == true;
    }

    public bool HasAnyFeeds => Feeds.Count > 0;

    public ObservableCollection<LiveOpenLRTrafficFeedViewModel> Feeds
    {
      get => _feeds;

      // Feeds and Services share LiveOpenLRFeedChanged, so any change to any item in either list
      // reaches the same handler.
      set
      {
        if (_feeds != null)
        {
          foreach (var candidate in _feeds)
            candidate.PropertyChanged -= LiveOpenLRFeedChanged;
        }

        SetProperty(ref _feeds, value, () => Feeds);

        if (_feeds != null)
        {
          foreach (var candidate in _feeds)
            candidate.PropertyChanged += LiveOpenLRFeedChanged;
        }
      }
    }

    public ObservableCollection<LiveOpenLRTrafficFeedViewModel> Services
    {
      get => _services;

      set
      {
        if (_services != null)
        {
          foreach (var candidate in _services)
            candidate.PropertyChanged -= LiveOpenLRFeedChanged;
        }

        SetProperty(ref _services, value, () => Services);

        if (_services != null)
        {
          foreach (var candidate in _services)
            candidate.PropertyChanged += LiveOpenLRFeedChanged;
        }
      }
    }

    /// <summary>
    /// Returns the container entry whether or not it is checked; null when no feeds exist or before
    /// Initialize.
    /// </summary>
    internal LiveOpenLRTrafficFeedViewModel FeedContainerTrafficService
    {
      get
      {
        return _services?.FirstOrDefault(service =>
          service.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService);
      }
    }

    /// <summary>
    /// Returns the first checked entry in list order. Initialize checks at most one entry, because
    /// the feed path and the service path exclude each other.
    /// </summary>
    internal LiveOpenLRTrafficFeedViewModel AssignedTrafficService
    {
      get
      {
        return _services?.FirstOrDefault(service => service.IsChecked);
      }
    }

    public System.Windows.Input.ICommand ConfigureTrafficDataServiceCmd => _configureTrafficDataServiceCmd;

    /// <summary>
    /// Runs on every property change of any service or feed item, not only on IsChecked.
    /// </summary>
    private async void LiveOpenLRFeedChanged(object sender, PropertyChangedEventArgs eargs)
    {
      if (sender is not LiveOpenLRTrafficFeedViewModel candidate)
        return;

      if (candidate.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService)
      {
        NotifyPropertyChanged("IsFeedContainerServiceSelected");
      }

      // Choosing the default service rechecks the portal, which marks the page modified itself;
      // every other choice marks it modified directly.
      if (AssignedTrafficService.Category == LiveOpenLRTrafficFeedCategory.DefaultService)
      {
        await ActivePortalSelected();
      }
      else
      {
        SetParentSubPageModified();
      }
    }

    private void AttributeAssignmentChanged(object sender, PropertyChangedEventArgs eargs)
    {
      // Only assignment view models count as edits; other senders are ignored.
      if (sender is not LiveOpenLRTrafficAttributeAssignmentViewModel)
        return;

      SetParentSubPageModified();
    }

    /// <summary>
    /// Reads the URL of the first active authorization portal from the TMC live-traffic feed
    /// manager.
    /// </summary>
    internal async Task ActivePortalSelected()
    {
      string httpsPortalUrl = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager
        ?.AuthorizationPortalArray?.FirstOrDefault(p => p.IsActive)
        .PortalUrl;

      // ArcGIS Online and blank URLs skip the portal traffic check, but the page is marked
      // modified in every case.
      if (!string.Equals(httpsPortalUrl, "https://www.arcgis.com/",
          StringComparison.InvariantCultureIgnoreCase) &&
        !string.IsNullOrWhiteSpace(httpsPortalUrl))
      {
        await CheckPortalTraffic(httpsPortalUrl);
      }

      SetParentSubPageModified();
    }

    internal async void ShowConfigureTrafficDataServiceDialogOpenLR()
    {
      // Looks up the same active portal as ActivePortalSelected.
      string httpsPortalUrl = NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager
        ?.AuthorizationPortalArray?.FirstOrDefault(p => p.IsActive)
        .PortalUrl;

      // A null or relative URL gives no absolute URI, so the dialog is silently not shown.
      if (!Uri.TryCreate(httpsPortalUrl, UriKind.Absolute, out var portalUri))
        return;
      var paneHasBeenSavedAndClosed = await ShowConfigureTrafficDataServiceDialog(portalUri);

      // Only a dialog that reports saved-and-closed (true) triggers a recheck; false or null leave
      // the page unchanged.
      if (!(paneHasBeenSavedAndClosed == true))
        return;

      await ActivePortalSelected();
    }

    // Show warnings if there are issues with the selected services and/or feeds.
    internal override void UpdateSubStatus()
    {
      // The order matters here: the base status is updated first, then the model is synced from
      // the view before the missing flags and messages are computed from it.
      base.UpdateSubStatus();

      SynchronizeModel();

      UpdateSubMissingFlags();

      string errorMessage = string.Empty;
      string warningMessage = string.Empty;
      string informationMessage = string.Empty;

      // Both checks must be explicitly true; a null schema counts as unable.
      bool canRequestToUseLiveTrafficStandard = (NetworkDatasetSchemaProps?.SupportsTraffic == true) &&
                                                (NetworkDatasetSchemaProps?.IsDatasetEditable == true);
      bool hasTimeZoneUsage = (NetworkDatasetSchemaProps?.AuxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.TimeZone) == true);
      bool canEdit = false;

      // Check existing services and feeds.
      if (IsRequestedToUseLiveTrafficStandard)
      {
        // Items are editable only when the dataset supports traffic, is editable and has a time
        // zone usage.
        canEdit = canRequestToUseLiveTrafficStandard && hasTimeZoneUsage;

        if (HasAssignedFeed)
        {
          var selectedService = AssignedTrafficService;
          var selectedFeeds = Array.Empty<LiveOpenLRTrafficFeedViewModel>();

          // Checked feeds are gathered only when the container is the assigned service; otherwise
          // the array stays empty.
          if (selectedService?.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService)
          {
            selectedFeeds = _feeds.Where(f => f.IsChecked).ToArray();
          }

          bool isServiceUnknown = false, isFeedsUnknown = false;

          // Only the warning that matches the selection path is evaluated, so an unknown service
          // and unknown feeds are never both flagged.
          if (selectedService?.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService)
          {
            isFeedsUnknown =
              selectedFeeds.Any((f) => f.Category == LiveOpenLRTrafficFeedCategory.UnknownFeed);
          }
          else
          {
            isServiceUnknown =
              (selectedService?.Category == LiveOpenLRTrafficFeedCategory.UnknownService);
          }

          if (isServiceUnknown)
          {
            warningMessage =
              Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Warning_FeedUsingUnknownService;
          }
          else if (isFeedsUnknown)
          {
            warningMessage =
              Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Warning_FeedUsingUnknownFeeds;
          }
        }

        #region Check the Portal Items of the Default Service.

        // The hyperlinks are reset on every call and shown again only while the default service
        // still needs setup.
        ShowSetupTrafficDataServiceHyperlinks = false;

        if ((AssignedTrafficService.Category == LiveOpenLRTrafficFeedCategory.DefaultService) &&
            !string.IsNullOrWhiteSpace(NeedSetupTrafficDataServiceMessage))
        {
          informationMessage = NeedSetupTrafficDataServiceMessage;

          ShowSetupTrafficDataServiceHyperlinks = true;
        }

        #endregion

        #region Check Attribute Mappings

        AttributeAssignmentsMessage = string.Empty;

        // The comparison is by reference against the shared sentinel, so a real attribute with an
        // empty name is not counted as unmapped.
        var firstNotSetAttribute =
          _attributeAssignments.FirstOrDefault((mapping) =>
            (ReferenceEquals(mapping.SelectedItem, UnmappedAttributeVM)));

        if (firstNotSetAttribute != null)
        {
          AttributeAssignmentsMessage =
            Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Error_NotSetAttributeMapping;
        }

        #endregion
      }

      // An unmapped attribute makes this true, and QuerySubValid then reports the page invalid.
      ShowAttributeAssignmentsMessage =
        IsRequestedToUseLiveTrafficStandard && !string.IsNullOrWhiteSpace(AttributeAssignmentsMessage);

      // Information outranks a warning, which outranks an error. When all three are blank,
      // MessageLabel keeps its current value and ShowMessageLabel follows that value.
      if (!string.IsNullOrWhiteSpace(informationMessage))
      {
        MessageLabel = informationMessage;
        MessageType = MessageType.Information;
      }
      else if (!string.IsNullOrWhiteSpace(warningMessage))
      {
        MessageLabel = warningMessage;
        MessageType = MessageType.Warning;
      }
      else if (!string.IsNullOrWhiteSpace(errorMessage))
      {
        MessageLabel = errorMessage;
        MessageType = MessageType.Error;
      }

      ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);
      CanRequestToUseLiveTrafficStandard = canRequestToUseLiveTrafficStandard;

      CanEditItems = canEdit;
      CanUpdateTrafficFeedProps = QueryCanUpdateTrafficFeedProps();
    }

    // Returns true if it is okay to use Live Traffic.
    internal override bool QuerySubValid()
    {
      // Only an explicit false skips validation; a null schema falls through to the normal checks.
      if (GrandParentPage.NetworkDatasetSchemaProps?.SupportsTraffic == false)
        return true;

      return (base.QuerySubValid() && (ShowAttributeAssignmentsMessage == false));
    }

    /// <summary>
    /// This is true when a service other than None is checked, or when the container is checked
    /// with at least one feed. For example, a checked container with zero checked feeds gives
    /// false.
    /// </summary>
    internal override bool HasAssignedFeed
    {
      get
      {
        var selectedService = AssignedTrafficService;
        var selectedFeeds = Array.Empty<LiveOpenLRTrafficFeedViewModel>();

        if (selectedService?.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService)
        {
          selectedFeeds = _feeds.Where(f => f.IsChecked).ToArray();
        }

        return (selectedService != null) &&
          (selectedService.Category != LiveOpenLRTrafficFeedCategory.None) &&
          ((selectedService.Category != LiveOpenLRTrafficFeedCategory.FeedsContainerService) ||
            (selectedFeeds.Length > 0));
      }
    }

    /// <summary>
    /// Turning the standard on for a dataset with no OpenLR model creates one from the current view
    /// through a JSON round trip.
    /// </summary>
    internal override void UpdateIsRequestedToUseLiveTrafficStandard(bool isRequestedToUseLiveTrafficStandard)
    {
      base.UpdateIsRequestedToUseLiveTrafficStandard(isRequestedToUseLiveTrafficStandard);

      if (isRequestedToUseLiveTrafficStandard &&
        (NetworkDatasetSchemaProps.OpenLRTraffic == null))
      {
        string jsonString = QueryFromPropsOpenLRTrafficJson();
        NetworkDatasetSchemaProps.OpenLRTraffic =
          OpenLRTraffic.Deserialize(jsonString);
      }
    }

    #endregion

    // Synchronize the model and the view.
    private void SynchronizeModel()
    {
      // Reads the schema props through the update manager rather than the inherited property.
      var modelOpenLRTraffic = NetworkDatasetSchemaPropertiesUpdateManager.NetworkDatasetSchemaProps?.OpenLRTraffic;

      // With no OpenLR model there is nothing to sync, and the view changes are not written.
      if (modelOpenLRTraffic == null) // Be ready to be saved, if this is modified
        return;

      // The model is cleared first so that it ends with either feed IDs or a service ID, never
      // both, and with neither when nothing is assigned.
      modelOpenLRTraffic.ServiceId = string.Empty;
      modelOpenLRTraffic.FeedIds = Array.Empty<string>();

      if (HasAssignedFeed)
      {
        var selectedService = AssignedTrafficService;
        var selectedFeeds = Array.Empty<LiveOpenLRTrafficFeedViewModel>();

        if (selectedService?.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService)
        {
          selectedFeeds = _feeds.Where(f => f.IsChecked).ToArray();
        }

        if (selectedService?.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService)
        {
          modelOpenLRTraffic.FeedIds = selectedFeeds.Select(f => f.ID).ToArray();
        }
        else
        {
          modelOpenLRTraffic.ServiceId = selectedService.ID;
        }
      }
    }

    /// <summary>
    /// Returns an empty string when the standard is not requested; otherwise it returns the
    /// serialized current selection and attribute mapping.
    /// </summary>
    public string QueryFromPropsOpenLRTrafficJson()
    {
      if (!IsRequestedToUseLiveTrafficStandard)
        return string.Empty;

      // Create a new OpenLRTraffic
      var propsOpenLRTraffic = new OpenLRTraffic();

      var selectedFeedContainerService = FeedContainerTrafficService;

      // Unlike SynchronizeModel, this writes the checked feeds whenever the container is checked,
      // even if none are checked.
      if (selectedFeedContainerService?.IsChecked == true)
      {
        var selectedFeedIds = _feeds.Where((feed) => feed.IsChecked).Select((feed) => feed.ID).ToArray();

        propsOpenLRTraffic.FeedIds = selectedFeedIds;
        propsOpenLRTraffic.ServiceId = string.Empty;
      }
      else
      {
        propsOpenLRTraffic.FeedIds = Array.Empty<string>();
        propsOpenLRTraffic.ServiceId = AssignedTrafficService?.ID ?? string.Empty;
      }

      var attributMap = new Dictionary<string, string>();

      foreach (var assignment in AttributeAssignments)
      {
        // Unmapped properties are written with the sentinel's empty name; Add would throw if two
        // assignments shared a property name.
        attributMap.Add(assignment.PropertyName, assignment.SelectedItem.Name);
      }

      propsOpenLRTraffic.AttributeMapping = attributMap;

      return OpenLRTraffic.Serialize(propsOpenLRTraffic);
    }

    private NetworkAttributeWrapperViewModel[] GetCandidateNetworkAttributes()
    {
      var attributes = NetworkDatasetSchemaProps?.NetworkAttributeModels ?? Array.Empty<NetworkAttribute>();
      // The sentinel is placed first, so every mapping offers "not mapped" ahead of the real
      // attributes.
      var settableParameters = new List<NetworkAttributeWrapperViewModel> { UnmappedAttributeVM };

      foreach (var attribute in attributes)
      {
        settableParameters.Add(new NetworkAttributeWrapperViewModel(attribute));
      }

      // Copies the list into an array of exactly its size, keeping the order: sentinel, then the
      // dataset's attributes.
      int index = 0;

      var result = new NetworkAttributeWrapperViewModel [ settableParameters.Count ];

      foreach (var param in settableParameters)
      {
        result[index] = param;
        index++;
      }

      return result;
    }

    /// <summary>
    /// Created lazily once and shared by all instances; its -1 values and empty name keep it apart
    /// from real attributes, and callers identify it by reference.
    /// </summary>
    public static NetworkAttributeWrapperViewModel UnmappedAttributeVM
    {
      get
      {
        if (_unmappedAttributeVM == null)
        {
          var defaultNetworkAttributeModel = new EvaluatedNetworkAttribute
          {
            ID = -1,
            Name = string.Empty,
            UsageType = (esriNetworkAttributeUsageType) (-1),
            DataType = (esriNetworkAttributeDataType) (-1),
            Units = esriNetworkAttributeUnits2.esriNAUUnknown
          };

          _unmappedAttributeVM = new NetworkAttributeWrapperViewModel(defaultNetworkAttributeModel);
        }

        return _unmappedAttributeVM;
      }
    }
  }
}
