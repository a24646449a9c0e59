using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Catalog.Models;
using ArcGIS.Desktop.Core;

using ESRI.ArcGIS.ItemIndex;
using System.Collections.Concurrent;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Internal.Core.Portal;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Implementation of the <see cref="ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.TrafficSettingsLiveOpenLRViewModel"/> class.
	/// </summary>
	internal sealed class TrafficSettingsLiveOpenLRViewModel : TrafficSettingsLiveViewModelBase
	{
		// Item info of the project item this page belongs to
		private ItemInfoValue _iiv;
		private ObservableCollection<LiveOpenLRTrafficFeedViewModel>? _feeds = new ObservableCollection<LiveOpenLRTrafficFeedViewModel>();
		private ObservableCollection<LiveOpenLRTrafficFeedViewModel>? _services = new ObservableCollection<LiveOpenLRTrafficFeedViewModel>();
		private ObservableCollection<LiveOpenLRTrafficAttributeAssignmentViewModel>? _attributeAssignments;
		private bool _hasAnyServicesOrFeedsFromClientConfig;
		private bool _hasErrorReadingClientConfig;
		private bool _networkHasClientID = true;
		private string _attributeAssignmentsMessage;
		private bool _showAttributeAssignmentsMessage;
		private bool _showEmptyCacheTableWarning;
		private string _checkboxDisabledTooltip;
		private readonly RelayCommand _configureTrafficDataServiceCmd;

		private const string DefaultServiceID = "ActivePortal";

		private static NetworkAttributeWrapperViewModel _unmappedAttributeVM;

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public TrafficSettingsLiveOpenLRViewModel(TrafficSettingsLiveSubPage parentSubPage)
			: base(LiveTrafficStandard.OpenLR, parentSubPage)
		{
			// In test mode the command is never created, so ConfigureTrafficDataServiceCmd is null
			// there. The finalizer applies the same check before calling Disconnect.
			if (!FrameworkApplication.TestMode)
			{
				_configureTrafficDataServiceCmd = new RelayCommand(() => ShowConfigureTrafficDataServiceDialogOpenLR(), true);
			}
			// get a reference to the itemVM we are under (the parent of the parent)
			_iiv = parentSubPage.ParentPage?.ProjectItem?.ItemInfoValue ?? _iiv;
		}

		#endregion // Constructor

		#region Overrides

		/// <summary>
		/// Called when the view model has been closed.
		/// </summary>
		~TrafficSettingsLiveOpenLRViewModel()
		{
			if (!FrameworkApplication.TestMode)
			{
				_configureTrafficDataServiceCmd.Disconnect();
			}
		}

		internal void Initialize(ITrafficConfigService trafficConfigService)
		{
			// When the grandparent page is missing or unsupported, the page stays uninitialized
			// and no collections are built.
			if (GrandParentPage?.IsUnsupported ?? true)
			{
				return;
			}
			try
			{
				_networkHasClientID = !string.IsNullOrEmpty(this.NetworkDatasetSchemaProps.AuxiliaryTrafficProperties.NetworkClientID);
				_showEmptyCacheTableWarning = this.NetworkDatasetSchemaProps.AuxiliaryTrafficProperties.OpenLRCacheTableEmpty;
				OpenLRTraffic? open = this.NetworkDatasetSchemaProps.OpenLRTraffic;

				// Figure out if the standard is already enabled
				IsRequestedToUseLiveTrafficStandard = GrandParentPage.UsedLiveTrafficStandards?.Contains(LiveTrafficStandard.OpenLR) ?? false;

				// Attribute Assignment controls
				LiveOpenLRTrafficAttributeAssignmentViewModel[] assignmentsVM = LiveOpenLRTrafficAttributeAssignmentViewModel.GetDefaultMappings();
				Dictionary<string, string>? mappingDict = open?.AttributeMapping;
				NetworkAttributeWrapperViewModel[] candidateNetworkAttributes = GetCandidateNetworkAttributes();
				foreach (LiveOpenLRTrafficAttributeAssignmentViewModel liveAssignmentVM in assignmentsVM)
				{
					// First assign what the possible choices are for the attribute mapping
					liveAssignmentVM.Initialize(candidateNetworkAttributes);

					// Default to the unmapped value
					NetworkAttributeWrapperViewModel? fromVM = UnmappedAttributeVM;

					// If we have some saved values then we can check if we can set the user to that
					if (mappingDict != null)
					{
						// Take the saved attribute name from the dictionary
						string fromAttributeName = mappingDict.GetValueOrDefault(liveAssignmentVM.PropertyName);
						// Look for an attribute in our list with the same name (unless the list is empty, then fall back to the unmapped attribute)
						fromVM = candidateNetworkAttributes.FirstOrDefault(attribute => string.Equals(attribute.Name, fromAttributeName, StringComparison.OrdinalIgnoreCase), fromVM);
					}
					liveAssignmentVM.SelectedItem = fromVM;
				}
				AttributeAssignments = new ObservableCollection<LiveOpenLRTrafficAttributeAssignmentViewModel>(assignmentsVM);

				// Feed/Service Controls
				// 1) General Feeds and Services
				List<LiveOpenLRTrafficFeedViewModel> generalServices = new List<LiveOpenLRTrafficFeedViewModel>();
				List<LiveOpenLRTrafficFeedViewModel> generalFeeds = new List<LiveOpenLRTrafficFeedViewModel>();
				try
				{
					// A schema location is only passed for file geodatabase and runtime networks.
					// Every other type queries with null.
					string schemaLocation = this.NetworkDatasetSchemaProps.NetworkDatasetType switch
					{
						NetworkDatasetType.FGDB or NetworkDatasetType.Runtime => this.NetworkDatasetSchemaProps.SchemaItemInfoValue?.physicalPath,
						_ => null,
					};
					trafficConfigService.GetTrafficConfigs(
						schemaLocation,
						out INDTrafficFeedRecordInterop[] feedTrafficConfigs,
						out INDTrafficFeedRecordInterop[] serviceTrafficConfigs);

					if (feedTrafficConfigs != null)
					{
						foreach (INDTrafficFeedRecordInterop feedInterop in feedTrafficConfigs)
						{
							// A null record gives a null ID through the null-conditional call, so
							// it is skipped by the emptiness check below.
							string name = feedInterop?.GetName();
							string id = feedInterop?.GetID();
							if (!string.IsNullOrEmpty(id))
							{
								generalFeeds.Add(new LiveOpenLRTrafficFeedViewModel()
								{
									Category = LiveOpenLRTrafficFeedCategory.GeneralFeed,
									IsChecked = false, // Will go through later to check what is needed
									Name = name,
									ID = id,
								});
							}
						}
					}
					if (serviceTrafficConfigs != null)
					{
						foreach (INDTrafficFeedRecordInterop serviceInterop in serviceTrafficConfigs)
						{
							string name = serviceInterop?.GetName();
							string id = serviceInterop?.GetID();
							// Rejecting an empty id or the Default ID "ActivePortal".
							if (!string.IsNullOrEmpty(id) && id != DefaultServiceID)
							{
								generalServices.Add(new LiveOpenLRTrafficFeedViewModel()
								{
									Category = LiveOpenLRTrafficFeedCategory.GeneralService,
									IsChecked = false, // Will go through later to check what is needed
									Name = name,
									ID = id,
								});
							}
						}
					}
					// This is set only after both arrays were read without an exception. The catch
					// below reports a config read failure instead of an empty list.
					HasAnyServicesOrFeedsFromClientConfig = generalServices.Count > 0 || generalFeeds.Count > 0;
					HasErrorReadingClientConfig = false;
				}
				catch (Exception)
				{
					HasAnyServicesOrFeedsFromClientConfig = false;
					HasErrorReadingClientConfig = true;
				}

				// 2) Tailor Services and Feeds depending on the saved service/feed
				bool isDefaultServiceNeeded = false;
				string? unknownServiceId = null;
				List<string> unknownFeedIds = new List<string>();

				string savedServiceId = open?.ServiceId;
				string[] savedFeedsIds = open?.FeedIds;
				// Saved feed IDs take precedence over a saved service ID: when any feed ID exists,
				// the service ID is ignored and the feed container is treated as the selection.
				bool isFeedContainerServiceRequired = savedFeedsIds != null && savedFeedsIds.Length > 0;
				// "None" is checked only when nothing at all was saved, meaning there is no
				// service ID and no feed IDs.
				bool isNoServiceSelected = string.IsNullOrEmpty(savedServiceId) && !isFeedContainerServiceRequired;

				// Make sure that the general feeds are enabled/disabled
				if (isFeedContainerServiceRequired)
				{
					foreach (string savedFeedId in savedFeedsIds)
					{
						if (!string.IsNullOrEmpty(savedFeedId))
						{
							// Find the Feed Service VM which has the same ID as the saved service id
							LiveOpenLRTrafficFeedViewModel feedMatch = generalFeeds.FirstOrDefault(feed => feed.ID == savedFeedId);
							if (feedMatch is not null)
							{
								// Check this one as saved
								feedMatch.IsChecked = true;
							}
							else
							{
								// If the service doesn't have a match then it is probably 
								// custom or missing on this machine, add it to the list later 
								unknownFeedIds.Add(savedFeedId);
							}
						}
					}
				}
				else if (!string.IsNullOrEmpty(savedServiceId))
				{
					// Check for the special case of Default Service
					if (savedServiceId == DefaultServiceID)
					{
						isDefaultServiceNeeded = true;
					}
					else
					{
						// Find the Service VM which has the same ID as the saved service id
						LiveOpenLRTrafficFeedViewModel serviceMatch = generalServices.FirstOrDefault(service => service.ID == savedServiceId);
						// If the service doesn't have a match then it is probably 
						// custom or missing on this machine, add it to the list later 
						if (serviceMatch is not null)
						{
							// Check this one as saved
							serviceMatch.IsChecked = true;
						}
						else
						{
							// An unmatched saved ID is kept rather than dropped, so that saving
							// the page does not silently change the configured service.
							unknownServiceId = savedServiceId;
						}
					}
				}

				// Add in the "None" option
				LiveOpenLRTrafficFeedViewModel noneService = new LiveOpenLRTrafficFeedViewModel()
				{
					Category = LiveOpenLRTrafficFeedCategory.None,
					IsChecked = isNoServiceSelected,
					Name = Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Service_NoneName,
					ID = string.Empty, // No service ID needed
				};

				// Add in the "Default" option, which indicates using the "ActivePortal" ID
				LiveOpenLRTrafficFeedViewModel activePortalService = new LiveOpenLRTrafficFeedViewModel()
				{
					Category = LiveOpenLRTrafficFeedCategory.DefaultService,
					IsChecked = isDefaultServiceNeeded,
					Name = Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Service_DefaultName,
					ID = DefaultServiceID
				};

				// Starting at -1 and pre-incrementing places "None" at index 0 and "Default" at
				// index 1, ahead of the services read from the client config.
				int insertIndex = -1;
				generalServices.Insert(++insertIndex, noneService);
				generalServices.Insert(++insertIndex, activePortalService);

				// Add in the unknown service and/or unknown feeds custom feeds
				if (unknownServiceId is not null)
				{
					string serviceName = string.Format(Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Service_ServiceUnknownFormat1Arg, unknownServiceId);
					LiveOpenLRTrafficFeedViewModel unknownService = new LiveOpenLRTrafficFeedViewModel()
					{
						Category = LiveOpenLRTrafficFeedCategory.UnknownService,
						IsChecked = true,
						Name = serviceName,
						ID = unknownServiceId,
					};
					generalServices.Add(unknownService);
				}

				foreach (string unknownFeedId in unknownFeedIds)
				{
					string feedName = string.Format(Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Service_FeedUnknownFormat1Arg, unknownFeedId);
					LiveOpenLRTrafficFeedViewModel unknownFeed = new LiveOpenLRTrafficFeedViewModel()
					{
						Category = LiveOpenLRTrafficFeedCategory.UnknownFeed,
						IsChecked = true,
						Name = feedName,
						ID = unknownFeedId,
					};
					generalFeeds.Add(unknownFeed);
				}

				// Add in the "Feed Container Service" at the end if needed 
				if (generalFeeds.Count > 0)
				{
					LiveOpenLRTrafficFeedViewModel feedContainerService = new LiveOpenLRTrafficFeedViewModel()
					{
						Category = LiveOpenLRTrafficFeedCategory.FeedsContainerService,
						IsChecked = isFeedContainerServiceRequired,
						Name = Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Service_FeedContainerName,
						ID = string.Empty, // No service ID needed
					};
					generalServices.Add(feedContainerService);
				}
				Feeds = new ObservableCollection<LiveOpenLRTrafficFeedViewModel>(generalFeeds);
				// HasAnyFeeds is a computed property with no setter, so its binding must be
				// refreshed by hand after Feeds is replaced.
				this.NotifyPropertyChanged(nameof(HasAnyFeeds));
				Services = new ObservableCollection<LiveOpenLRTrafficFeedViewModel>(generalServices);
				this.NotifyPropertyChanged(nameof(IsFeedContainerServiceSelected));

				ShowMessageLabel = false;
				IsInitialized = true;

				// In case something was setting up the default selection, make sure that something makes sense
				if (AssignedTrafficService?.Category == LiveOpenLRTrafficFeedCategory.DefaultService)
				{
					ActivePortalSelected();
				}
			}
			catch (Exception ex)
			{
				MessageLabel = ex.ToString();
				ShowMessageLabel = true;
				MessageType = MessageType.Information;
			}
		}

		#endregion Overrides

		#region Commands

		public string CheckboxDisabledTooltip
		{
			get => _checkboxDisabledTooltip;
			set => SetProperty(ref _checkboxDisabledTooltip, value, nameof(CheckboxDisabledTooltip));
		}

		public bool ShowAttributeAssignmentsMessage
		{
			get => _showAttributeAssignmentsMessage;
			set => SetProperty(ref _showAttributeAssignmentsMessage, value, nameof(ShowAttributeAssignmentsMessage));
		}

		public string AttributeAssignmentsMessage
		{
			get => _attributeAssignmentsMessage;
			set => SetProperty(ref _attributeAssignmentsMessage, value, nameof(AttributeAssignmentsMessage));
		}

		/// <summary>  
		/// Gets or sets the AttributeAssignments property.
		/// </summary>  
		public ObservableCollection<LiveOpenLRTrafficAttributeAssignmentViewModel>? AttributeAssignments
		{
			get => _attributeAssignments;
			set
			{
				// Handlers are detached from the old items before the collection is replaced and
				// attached to the new ones afterwards, so that items no longer shown stop marking
				// the page as modified.
				if (_attributeAssignments != null)
				{
					foreach (var vm in _attributeAssignments)
					{
						vm.PropertyChanged -= AttributeAssignmentChanged;
					}
				}
				SetProperty(ref _attributeAssignments, value, nameof(AttributeAssignments));
				if (_attributeAssignments != null)
				{
					foreach (var vm in _attributeAssignments)
					{
						vm.PropertyChanged += AttributeAssignmentChanged;
					}
				}
			}
		}

		/// <summary>  
		/// Gets or sets the HasAnyServicesOrFeedsFromClientConfig property.
		/// </summary>  
		public bool HasAnyServicesOrFeedsFromClientConfig
		{
			get => _hasAnyServicesOrFeedsFromClientConfig;
			set => SetProperty(ref _hasAnyServicesOrFeedsFromClientConfig, value, nameof(HasAnyServicesOrFeedsFromClientConfig));
		}

		/// <summary>  
		/// Gets or sets the HasErrorReadingClientConfig property.
		/// </summary>  
		public bool HasErrorReadingClientConfig
		{
			get => _hasErrorReadingClientConfig;
			set => SetProperty(ref _hasErrorReadingClientConfig, value, nameof(HasErrorReadingClientConfig));
		}

		/// <summary>
		/// Flag indicating if the feed container is the assigned traffic service.
		/// </summary>
		public bool IsFeedContainerServiceSelected => Services?.FirstOrDefault(f => f.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService)?.IsChecked ?? false;

		public bool HasAnyFeeds => Feeds.Count > 0;

		/// <summary>  
		/// Gets or sets the Feeds property.
		/// </summary>  
		public ObservableCollection<LiveOpenLRTrafficFeedViewModel>? Feeds
		{
			get => _feeds;
			set
			{
				if (_feeds != null)
				{
					foreach (var vm in _feeds)
					{
						vm.PropertyChanged -= LiveOpenLRFeedChanged;
					}
				}
				SetProperty(ref _feeds, value, nameof(Feeds));
				if (_feeds != null)
				{
					foreach (var vm in _feeds)
					{
						vm.PropertyChanged += LiveOpenLRFeedChanged;
					}
				}
			}
		}

		/// <summary>  
		/// Gets or sets the Services property.
		/// </summary>  
		public ObservableCollection<LiveOpenLRTrafficFeedViewModel>? Services
		{
			get => _services;
			set
			{
				if (_services != null)
				{
					foreach (var vm in _services)
					{
						vm.PropertyChanged -= LiveOpenLRFeedChanged;
					}
				}
				SetProperty(ref _services, value, nameof(Services));
				if (_services != null)
				{
					foreach (var vm in _services)
					{
						vm.PropertyChanged += LiveOpenLRFeedChanged;
					}
				}
			}
		}

		internal LiveOpenLRTrafficFeedViewModel? FeedContainerTrafficService => _services?.FirstOrDefault(service => service.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService);

		// Shortcut for the block of code trying to find the checked service
		internal LiveOpenLRTrafficFeedViewModel? AssignedTrafficService => _services?.FirstOrDefault(service => service.IsChecked);

		public ICommand ConfigureTrafficDataServiceCmd => _configureTrafficDataServiceCmd;

		#endregion // Commands

		#region Events

		/// <summary>
		/// The handler is async void because it is an event handler. Any exception thrown after the
		/// await is not returned to the object that raised the event.
		/// </summary>
		private async void LiveOpenLRFeedChanged(object sender, PropertyChangedEventArgs eargs)
		{
			if (sender is not LiveOpenLRTrafficFeedViewModel OpenLrFeed)
			{
				return;
			}
			if (OpenLrFeed.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService)
			{
				this.NotifyPropertyChanged(nameof(IsFeedContainerServiceSelected));
			}
			// If the active portal is set to default then try to make sure it also supports valid traffic
			if (AssignedTrafficService?.Category == LiveOpenLRTrafficFeedCategory.DefaultService)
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
			if (sender is not LiveOpenLRTrafficAttributeAssignmentViewModel)
			{
				return;
			}
			SetParentSubPageModified();
		}

		#endregion // Events

		#region Methods

		internal override void UpdateSubStatus()
		{
			base.UpdateSubStatus();

			SynchronizeModel();
			#region Update missing flag
			base.UpdateSubMissingFlags();
			#endregion

			string errorMessage = string.Empty;
			string warningMessage = string.Empty;
			string pendingOperationMessage = string.Empty;
			// Enabling the standard requires the network to use traffic, allow unrestricted schema
			// updates and have a client ID.
			bool AuxHasTimeZone = (NetworkDatasetSchemaProps?.UsesTraffic ?? false) && (NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted ?? false) && _networkHasClientID;
			if (!_networkHasClientID)
			{
				CheckboxDisabledTooltip = Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Checkbox_TooltipDisabled_MissingClientID;
			}
			else
			{
				CheckboxDisabledTooltip = string.Empty;
			}
			bool AuxHasTimeZoneParam = NetworkDatasetSchemaProps?.AuxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.TimeZone) ?? false;
			bool CanEdit = IsRequestedToUseLiveTrafficStandard && AuxHasTimeZone && AuxHasTimeZoneParam;

			#region Error messages and warnings
			if (IsRequestedToUseLiveTrafficStandard)
			{
				if (HasAssignedFeed)
				{
					LiveOpenLRTrafficFeedViewModel assignedService = AssignedTrafficService;
					LiveOpenLRTrafficFeedViewModel[] feedsServiceSelected = Array.Empty<LiveOpenLRTrafficFeedViewModel>();
					bool isFeedContainerServiceSelected = assignedService is not null && assignedService.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService;
					if (assignedService is not null && assignedService.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService)
					{
						feedsServiceSelected = _feeds.Where(f => f.IsChecked).ToArray();
					}
					// Check if something unknown is happening
					bool isUsingUnknownService, isUsingUnknownFeed;
					if (isFeedContainerServiceSelected)
					{
						isUsingUnknownService = false;
						isUsingUnknownFeed = feedsServiceSelected.Any(f => f.Category == LiveOpenLRTrafficFeedCategory.UnknownFeed);
					}
					else
					{
						isUsingUnknownService = assignedService.Category == LiveOpenLRTrafficFeedCategory.UnknownService;
						isUsingUnknownFeed = false;
					}

					if (isUsingUnknownService)
					{
						warningMessage = Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Warning_FeedUsingUnknownService;
					}
					else if (isUsingUnknownFeed)
					{
						warningMessage = Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Warning_FeedUsingUnknownFeeds;
					}
					// The empty cache table warning is checked last, so it replaces any unknown
					// service or feed warning.
					if (_showEmptyCacheTableWarning)
					{
						warningMessage = string.Format(Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Warning_CacheTableEmpty, SystemPathUtility.ElraVoInstallFolder);
					}
				}

				// Only offer the setup hyperlinks when the default service still needs to be set up.
				ShowSetupTrafficDataServiceHyperlinks = false;
				// The setup hyperlinks appear only for the default service while a setup message
				// is still pending. They are hidden again on every other status update.
				if (AssignedTrafficService?.Category == LiveOpenLRTrafficFeedCategory.DefaultService && !string.IsNullOrWhiteSpace(NeedSetupTrafficDataServiceMessage))
				{
					pendingOperationMessage = NeedSetupTrafficDataServiceMessage;
					ShowSetupTrafficDataServiceHyperlinks = true;
				}

				// Show an error if an attribute is not mapped
				AttributeAssignmentsMessage = string.Empty;
				// This is a reference comparison against the single shared unmapped instance, so
				// any assignment still pointing at it, including one restored from a name no
				// longer in the network, raises the mapping error.
				var unmappedAttributes = _attributeAssignments.FirstOrDefault(mapping => mapping.SelectedItem == UnmappedAttributeVM);
				if (unmappedAttributes != null)
				{
					AttributeAssignmentsMessage = Res.TrafficSettingsPropertyPageViewRes.Live_OpenLR_Error_NotSetAttributeMapping;
				}
			}

			ShowAttributeAssignmentsMessage = IsRequestedToUseLiveTrafficStandard && !string.IsNullOrWhiteSpace(AttributeAssignmentsMessage);
			#endregion Error messages and warnings

			#region Message Label
			// Priority is pending operation, then warning, then error. When all three are empty,
			// MessageLabel stays as the base reset cleared it, so ShowMessageLabel hides the label.
			if (!string.IsNullOrWhiteSpace(pendingOperationMessage))
			{
				MessageLabel = pendingOperationMessage;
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
			#endregion Message label

			// Properties from the base class
			CanRequestToUseLiveTrafficStandard = AuxHasTimeZone;
			CanEditItems = CanEdit;
			CanUpdateTrafficFeedProps = QueryCanUpdateTrafficFeedProps();
		}

		internal override bool QuerySubValid()
		{		
			// A null UsesTraffic falls to the default arm, so validity then depends on the base
			// check and on the absence of an attribute mapping message.
			return GrandParentPage.NetworkDatasetSchemaProps?.UsesTraffic switch
			{
				// If none of the live traffic standards are required 
				false => true,
				// Then this page is valid unless the user doesn't have connectivity
				// and thus the attribute are still unmapped.
				_ => base.QuerySubValid()
				// If OpenLR is the chosen standard for the network
				// Then this page is valid if there is no error or warning from the subpage
				&& !ShowAttributeAssignmentsMessage,
			};
		}

		/// <summary>
		/// The feed container counts as assigned only when at least one feed is checked. "None" and
		/// a missing selection never count.
		/// </summary>
		internal override bool HasAssignedFeed
		{
			get
			{
				LiveOpenLRTrafficFeedViewModel assignedService = AssignedTrafficService;
				LiveOpenLRTrafficFeedViewModel[] feedsServiceSelected = Array.Empty<LiveOpenLRTrafficFeedViewModel>();
				bool isFeedContainerServiceSelected = assignedService is not null && assignedService.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService;
				if (assignedService is not null && assignedService.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService)
				{
					feedsServiceSelected = _feeds.Where(f => f.IsChecked).ToArray();
				}
				return assignedService is not null
				&& assignedService.Category != LiveOpenLRTrafficFeedCategory.None
				// Check if the feed container doesn't have anything assigned
				&& (!isFeedContainerServiceSelected || feedsServiceSelected.Length != 0);
			}
		}

		internal override void UpdateIsRequestedToUseLiveTrafficStandard(bool isRequestedToUseLiveTrafficStandard)
		{
			base.UpdateIsRequestedToUseLiveTrafficStandard(isRequestedToUseLiveTrafficStandard);

			// An OpenLR configuration is created from the current page state only when turning the
			// standard on and none exists yet. An existing configuration is left as is.
			if (isRequestedToUseLiveTrafficStandard && NetworkDatasetSchemaProps.OpenLRTraffic == null)
			{
				string openLRTrafficJson = QueryFromPropsOpenLRTrafficJson();
				NetworkDatasetSchemaProps.OpenLRTraffic = OpenLRTraffic.Deserialize(openLRTrafficJson);
			}
		}

		internal async Task ActivePortalSelected()
		{
			var activePortal = (NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager?.AuthorizationPortalArray?.FirstOrDefault(p => p.IsActive)).GetValueOrDefault();
			// The ArcGIS Online portal URL and an empty URL skip the portal traffic check. The
			// page is marked modified either way.
			if (!string.Equals(activePortal.PortalUrl, "https://www.arcgis.com/", StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrWhiteSpace(activePortal.PortalUrl))
			{
				await CheckPortalTraffic(activePortal.PortalUrl);
			}
			SetParentSubPageModified();
		}
		internal async void ShowConfigureTrafficDataServiceDialogOpenLR()
		{
			// When no active portal supplies a URL, the default struct carries no PortalUrl and
			// there is nothing to configure.
			var portalUrl = (NetworkDatasetSchemaProps.TMCLiveTrafficFeedManager?.AuthorizationPortalArray?.FirstOrDefault(p => p.IsActive)).GetValueOrDefault().PortalUrl;
			if (string.IsNullOrWhiteSpace(portalUrl))
			{
				return;
			}
			var portalUri = new Uri(portalUrl);
			var isSetup = await ShowConfigureTrafficDataServiceDialog(portalUri);
			if (isSetup.GetValueOrDefault(false))
			{
				// Very important to call the local ActivePortalSelected
				await ActivePortalSelected();
			}
		}
		#endregion Methods

		#region Private Methods

		private void SynchronizeModel()
		{
			// Sync the selected service and feeds into the network dataset schema
			OpenLRTraffic? openLRTraffic = NetworkDatasetSchemaPropertiesUpdateManager.NetworkDatasetSchemaProps?.OpenLRTraffic;
			if (openLRTraffic == null)
			{
				return;
			}

			// Both fields are cleared first so that only one of them is ever written: feed IDs for
			// the feed container, otherwise the service ID. When nothing is assigned, both stay
			// empty.
			openLRTraffic.ServiceId = string.Empty;
			openLRTraffic.FeedIds = Array.Empty<string>();

			if (HasAssignedFeed)
			{
				LiveOpenLRTrafficFeedViewModel assignedService = AssignedTrafficService;
				LiveOpenLRTrafficFeedViewModel[] feedsServiceSelected = Array.Empty<LiveOpenLRTrafficFeedViewModel>();
				bool isFeedContainerServiceSelected = assignedService is not null && assignedService.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService;
				if (assignedService is not null && assignedService.Category == LiveOpenLRTrafficFeedCategory.FeedsContainerService)
				{
					feedsServiceSelected = _feeds.Where(f => f.IsChecked).ToArray();
				}
				if (isFeedContainerServiceSelected)
				{
					// The feed is a special case of sending the checked feeds
					if (openLRTraffic != null)
						openLRTraffic.FeedIds = feedsServiceSelected.Select(f => f.ID).ToArray();
				}
				else
				{
					if (openLRTraffic != null)
						openLRTraffic.ServiceId = assignedService.ID;
				}
			}
		}

		public string QueryFromPropsOpenLRTrafficJson()
		{
			if (!IsRequestedToUseLiveTrafficStandard)
			{
				return string.Empty;
			}

			OpenLRTraffic openLRTraffic = new OpenLRTraffic();
			LiveOpenLRTrafficFeedViewModel feedGroup = FeedContainerTrafficService;
			// This mirrors SynchronizeModel: a checked feed container writes its checked feed IDs
			// with an empty service ID, and any other selection writes only its ID.
			if (feedGroup is not null && feedGroup.IsChecked)
			{
				// The feed is a special case of sending the checked feeds
				string[] feeds = _feeds.Where(feed => feed.IsChecked).Select(feed => feed.ID).ToArray();
				// Force the arrays at the end
				openLRTraffic.FeedIds = feeds;
				openLRTraffic.ServiceId = string.Empty;
			}
			else
			{
				openLRTraffic.FeedIds = Array.Empty<string>();
				openLRTraffic.ServiceId = AssignedTrafficService?.ID ?? string.Empty;
			}

			Dictionary<string, string> mapping = new Dictionary<string, string>();
			foreach (LiveOpenLRTrafficAttributeAssignmentViewModel assignmentVM in AttributeAssignments)
			{
				// Dictionary.Add throws on a repeated PropertyName, so this relies on the default
				// mappings having distinct property names. An unmapped assignment is saved with
				// the unmapped entry's empty name.
				mapping.Add(assignmentVM.PropertyName, assignmentVM.SelectedItem.Name);
			}
			openLRTraffic.AttributeMapping = mapping;

			return OpenLRTraffic.Serialize(openLRTraffic);
		}


		private NetworkAttributeWrapperViewModel[] GetCandidateNetworkAttributes()
		{
			// Grab the network attributes for the attribute assignment menu
			var networkAttributes = NetworkDatasetSchemaProps?.NetworkAttributeModels ?? Array.Empty<NetworkAttribute>();

			// Making sure the unmapped attribute is always the first option
			List<NetworkAttributeWrapperViewModel> candidates = new List<NetworkAttributeWrapperViewModel>() { UnmappedAttributeVM, };

			// Add all the attribute to the list
			foreach (NetworkAttribute attribute in networkAttributes)
			{
				candidates.Add(new NetworkAttributeWrapperViewModel(attribute));
			}

			// Return as a new array
			return candidates.ToArray();
		}

		/// <summary>
		/// This is static and created lazily, so every page instance and every assignment list
		/// shares one object. The mapping check and the candidate lists rely on that reference
		/// identity rather than on the name or ID.
		/// </summary>
		public static NetworkAttributeWrapperViewModel UnmappedAttributeVM
		{
			get
			{
				if (_unmappedAttributeVM == null)
				{
					// Create the Unmapped attribute
					_unmappedAttributeVM = new NetworkAttributeWrapperViewModel(new EvaluatedNetworkAttribute()
					{
						ID = -1, // Using negative number may cause some inconsistencies, but it will cover the case where the user has no schema locker, and thus no attributes
						Name = string.Empty,
						UsageType = (esriNetworkAttributeUsageType)(-1),
						DataType = (esriNetworkAttributeDataType)(-1),
						Units = 0,
					});
				}
				return _unmappedAttributeVM;
			}
		}

		#endregion // Private Methods
	}
}
