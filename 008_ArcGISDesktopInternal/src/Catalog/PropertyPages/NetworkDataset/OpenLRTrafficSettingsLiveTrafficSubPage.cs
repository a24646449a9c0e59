/*
 * Backs a traffic-settings property sub page that edits a network dataset's OpenLR live-traffic
 * settings: whether they are enabled, which configured feeds or single service supply data, and
 * which network attribute each traffic property maps to. InitializeSubPage runs only when a
 * current-user registry value is 1, and loads the saved schema settings and the traffic config
 * service's feed and service lists into observable view models. Each feed, service and mapping
 * raises PropertyChanged into FeedChanged or AttributeMappingChanged, which call CheckModified.
 * CheckModified compares the UI state with the saved schema and either marks the page modified or
 * reruns UpdateStatus, which sets messages and validity and refreshes the parent page.
 * QueryJsonConfiguration turns the current state into camel-cased JSON for other pages to save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    internal sealed class OpenLRTrafficSettingsLiveTrafficSubPage : TrafficSettingsSubPageBase
    {
        #region Fields

        /// <summary>
        /// Set only at the end of a successful InitializeSubPage. Until then CheckModified and
        /// CompareToSavedData do nothing, so the property writes made while loading never mark the
        /// page modified.
        /// </summary>
        private bool _isInitialized;
        private bool _isOpenLRTrafficEnabled;
        /// <summary>
        /// _version and _liveTrafficCacheId are not offered for editing. They are copied from the
        /// saved settings and written back unchanged by QueryJsonConfiguration, which replaces a
        /// null version with _defaultVersion.
        /// </summary>
        private int? _version;
        private string _liveTrafficCacheId;
        private ObservableCollection<TrafficFeedViewModel> _feeds = new ObservableCollection<TrafficFeedViewModel>();
        private ObservableCollection<TrafficFeedViewModel> _services = new ObservableCollection<TrafficFeedViewModel>();
        private ObservableCollection<TrafficAttributeMappingVM> _attributeMappingsView;
        /// <summary>
        /// Set when a saved feed ID or service ID has no match in the config lists; UpdateStatus
        /// then shows the mismatch warning. This class only ever sets it to true.
        /// </summary>
        private bool _isAnyFeedsFromSchemaNotFoundInConfig;
        private bool _isAnyFeedsReadFromConfig;
        private bool _isVisible;
        private string _attributeMappingsMessage;
        private bool _showAttributeMappingsMessage;

        /// <summary>
        /// Pseudo-service for choosing individual feeds: when checked, the checked Feeds are saved
        /// as FeedIds instead of a ServiceId. InitializeSubPage gives it no ID, and it is listed
        /// among Services only when at least one feed exists.
        /// </summary>
        private TrafficFeedViewModel _customService = new TrafficFeedViewModel();

        private const int _defaultVersion = 1;

        /// <summary>
        /// Backing field for the lazily created sentinel shared by all instances; see
        /// UnmappedAttributeVM.
        /// </summary>
        private static DirectionsNetworkAttributeViewModel _unmappedAttributeVM;

        #endregion

        #region Constructor

        public OpenLRTrafficSettingsLiveTrafficSubPage(TrafficSettingsPropertyPage parentPage)
            : base(TrafficSettingsItemType.OpenLRTraffic,
                   parentPage,
                   TrafficSettingsPropertyPageViewRes.OpenLRLiveTrafficSubPage_HeaderWithAccessKey)
        {
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Loads in a fixed order: visibility, then the enabled flag and pass-through values,
        /// attribute mappings, config feeds and services, then check marks taken from the saved
        /// settings, and finally the observable collections and status. The collections are
        /// assigned only after the check marks are set, so their PropertyChanged subscriptions do
        /// not fire during loading. Any exception outside the config lookup is shown as an error
        /// message and leaves _isInitialized false.
        /// </summary>
        internal override void InitializeSubPage()
        {
            base.InitializeSubPage();
            // Unsupported parent pages get no settings loaded, and the page keeps its defaults.
            if (ParentPage.IsUnsupported)
            {
                return;
            }

            try
            {
                // Hidden pages stop here, so nothing is loaded and _isInitialized stays false.
                this.IsVisible = this.GetSubpageVisability();
                if (!this.IsVisible)
                {
                    return;
                }

                // A null OpenLRTraffic object means the dataset has no OpenLR settings, which is
                // how the disabled state is represented.
                var oLRSettings = NetworkDatasetSchemaProps.OpenLRTraffic;

                // OpenLR settings
                IsOpenLRTrafficEnabled = oLRSettings != null;
                _version = oLRSettings?.Version;
                _liveTrafficCacheId = oLRSettings?.LiveTrafficCacheId;

                // OpenLR attribute mappings
                TrafficAttributeMappingVM[] attrMappings = TrafficAttributeMappingVM.GetDefaultMappings();
                IReadOnlyDictionary<string, string> propertyBindings = oLRSettings?.AttributeMapping;
                var attrs = GetNetworkAttributes();
                // Each default mapping starts on the unmapped sentinel and switches to the network
                // attribute whose name matches the saved binding, ignoring case. For example, a
                // saved value "livespeed" selects an attribute named "LiveSpeed". A name with no
                // matching attribute, or a property with no saved binding, leaves the sentinel
                // selected.
                foreach (TrafficAttributeMappingVM mapping in attrMappings)
                {
                    mapping.Initialize(attrs);
                    DirectionsNetworkAttributeViewModel selectedAttr = UnmappedAttributeVM;
                    if (propertyBindings != null)
                    {
                        var mappedAttributeName = propertyBindings.GetValueOrDefault(mapping.PropertyName);
                        selectedAttr = attrs.FirstOrDefault(attribute => string.Equals(attribute.Name, mappedAttributeName, StringComparison.OrdinalIgnoreCase), selectedAttr);
                    }
                    mapping.SelectedItem = selectedAttr;
                }
                // Assigning through the property subscribes AttributeMappingChanged to each
                // mapping.
                AttributeMappingsView = new ObservableCollection<TrafficAttributeMappingVM>(attrMappings);

                List<TrafficFeedViewModel> feeds = new List<TrafficFeedViewModel>();
                List<TrafficFeedViewModel> services = new List<TrafficFeedViewModel>();

                // Failures reading the traffic config are caught here so the page still loads. Any
                // feeds and services added before the failure are kept, and only
                // IsAnyFeedsReadFromConfig is reset.
                try
                {
                    ITrafficConfigService configRetriever = ServiceManager.Find<ITrafficConfigService>();
                    TrafficFeedRecord[] feedRecords = null;
                    TrafficFeedRecord[] serviceRecords = null;
                    configRetriever.GetTrafficConfigs(out feedRecords, out serviceRecords);

                    // Feeds
                    if (feedRecords != null)
                    {
                        foreach (TrafficFeedRecord feed in feedRecords)
                        {
                            feeds.Add(
                                new TrafficFeedViewModel()
                                {
                                    IsChecked = false,
                                    Name = feed.Name,
                                    ID = feed.ID
                                });
                        }
                    }

                    // Services
                    if (serviceRecords != null)
                    {
                        foreach (TrafficFeedRecord service in serviceRecords)
                        {
                            services.Add(
                                new TrafficFeedViewModel()
                                {
                                    IsChecked = false,
                                    Name = service.Name,
                                    ID = service.ID
                                });
                        }
                    }

                    // Custom service (RealTime Traffic Feeds)
                    _customService = new TrafficFeedViewModel()
                    {
                        IsChecked = false,
                        Name = TrafficSettingsPropertyPageViewRes.OpenLRLiveTrafficSubPage_Feeds_CustomName
                    };

                    // The custom choice is offered only when there are individual feeds to pick
                    // from.
                    if (feeds.Count > 0)
                    {
                        services.Add(_customService);
                    }

                    // The custom service is present only when feeds exist, so this is true exactly
                    // when the config returned at least one feed or service.
                    IsAnyFeedsReadFromConfig = (feeds.Count > 0) || (services.Count > 0);
                }
                catch (Exception) // Can happen if configRetriever is null, or if exceptions in native
                {
                    IsAnyFeedsReadFromConfig = false;
                }

                // Check feeds and services that are marked
                var feedIDs = oLRSettings?.FeedIds;
                // Any saved FeedIds mean the custom service was chosen, so it is checked, and each
                // saved ID checks the feed with that exact ID. For example, saved IDs A and B with
                // only A in the config checks A and sets the mismatch flag for B.
                if ((feedIDs != null) && (feedIDs?.Count() > 0))
                {
                    _customService.IsChecked = true;
                    // Notified by hand because _customService is not yet subscribed to
                    // FeedChanged; Services is assigned further down.
                    this.NotifyPropertyChanged(() => IsCustomServiceSelected);
                    foreach (var savedFeedID in feedIDs)
                    {
                        var feed = feeds.FirstOrDefault(feed => feed.ID == savedFeedID);
                        if (feed != null)
                        {
                            feed.IsChecked = true;
                        }
                        else
                        {
                            _isAnyFeedsFromSchemaNotFoundInConfig = true;
                        }
                    }
                }
                
                // A saved ServiceId checks the service with that exact ID; if none matches, the
                // mismatch flag is set.
                var serviceID = oLRSettings?.ServiceId;
                if (serviceID != null)
                {
                    var service = services.FirstOrDefault(service => service.ID == serviceID);
                    if (service != null)
                    {
                        service.IsChecked = true;
                    }
                    else
                    {
                        _isAnyFeedsFromSchemaNotFoundInConfig = true;
                    }
                }

                Feeds = new ObservableCollection<TrafficFeedViewModel>(feeds);
                // HasAnyFeeds is computed from Feeds, so it is notified by hand after Feeds is
                // replaced.
                this.NotifyPropertyChanged(() => HasAnyFeeds);
                Services = new ObservableCollection<TrafficFeedViewModel>(services);

                // The label is cleared first so UpdateStatus starts from an empty message rather
                // than a leftover one, since it keeps existing messages of higher priority.
                ShowMessageLabel = false;
                UpdateStatus();
                _isInitialized = true;
            }
            catch (Exception e)
            {
                // The full exception text becomes the page message.
                MessageLabel = e.ToString();
                ShowMessageLabel = true;
                MessageType = MessageType.Error;
            }
        }

        internal override void UninitializeSubPage()
        {
        }

        #endregion

        #region Properties

        public bool ShowAttributeMappingsMessage
        {
            get { return _showAttributeMappingsMessage; }
            protected set { SetProperty(ref _showAttributeMappingsMessage, value, () => ShowAttributeMappingsMessage); }
        }

        public string AttributeMappingsMessage
        {
            get { return _attributeMappingsMessage; }
            protected set { SetProperty(ref _attributeMappingsMessage, value, () => AttributeMappingsMessage); }
        }

        /// <summary>
        /// Replacing the collection moves the AttributeMappingChanged subscriptions from the old
        /// items to the new ones, so only current mappings trigger CheckModified. Subscriptions are
        /// made per item when the collection is assigned.
        /// </summary>
        public ObservableCollection<TrafficAttributeMappingVM> AttributeMappingsView
        {
            get { return _attributeMappingsView; }
            set
            {
                if (_attributeMappingsView != null)
                {
                    foreach (TrafficAttributeMappingVM attributeMapping in _attributeMappingsView)
                    {
                        attributeMapping.PropertyChanged -= AttributeMappingChanged;
                    }
                }

                SetProperty(ref _attributeMappingsView, value, () => AttributeMappingsView);

                if (_attributeMappingsView != null)
                {
                    foreach (TrafficAttributeMappingVM attributeMapping in _attributeMappingsView)
                    {
                        attributeMapping.PropertyChanged += AttributeMappingChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Only an actual change, as reported by SetProperty, reruns the modified check and the
        /// parent page's status.
        /// </summary>
        public bool IsOpenLRTrafficEnabled
        {
            get { return _isOpenLRTrafficEnabled; }
            set
            {
                if (SetProperty(ref _isOpenLRTrafficEnabled, value, () => IsOpenLRTrafficEnabled))
                {
                    CheckModified();
                    ParentPage.UpdateStatus();
                }
            }
        }

        /// <summary>
        /// Reads the custom service's check state. Its change notification is raised from
        /// FeedChanged and from InitializeSubPage.
        /// </summary>
        public bool IsCustomServiceSelected
        {
            get
            {
                return _customService.IsChecked;
            }
        }

        public bool HasAnyFeeds
        {
            get
            {
                return Feeds.Count > 0;
            }

        }

        public bool IsAnyFeedsReadFromConfig
        {
            get { return _isAnyFeedsReadFromConfig; }
            set { SetProperty(ref _isAnyFeedsReadFromConfig, value, () => IsAnyFeedsReadFromConfig); }
        }

        /// <summary>
        /// Feeds and Services both feed FeedChanged and use the same unsubscribe-then-subscribe
        /// pattern as AttributeMappingsView.
        /// </summary>
        public ObservableCollection<TrafficFeedViewModel> Feeds
        {
            get { return _feeds; }
            set
            {
                if (_feeds != null)
                {
                    foreach (TrafficFeedViewModel feed in _feeds)
                    {
                        feed.PropertyChanged -= FeedChanged;
                    }
                }

                SetProperty(ref _feeds, value, () => Feeds);

                if (_feeds != null)
                {
                    foreach (TrafficFeedViewModel feed in _feeds)
                    {
                        feed.PropertyChanged += FeedChanged;
                    }
                }
            }
        }

        public ObservableCollection<TrafficFeedViewModel> Services
        {
            get { return _services; }
            set
            {
                if (_services != null)
                {
                    foreach (TrafficFeedViewModel service in _services)
                    {
                        service.PropertyChanged -= FeedChanged;
                    }
                }

                SetProperty(ref _services, value, () => Services);

                if (_services != null)
                {
                    foreach (TrafficFeedViewModel service in _services)
                    {
                        service.PropertyChanged += FeedChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the sub page is visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value, () => IsVisible); }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Any property change on a feed or service reruns the modified check, and a change on the
        /// custom service also refreshes IsCustomServiceSelected. Events from other sender types
        /// are ignored.
        /// </summary>
        private void FeedChanged(object sender, PropertyChangedEventArgs eargs)
        {
            if (!(sender is TrafficFeedViewModel feed))
            {
                return;
            }

            if (feed == _customService)
            {
                this.NotifyPropertyChanged(() => IsCustomServiceSelected);
            }

            CheckModified();
        }

        /// <summary>
        /// Any property change on a mapping, such as a new SelectedItem, reruns the modified check.
        /// </summary>
        private void AttributeMappingChanged(object sender, PropertyChangedEventArgs eargs)
        {
            if (!(sender is TrafficAttributeMappingVM attributeMapping))
            {
                return;
            }

            CheckModified();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds at most one page message, with precedence set by MessageType order. Each later
        /// check writes only when the label is empty or the current type orders after the one it
        /// would set, so lower enum values win. When disabled, only the not-enabled notice is set
        /// and the feed and mapping checks are skipped. Validate then runs on the result, and the
        /// configuration-changed notice is added last, only if nothing of higher priority is shown.
        /// </summary>
        internal override void UpdateStatus()
        {
            base.UpdateStatus();

            if (!IsOpenLRTrafficEnabled)
            {
                MessageLabel = TrafficSettingsPropertyPageViewRes.OpenLRLiveTrafficSubPage_Information_OpenLRNotEnabled;
                MessageType = MessageType.Information;
            }

            else
            {
                if (string.IsNullOrWhiteSpace(MessageLabel) || MessageType > MessageType.Error)
                {
                    if (_services != null)
                    {
                        // Error when no service is checked, or when the custom service is checked
                        // but none of its feeds is.
                        if (_services.All(service => !service.IsChecked)  ||
                            (_customService.IsChecked && _feeds.All(feed => !feed.IsChecked)))
                        {
                            MessageLabel = TrafficSettingsPropertyPageViewRes.OpenLRLiveTrafficSubPage_Error_FeedNotSet;
                            MessageType = MessageType.Error;
                        }
                    }
                }

                if (string.IsNullOrWhiteSpace(MessageLabel) || MessageType > MessageType.Warning)
                {
                    if (_isAnyFeedsFromSchemaNotFoundInConfig)
                    {
                        MessageLabel = TrafficSettingsPropertyPageViewRes.OpenLRLiveTrafficSubPage_Warning_SchemaAndConfigFeedsMismatch;
                        MessageType = MessageType.Warning;
                    }
                }

                // The mapping message is cleared on each run and set again if any mapping still
                // has the sentinel selected, compared by reference.
                AttributeMappingsMessage = string.Empty;
                if (_attributeMappingsView.FirstOrDefault(mapping => mapping.SelectedItem == UnmappedAttributeVM) != null)
                {
                    AttributeMappingsMessage = TrafficSettingsPropertyPageViewRes.OpenLRLiveTrafficSubPage_Error_NotSetAttributeMapping;
                }
            }

            ShowAttributeMappingsMessage = !string.IsNullOrWhiteSpace(AttributeMappingsMessage);

            // Validate must run before the configuration-changed check below, because that check
            // reads IsValid.
            Validate();

            if (string.IsNullOrWhiteSpace(MessageLabel) || MessageType > MessageType.Information)
            {
                if (IsModified && IsValid && IsOpenLRTrafficEnabled)
                {
                    MessageLabel = TrafficSettingsPropertyPageViewRes.OpenLRLiveTrafficSubPage_Information_ConfigurationChanged;
                    MessageType = MessageType.Information;
                }
            }

            ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);
            // Editing is allowed only when the schema says the dataset is editable; a missing
            // schema counts as not editable.
            CanEditItems = NetworkDatasetSchemaProps?.IsDatasetEditable ?? false;
        }

        /// <summary>
        /// Warnings and information notices do not affect validity: an enabled page is invalid only
        /// with an error message or an unmapped attribute. The parent page status is refreshed on
        /// every call.
        /// </summary>
        public override void Validate()
        {
            // it's valid if OpenLR is not enabled or if error message is not displayed for feeds/services section (Red error will be displayed)
            IsValid = !IsOpenLRTrafficEnabled || (MessageType != MessageType.Error && !ShowAttributeMappingsMessage);
            ParentPage.UpdateStatus();
        }

        /// <summary>
        /// Reads the OpenLRTabEnabled value under the current user's NetworkDataset key for this
        /// product, and shows the page only when that value exists and converts to 1. A missing key
        /// or value hides the page. A value that Convert.ToInt32 cannot convert throws into the
        /// exception handler in InitializeSubPage.
        /// </summary>
        private bool GetSubpageVisability()
        {
            var regPath = @"Software\ESRI\" + FrameworkApplication.ProductID + @"\Geodatabase\NetworkDataset";
            using (var key = Registry.CurrentUser.OpenSubKey(regPath))
            {
                if (key != null)
                {
                    var regValue = key.GetValue("OpenLRTabEnabled");
                    key.Close();

                    if ((regValue != null) && Convert.ToInt32(regValue) == 1)
                    {
                        return true;
                    };
                }
            }

            return false;
        }

        /// <summary>
        /// CompareToSavedData returns true when the UI differs from the saved settings, and the
        /// page is then marked through SetModified. Otherwise the flag is cleared and the status is
        /// refreshed here.
        /// </summary>
        private void CheckModified()
        {
            if (!_isInitialized)
            {
                return;
            }

            if (CompareToSavedData())
            {
                SetModified();
            }

            else
            {
                IsModified = false;
                UpdateStatus();
            }
        }

        /// <summary>
        /// Returns true as soon as it finds any difference from the saved schema settings, checking
        /// in order the enabled state, mapped attribute names, the service choice and then the feed
        /// choice. Only mappings whose property name appears in the saved bindings are compared, by
        /// case-insensitive attribute name.
        /// </summary>
        private bool CompareToSavedData()
        {
            if (!_isInitialized)
            {
                return false;
            }

            var savedConfig = NetworkDatasetSchemaProps.OpenLRTraffic;

            // OpenLR settings
            bool isOpenLREnabled = savedConfig != null;
            if (_isOpenLRTrafficEnabled != isOpenLREnabled)
            {
                return true;
            }
            
            // When both the page and the saved settings are disabled, there is nothing more to
            // compare.
            if (isOpenLREnabled)
            {
                // OpenLR attribute mappings
                foreach (var savedAttributeMapping in savedConfig.AttributeMapping ?? new Dictionary<string, string>())
                {
                    var mapping = _attributeMappingsView.FirstOrDefault(mapping => string.Equals(mapping.PropertyName, savedAttributeMapping.Key, StringComparison.OrdinalIgnoreCase));
                    if (mapping != null)
                    {
                        if (!string.Equals(mapping.SelectedItem.Name, savedAttributeMapping.Value, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }

                // ServiceID
                var serviceID = savedConfig.ServiceId;
                // With a saved ServiceId, each service must be checked if and only if its ID
                // equals that value.
                if (serviceID != null)
                {
                    if (!_services.All(service =>
                        ((service.ID == serviceID) && service.IsChecked) ||
                        ((service.ID != serviceID) && !service.IsChecked)))
                    {
                        return true;
                    }
                }
                else
                {
                    // With no saved ServiceId, any checked service other than the custom one
                    // counts as a difference.
                    if (!_services.All(service => !service.IsChecked || service == _customService))
                    {
                        return true;
                    }
                }

                // FeedIDs
                var feedIDs = savedConfig.FeedIds;
                // With saved FeedIds, each feed must be checked exactly when its ID is in that
                // list. For example, saved A and B against feeds A and C, both checked, differs
                // because of C. Saved IDs missing from the config are not counted here.
                if (feedIDs != null)
                {
                    if (!_feeds.All(feed =>
                            (feedIDs.Contains(feed.ID) && feed.IsChecked) ||
                            (!feedIDs.Contains(feed.ID) && !feed.IsChecked)))
                    {
                        return true;
                    }
                }
                else
                {
                    // With no saved FeedIds, any checked feed counts as a difference.
                    if (!_feeds.All(feed => !feed.IsChecked))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // Don't save to disk, allow other pages to save all the changes at once
        public string QueryJsonConfiguration()
        {
            // Returns an empty string when OpenLR is disabled. Otherwise it writes either FeedIds,
            // the checked feeds' IDs when the custom service is checked, or ServiceId, the first
            // checked service's ID, and never both. Every mapping is written as property name to
            // selected attribute name, so two mappings with the same property name would make
            // Dictionary.Add throw.
            if (!IsOpenLRTrafficEnabled)
            {
                return string.Empty;
            }

            var savedConfig = new OpenLRTraffic();

            // OpenLR settings
            savedConfig.Version = _version ?? _defaultVersion;
            savedConfig.LiveTrafficCacheId = _liveTrafficCacheId;

            // Feeds or service
            if (_customService.IsChecked)
            {
                string[] feedIds = _feeds.Where(feed => feed.IsChecked).Select(feed => feed.ID).ToArray();
                savedConfig.FeedIds = feedIds;
            }
            else
            {
                string serviceId = _services.FirstOrDefault(service => service.IsChecked)?.ID;
                savedConfig.ServiceId = serviceId;
            }

            Dictionary<string, string> propertyBindings = new Dictionary<string, string>();
            foreach (TrafficAttributeMappingVM attributeMapping in AttributeMappingsView)
            {
                propertyBindings.Add(attributeMapping.PropertyName, attributeMapping.SelectedItem.Name);
            }
            savedConfig.AttributeMapping = propertyBindings;

            // Properties are camel-cased, but names fixed by a JsonProperty attribute keep their
            // spelling because OverrideSpecifiedNames is false.
            DefaultContractResolver resolver = new DefaultContractResolver
            {
                NamingStrategy = new CamelCaseNamingStrategy { OverrideSpecifiedNames = false }
            };
            return Newtonsoft.Json.JsonConvert.SerializeObject(savedConfig, new JsonSerializerSettings { ContractResolver = resolver });
        }

        /// <summary>
        /// Returns the mapping choices: the unmapped sentinel first, then one view model per schema
        /// network attribute in schema order, formatted with the current culture. A missing schema
        /// or attribute list yields the sentinel alone.
        /// </summary>
        private DirectionsNetworkAttributeViewModel[] GetNetworkAttributes()
        {
            var attrs = NetworkDatasetSchemaProps?.NetworkAttributeModels;
            if (attrs == null)
            {
                attrs = new NetworkAttribute[0];
            }

            var attrViewModels = new List<DirectionsNetworkAttributeViewModel>();
            attrViewModels.Add(UnmappedAttributeVM);

            foreach (NetworkAttribute attr in attrs)
            {
                attrViewModels.Add(new DirectionsNetworkAttributeViewModel(attr, CultureInfo.CurrentCulture));
            }

            return attrViewModels.ToArray();
        }

        #endregion

        #region Static properties

        /// <summary>
        /// Single sentinel shared by every instance and every mapping, standing for no attribute
        /// selected. Code compares against it by reference, so the same object must be used
        /// everywhere. Its fields hold -1 casts and an unknown unit instead of a real attribute's
        /// values.
        /// </summary>
        public static DirectionsNetworkAttributeViewModel UnmappedAttributeVM
        {
            get
            {
                if (_unmappedAttributeVM == null)
                {
                    _unmappedAttributeVM = new DirectionsNetworkAttributeViewModel(new EvaluatedNetworkAttribute
                    {
                        ID = -1,
                        Name = string.Empty,
                        UsageType = (esriNetworkAttributeUsageType)(-1),
                        DataType = (esriNetworkAttributeDataType)(-1),
                        Units = esriNetworkAttributeUnits2.esriNAUUnknown
                    }, CultureInfo.CurrentCulture);
                }

                return _unmappedAttributeVM;
            }
        }

        #endregion
    }
}
