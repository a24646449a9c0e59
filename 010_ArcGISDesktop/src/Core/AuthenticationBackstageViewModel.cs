/*
 * Two view models drive the OAuth connection screens: a backstage tab that also handles OneDrive
 * opt-in and a discard-checkout option, and a simpler page that lists connections. Neither keeps
 * its own list; both read OAuthItems from OAuthConnectionManager.Current, so a change made through
 * either one shows in both. The backstage tab subscribes in InitializeAsync to collection-change
 * and opt-in events, recomputes its derived properties when they fire, and detaches in its
 * finalizer. The add commands open dialogs, and refresh sets Refreshing around an awaited manager
 * call. Two small classes hold provider key/display pairs and scope entries that call back into
 * their parent connection view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Newtonsoft.Json;

using Newtonsoft.Json.Linq;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core
{
    #region Authentication view model

    internal class AuthenticationBackstageViewModel : BackstageTab
    {
        /// <summary>
        /// Bound flag that is true only while RefreshAllOAuthConnection is awaiting the manager.
        /// </summary>
        private bool _refreshing;
        private bool _showOneDriveItemsDiscardCheckout;
        /// <summary>
        /// Starts as a title resource; SetDiscardCheckoutProps replaces it only when the option is
        /// disabled.
        /// </summary>
        private string _oneDriveItemsDiscardCheckoutDisabledToolTip = OAuthConnectionsRes.DiscardCheckoutTitle;
        private bool _isEnabledOneDriveItemsDiscardCheckout;

        private RelayCommand _addMicrosoftEntraIDCmd;
        private RelayCommand _addGoogleConnectionCmd;
        private RelayCommand _addCustomConnectionCmd;
        private RelayCommand _addOneDriveCmd;
        private RelayCommand _helpCmd;
        private RelayCommand _oneDriveHelpCmd;
        private RelayCommand _refreshAllCmd;
        
        public AuthenticationBackstageViewModel()
        {
            _helpCmd = new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120005477"), () => true);
            _oneDriveHelpCmd = new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120005478"), () => true);
            // Reads OptInOneDrive and OAuthItems through OAuthConnectionManager.Current, so the
            // manager must already exist when this view model is constructed.
            SetDiscardCheckoutProps();
            _refreshing = false;
        }

        /// <summary>
        /// Visible only when OneDrive is opted in and the utility flag is set; enabled only when
        /// licensing settings are not locked and at least one OneDrive connection exists. For
        /// example, locked settings give the multiple-instances tooltip, while unlocked settings
        /// with no OneDrive connection give the missing-connection tooltip.
        /// </summary>
        private void SetDiscardCheckoutProps()
        {
            ShowOneDriveItemsDiscardCheckout = OptInOneDrive && OneDriveUtils.GetShowOneDriveItemsDiscardCheckout();

            // Check to see if another instance of Pro has this globally set
            bool isLicensingSettingLocked = LicenseManager.LicensingService.LockAllLicensingSettings();
            // Despite its name, this is true whenever at least one item in the shared list is a
            // OneDrive connection.
            bool isDiscardCheckoutSet = OAuthItems.Count(x => x.CloudDriveType == OAuthConnectionViewModel.TypeOneDrive) > 0;
            IsEnabledOneDriveItemsDiscardCheckout = !isLicensingSettingLocked && isDiscardCheckoutSet;
            if (!IsEnabledOneDriveItemsDiscardCheckout)
                OneDriveItemsDiscardCheckoutToolTip = isLicensingSettingLocked
                ? OAuthConnectionsRes.OneDriveItemsDiscardCheckoutDisabledMultipleInstancesToolTip
                : OAuthConnectionsRes.OneDriveItemsDiscardCheckoutDisabledMissingOneDriveConnectionToolTip;
        }

        /// <summary>
        /// Detaches the two handlers that InitializeAsync attached to the shared event and the
        /// shared collection.
        /// </summary>
        ~AuthenticationBackstageViewModel()
        {
            OneDriveOptInUpdateEvent.Unsubscribe(OnOptInChanged);
            ElraVoOAuthManager.OAuthItems.CollectionChanged -= OnOAuthItemsCollectionChanged;
        }

        protected override internal Task InitializeAsync()
        {
            // These subscriptions keep ShowConnections, the discard-checkout properties and
            // OptInOneDrive in step with changes made anywhere. The method completes
            // synchronously.
            OneDriveOptInUpdateEvent.Subscribe(OnOptInChanged, false);
            ElraVoOAuthManager.OAuthItems.CollectionChanged += OnOAuthItemsCollectionChanged;
            return Task.FromResult(0);
        }

        #region Command Implementations

        /// <summary>
        /// Each add and refresh command is created on its first get and then cached, so bindings
        /// reuse one instance.
        /// </summary>
        public ICommand AddMicrosoftEntraIDCmd
        {
            get
            {
                if (_addMicrosoftEntraIDCmd == null)
                {
                    _addMicrosoftEntraIDCmd = new RelayCommand(() => AddAzureADOAuthConnection(), true);
                }
                return _addMicrosoftEntraIDCmd;
            }
        }
        public ICommand AddGoogleConnectionCmd
        {
            get
            {
                if (_addGoogleConnectionCmd == null)
                {
                    _addGoogleConnectionCmd = new RelayCommand(() => AddGoogleOAuthConnection(), true);
                }
                return _addGoogleConnectionCmd;
            }
        }
        public ICommand AddCustomConnectionCmd
        {
            get
            {
                if (_addCustomConnectionCmd == null)
                {
                    _addCustomConnectionCmd = new RelayCommand(() => AddCustomOAuthConnection(), true);
                }
                return _addCustomConnectionCmd;
            }
        }
        public ICommand AddOneDriveCmd
        {
            get
            {
                if (_addOneDriveCmd == null)
                {
                    _addOneDriveCmd = new RelayCommand(() => AddOneDriveConnection(), true);
                }
                return _addOneDriveCmd;
            }
        }
        /// <summary>
        /// The help commands are built in the constructor, so they are never null when bound.
        /// </summary>
        public ICommand HelpCmd
        {
            get { return _helpCmd; }
        }
        public ICommand OneDriveHelpCmd
        {
            get { return _oneDriveHelpCmd; }
        }
        public ICommand RefreshAllCmd
        {
            get
            {
                if (_refreshAllCmd == null)
                {
                    _refreshAllCmd = new RelayCommand(() => RefreshAllOAuthConnection(), true);
                }
                return _refreshAllCmd;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The manager is resolved through Current on every access rather than stored.
        /// </summary>
        public OAuthConnectionManager ElraVoOAuthManager => OAuthConnectionManager.Current;

        /// <summary>
        /// This is the manager's own collection instance, so adds and removals raise
        /// OnOAuthItemsCollectionChanged here.
        /// </summary>
        public ObservableCollection<OAuthItemViewModel> OAuthItems => ElraVoOAuthManager.OAuthItems;

        public bool Refreshing
        {
            get => _refreshing;
            set => SetProperty(ref _refreshing, value, () => Refreshing);
        }
        public bool OAuthHasAdminLock
        {
            // True if any connection in the list came from an administrator.
            get => OAuthItems.FirstOrDefault(x => x.FromAdmin) != null;
        }
        public bool OptInOneDriveAdminLock
        {
            get => ElraVoOAuthManager.OptInOneDriveAdminLock;
        }

        public bool OptInOneDrive
        {
            get { return ElraVoOAuthManager.OptInOneDrive; }
            // SetOptInOneDrive is async void and is not awaited, so the notification below can
            // fire before opt-out finishes. It re-reads the stored field, which only
            // SetDiscardCheckoutProps recomputes.
            set
            {
                SetOptInOneDrive(value);
                NotifyPropertyChanged(() => ShowOneDriveItemsDiscardCheckout);
            }
        }

        public bool ShowOneDriveItemsDiscardCheckout
        {
            get { return _showOneDriveItemsDiscardCheckout; }
            set { SetProperty(ref _showOneDriveItemsDiscardCheckout, value, () => ShowOneDriveItemsDiscardCheckout); }
        }

        public bool IsEnabledOneDriveItemsDiscardCheckout
        {
            get { return _isEnabledOneDriveItemsDiscardCheckout; }
            set { SetProperty(ref _isEnabledOneDriveItemsDiscardCheckout, value, () => IsEnabledOneDriveItemsDiscardCheckout); }
        }
        public string OneDriveItemsDiscardCheckoutToolTip
        {
            get { return _oneDriveItemsDiscardCheckoutDisabledToolTip; }
            set { SetProperty(ref _oneDriveItemsDiscardCheckoutDisabledToolTip, value, () => OneDriveItemsDiscardCheckoutToolTip); }
        }

        /// <summary>
        /// When opting out, an existing OneDrive connection is first run through sign-out
        /// preprocessing; Error or Cancelled returns with the opt-in unchanged. Otherwise all
        /// OneDrive connections are removed, the manager value is updated if it differs, and cloud
        /// drive support is switched to match. Opting in skips straight to the update.
        /// </summary>
        private async void SetOptInOneDrive(bool value)
        {
            // Error is the starting value, so opting out with no OneDrive connection never leads
            // to the shutdown at the end.
            var preprocessOneDriveSignOutResult = OneDriveUtils.PreprocessOneDriveSignOutResult.Error;
            if (!value)
            {
                //We are opting out. First, check if there is a OneDrive connection
                var oneDriveItem = OAuthItems.FirstOrDefault(x => x.CloudDriveType == OAuthConnectionViewModel.TypeOneDrive);
                if (oneDriveItem != null)
                {
                    preprocessOneDriveSignOutResult = await OneDriveUtils.PreprocessOneDriveSignOut(string.Empty);
                    if (preprocessOneDriveSignOutResult == OneDriveUtils.PreprocessOneDriveSignOutResult.Error ||
                        preprocessOneDriveSignOutResult == OneDriveUtils.PreprocessOneDriveSignOutResult.Cancelled)
                        return;
                }
                //Remove all OneDrive connections
                await ElraVoOAuthManager.RemoveAllOneDriveConnections();
            }

            if (ElraVoOAuthManager.OptInOneDrive != value)
            {
                ElraVoOAuthManager.UpdateOptInOneDrive(value);
                // OptInOneDrive now reads the value the manager was just given.
                await ElraVoOAuthManager.EnableCloudDriveSupportAsync(OptInOneDrive);
                NotifyPropertyChanged(() => OptInOneDrive);
            }

            // For example, opting out with a OneDrive connection whose preprocessing returns
            // SuccessWithShutdown removes the connections, updates the flag and then shuts down.
            if (!value && preprocessOneDriveSignOutResult == OneDriveUtils.PreprocessOneDriveSignOutResult.SuccessWithShutdown)
            {
                //Shutdown Pro
                OneDriveUtils.ShutdownElraVo();
            }
        }

        public bool ShowConnections
        {
            get
            {
                // Recomputed on each read; the collection-change handler raises the notification
                // for it.
                return OAuthItems.Count > 0;
            }
        }
        #endregion

        #region private methods
        private void AddAzureADOAuthConnection()
        {
            // The three Add methods open the same connection dialog and differ only in the
            // provider constant they pass.
            DialogManager.ShowDialog(new OAuthConnectionViewModel(null, OAuthConnectionViewModel.ProviderAzure));
        }
        private void AddGoogleOAuthConnection()
        {
            DialogManager.ShowDialog(new OAuthConnectionViewModel(null, OAuthConnectionViewModel.ProviderGoogle));
        }
        private void AddCustomOAuthConnection()
        {
            DialogManager.ShowDialog(new OAuthConnectionViewModel(null, OAuthConnectionViewModel.ProviderCustom));
        }

        private async void RefreshAllOAuthConnection()
        {
            // Bound flag for the UI; it is set before the awaited refresh and cleared after it.
            Refreshing = true;
            await ElraVoOAuthManager.RefreshAllOAuthItems();
            Refreshing = false;
        }

        /// <summary>
        /// Does nothing when an administrator has locked opt-in off. If the user has not opted in,
        /// an opt-in dialog must be accepted first, and setting OptInOneDrive starts the opt-in
        /// without waiting for it to finish. The available accounts are then listed on a background
        /// task and shown in the add dialog.
        /// </summary>
        private async void AddOneDriveConnection()
        {
            if (OptInOneDriveAdminLock && !OptInOneDrive)
            {
                return;
            }
            if (!OptInOneDrive)
            {
                var optInOneDrive = new OptInOneDriveViewModel();
                DialogManager.ShowDialog(optInOneDrive);
                if (!optInOneDrive.DialogResult.GetValueOrDefault())
                {
                    return;
                }
                OptInOneDrive = true;
            }
            var oneDriveAccouts = new List<OneDriveItem>();
            // The listing runs off the calling thread. Any exception is swallowed, leaving
            // oneDriveAccouts as it stood when the failure happened, for example still the empty
            // list if the listing call threw.
            await BackgroundTask.Run(TaskPriority.normal, () =>
            {
                try
                {
                    //Get a list of OneDrive connections from ArcGIS.Core
                    var script = string.Empty;
                    // The script argument is passed by reference and is not read afterwards.
                    var results = ElraVoOAuthManager.OAuthManagerService.ListOneDriveConn(ref script);
                    oneDriveAccouts = JsonConvert.DeserializeObject<List<OneDriveItem>>(results);
                    //Modify it so that it does not contain OneDrive accounts already registered in Pro
                    for (var i = oneDriveAccouts.Count - 1; i >= 0; i--)
                        if (OAuthItems.FirstOrDefault(x => x.CloudDriveType == OAuthConnectionViewModel.TypeOneDrive && x.OneDriveUser == oneDriveAccouts[i].UserEmail) != null)
                            oneDriveAccouts.RemoveAt(i);
                }
                catch { }
            }, BackgroundProgressor.None, TaskContinuationOptions.None);

            var addOneDriveAcct = new AddOneDriveConnectionViewModel(oneDriveAccouts, true);
            DialogManager.ShowDialog(addOneDriveAcct);
        }


        /// <summary>
        /// On any change to the shared list, the manager repositions its items before the UI is
        /// told to re-read ShowConnections and the discard-checkout state.
        /// </summary>
        private void OnOAuthItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ElraVoOAuthManager.UpdateItemsPosition();
            NotifyPropertyChanged(() => ShowConnections);
            SetDiscardCheckoutProps();
        }

        /// <summary>
        /// Blocks the calling thread for up to three 500 ms waits (1.5 s in total) until the
        /// manager's value matches the event's value, then notifies in either case. For example, if
        /// they match after the second wait, retries ends at 2 and the notification follows.
        /// </summary>
        private void OnOptInChanged(OneDriveOptInUpdateEventArgs args)
        {
            int retries = 0;
            while (retries < 3 && args.OptInOneDrive != OptInOneDrive)
            {
                retries += 1;
                Thread.Sleep(500);
            }
            NotifyPropertyChanged(() => OptInOneDrive);
        }
        #endregion
    }
    #endregion

    #region OAuth connections view model

    /// <summary>
    /// A plainer page over the same shared list. It has no event subscriptions, and its
    /// InitializeAsync does nothing.
    /// </summary>
    internal class OAuthConnectionsViewModel : Page
    {
        private bool _refreshing;

        private RelayCommand _addOAuthConnectionCmd;
        private RelayCommand _helpCmd;
        private RelayCommand _refreshAllCmd;

        public OAuthConnectionsViewModel()
        {
            _helpCmd = new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120004174"), () => true);
            _refreshing = false;
        }

        protected override internal Task InitializeAsync()
        {
            return Task.FromResult(0);
        }

        #region Command Implementations

        public ObservableCollection<OAuthItemViewModel> OAuthItems => ElraVoOAuthManager.OAuthItems;
        public bool Refreshing
        {
            get => _refreshing;
            set => SetProperty(ref _refreshing, value, () => Refreshing);
        }
        public bool OAuthHasAdminLock
        {
            get => OAuthItems.FirstOrDefault(x => x.FromAdmin) != null;
        }
        public ICommand AddOAuthConnectionCmd
        {
            get
            {
                if (_addOAuthConnectionCmd == null)
                {
                    _addOAuthConnectionCmd = new RelayCommand(() => AddOAuthConnection(), true);
                }
                return _addOAuthConnectionCmd;
            }
        }

        public ICommand HelpCmd
        {
            get { return _helpCmd; }
        }
        public ICommand RefreshAllCmd
        {
            get
            {
                if (_refreshAllCmd == null)
                {
                    _refreshAllCmd = new RelayCommand(() => RefreshAllOAuthConnection(), true);
                }
                return _refreshAllCmd;
            }
        }

        public OAuthConnectionManager ElraVoOAuthManager => OAuthConnectionManager.Current;
        #endregion

        #region private methods
        private void AddOAuthConnection()
        {
            // Unlike the backstage tab, it passes an empty provider string and this page as the
            // dialog owner.
            DialogManager.ShowDialog(new OAuthConnectionViewModel(null, ""), this);
        }
        private async void RefreshAllOAuthConnection()
        {
            Refreshing = true;
            await ElraVoOAuthManager.RefreshAllOAuthItems();
            Refreshing = false;
        }
        #endregion
    }
    #endregion

    #region Other Classes
    /// <summary>
    /// Pairs a provider key with the text shown for it.
    /// </summary>
    internal class OAuthProviderInfo
    {
        public string DisplayName
        {
            get;
            set;
        }

        public string KeyValue
        {
            get;
            set;
        }

        public OAuthProviderInfo(string keyValue, string displayName)
        {
            KeyValue = keyValue;
            DisplayName = displayName;
        }
    }

    internal class ScopeInfo
    { //Container to store name of scope and to support RemoveCmd
        public OAuthConnectionViewModel ParentVM; //Need this to notify NotifyScopes between ScopeInfo and OAuthConnectionViewModel
        private string _name;
        private RelayCommand _removeCmd;
        public string Name
        {
            get => _name;
            // Every set, including the one in the constructor, calls NotifyScopes on the parent,
            // so ParentVM must be assigned before Name.
            set { _name = value; ParentVM.NotifyScopes(); }
        }

        public ScopeInfo(OAuthConnectionViewModel parent, string text)
        {
            ParentVM = parent;
            // Runs after ParentVM is set because the Name setter calls into the parent.
            Name = text;
        }

        public RelayCommand RemoveCmd
        {
            get
            {
                if (_removeCmd == null)
                {
                    _removeCmd = new RelayCommand(() => RemoveScope(), true);
                }
                return _removeCmd;
            }
        }
        /// <summary>
        /// Removal is delegated to the parent, which receives this instance.
        /// </summary>
        private void RemoveScope()
        {
            ParentVM.RemoveScope(this);
        }
    }
    #endregion
}
