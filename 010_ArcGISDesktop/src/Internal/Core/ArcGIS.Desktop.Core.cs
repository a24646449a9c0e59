/*
 * Keeps an observable list of OAuth connections in step with an OAuth manager service and with
 * other processes that share the same broadcast channel. Each change (add, edit, remove, refresh,
 * sign in or out) runs on a high-priority background task. It calls the service, then publishes a
 * local event and broadcasts the same update code and payload. The event handlers subscribed in
 * the constructor apply those payloads to the collection under one lock. A static field
 * initializer creates the single instance, and the static helpers reach it through Current.
 * InitAsync must be awaited after construction: it advises the service, loads the list, then
 * reconciles admin-provided connections and the OneDrive opt-in setting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Framework;
using Newtonsoft.Json;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Core
{
    /// <summary>
    /// Manager for OAuth connections. This handles synchronizing the list of connections, adding, editing, and removing.
    /// Must be initialized at start up to start receiving messages.
    /// </summary>
    public class OAuthConnectionManager : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase, ArcGIS.Desktop.Internal.Framework.IOAuthConnSync
    {
        #region Private members

        /// <summary>
        /// Resolved lazily by the OAuthManagerService property on first use; every service call in
        /// this class goes through that property.
        /// </summary>
        private ArcGIS.Desktop.Internal.Framework.IOAuthManagerService _oauthManagerService;
        /// <summary>
        /// Shared with WPF bindings and written from background tasks; every write here happens
        /// under _oathItemsLock, which is registered for collection synchronization in the
        /// constructor.
        /// </summary>
        private ObservableCollection<OAuthItemViewModel> _oauthItems;

        #endregion Private members

        /// <summary>
        /// Update codes sent on the broadcast channel. The channel subscriber maps each code back
        /// to the matching local publish and ignores any other value.
        /// </summary>
        public const int ConnectionAdded = 1;
        public const int ConnectionRemoved = 2;
        public const int ConnectionUpdated = 3;
        public const int OneDriveOptInChanged = 4;

        #region Public properties

        public ObservableCollection<OAuthItemViewModel> OAuthItems
        {
            get
            {
                return _oauthItems;
            }
        }

        /// <summary>
        /// Read live from user settings. CheckAdminSetting, UpdateOptInOneDrive,
        /// OnOneDriveOptInUpdated and InitAsync may all overwrite it.
        /// </summary>
        public bool OptInOneDrive
        {
            get
            {
                return Properties.Settings.Default.OptInOneDrive;
            }
        }
        /// <summary>
        /// True only when an admin OneDrive setting exists and is locked; an absent setting yields
        /// false.
        /// </summary>
        public bool OptInOneDriveAdminLock
        {
            get
            {
                return AuthenticationSettings.OptInOneDrive?.IsLocked ?? false;
            }
        }
        #endregion Public properties

        #region Internal methods
        /// <summary>
        /// Builds a snapshot of the names in their current collection order, reading the collection
        /// without taking the lock.
        /// </summary>
        public static List<string> GetOAuthConnections()
        {
            List<string> oauthConns = new List<string>();
            foreach (var conn in Current.OAuthItems)
                oauthConns.Add(conn.ConnectionName);
            return oauthConns;
        }

        /// <summary>
        /// The static entry points forward to the single instance, so they need the static
        /// initializer to have run.
        /// </summary>
        public static Task<Tuple<bool, string>> SignInAsync(string connectionName)
        {
            return Current.SignInInternalAsync(connectionName);
        }

        public static Task<Tuple<bool, string>> SignOutAsync(string connectionName)
        {
           return Current.SignOutInternalAsync(connectionName);
        }

        /// <summary>
        /// Matches the exact, case-sensitive name. A name that is not in the list reports false
        /// rather than failing.
        /// </summary>
        public static bool IsSignedIn(string connectionName)
        {
            OAuthItemViewModel oauthItem = Current.OAuthItems.FirstOrDefault(x => x.ConnectionName == connectionName);

            return oauthItem != null && oauthItem.IsSignedIn;
        }
        #endregion Internal methods

        #region Public static methods

        /// <summary>
        /// The passed item's DisplayName is changed in place to a unique name before the connection
        /// is added.
        /// </summary>
        public static Task<Tuple<bool, string>> AddOneDriveConnectionAsync(OneDriveItem oneDriveItem)
        {
            return Current.AddOneDriveConnection(oneDriveItem);
        }

        #endregion

        public OAuthConnectionManager()
        {
            // Set here as well as by the static initializer, so Current already returns this
            // instance while the rest of the constructor runs.
            _this = this;

            // register the event handlers
            OAuthConnectionAddEvent.Subscribe(OnOAuthConnectionAdded);
            OAuthConnectionEditEvent.Subscribe(OnOAuthConnectionEdited);
            OAuthConnectionRemoveEvent.Subscribe(OnOAuthConnectionRemoved);
            OneDriveOptInUpdateEvent.Subscribe(OnOneDriveOptInUpdated);
			
            // Register with the broadcast manager, this is how we hear from other
            // processes on change events.
            Broadcast.Subscribe(OAuthConnectionChannel, (int updateType, string connectionInfo) =>
            {
                // A received message becomes the same local event the sending process published.
                // Handling runs on a background task that the broadcast callback does not wait
                // for.
                BackgroundTask.Run(TaskPriority.high, () =>
                {
                    switch (updateType)
                    {
                        case ConnectionAdded:
                            PublishOAuthConnectionAddEvent(connectionInfo);
                            break;
                        case ConnectionRemoved:
                            PublishOAuthConnectionRemoveEvent(connectionInfo);
                            break;
                        case ConnectionUpdated:
                            PublishOAuthConnectionEditEvent(connectionInfo);
                            break;
                        case OneDriveOptInChanged:
                            PublishOneDriveOptInChangeEvent(connectionInfo);
                            break;
                    }
                }, BackgroundProgressor.None);
            });
			
            _oauthItems = new ObservableCollection<OAuthItemViewModel>();
            // WPF takes this same lock when it reads the collection for bindings, so any
            // background write must hold _oathItemsLock to avoid conflicting with the UI.
            BindingOperations.EnableCollectionSynchronization(_oauthItems, _oathItemsLock);
        }
		
        /// <summary>
        /// Instance field initializers run before the constructor body, so this object already
        /// exists when the constructor passes it to EnableCollectionSynchronization.
        /// </summary>
        private object _oathItemsLock = new object();

        /// <summary>
        /// The order matters: the list must be loaded before CheckAdminSetting compares admin
        /// connections against it. The opt-in value tested afterwards may have just been replaced
        /// by the admin setting.
        /// </summary>
        public async Task InitAsync()
        {
            // advise the O_AUTH manager service on the signed-on-state-change events
            Advise();
            await ReloadOAuthConnections();

            await CheckAdminSetting();

            // If OneDrive is opted in but the authentication backstage tab is absent, the opt-in
            // is reset without marking it as a user choice, and existing OneDrive connections are
            // removed.
            if (OptInOneDrive && !FrameworkApplication.BackstageTabExists("esri_core_AuthenticationTab"))
            {
                Properties.Settings.Default.OptInOneDrive = false;
                Properties.Settings.Default.UserUpdatedOptInOneDrive = false;
                Properties.Settings.Default.Save();
                await RemoveAllOneDriveConnections();
            }
        }

        /// <summary>
        /// Registers this object for the service's sync callbacks only when the service implements
        /// the register interface; otherwise nothing happens. The callbacks implemented below have
        /// empty bodies.
        /// </summary>
        private void Advise()
        {
            var service = OAuthManagerService as ArcGIS.Desktop.Internal.Framework.Utilities.IDesktopServiceRegisterSync;
            service?.Advise(this);
        }
        #region internal properties

        /// <summary>
        /// Provides an instance of this class.
        /// </summary>
        internal static OAuthConnectionManager Current
        {
            get
            {
                return _this;
            }
        }

        /// <summary>
        /// Access to the O_Auth Manager service.
        /// </summary>
        internal ArcGIS.Desktop.Internal.Framework.IOAuthManagerService OAuthManagerService
        {
            get
            {
                // The found service is cached. If Find returns null, nothing is cached and the
                // lookup repeats on the next access.
                if (this._oauthManagerService == null)
                    this._oauthManagerService = Internal.Framework.Utilities.ServiceManager.Find<Internal.Framework.IOAuthManagerService>();
                return this._oauthManagerService;
            }
        }
        #endregion internal properties

        #region internal methods

        /// <summary>
        /// Adds the given O_Auth connection.
        /// </summary>
        internal Task<Tuple<bool, string>> AddOAuthItemAsync(OAuthItemViewModel oauthItem)
        {
            // Both locals are captured by the lambda. errorMessage goes to the service by ref so
            // the service can fill in its own failure text.
            bool bSuccess = false;
            string errorMessage = "";
            return BackgroundTask.Run(TaskPriority.high, () =>
            {
                try
                {
                    // The same serialized JSON is stored by the service, published locally and
                    // broadcast, so every listener parses an identical payload.
                    string strConnectionInfo = JsonConvert.SerializeObject(new OAuthConnectionItem(oauthItem));
                    bSuccess = OAuthManagerService.Add(oauthItem.ConnectionName, strConnectionInfo, ref errorMessage);
                    if (bSuccess)
                    {
                        // broadcast to others that connection has been refreshed
                        PublishOAuthConnectionAddEvent(strConnectionInfo);
                        BroadcastOAuthConnectionEvent(ConnectionAdded, strConnectionInfo);
                    }
                }
                catch (System.Exception ex)
                {
                    // An exception's message replaces the service's text only when it is
                    // non-empty.
                    bSuccess = false;
                    if (ex.Message != null && ex.Message.Length > 0)
                        errorMessage = ex.Message;
                }
                // Ensures a failed add always returns some text: the generic message fills in when
                // neither the service nor an exception gave one.
                if (!bSuccess && string.IsNullOrEmpty(errorMessage))
                    errorMessage = OAuthConnectionsRes.AddOAuthConnectionGenericFailureMsg;

                return new Tuple<bool, string>(bSuccess, errorMessage);
            }, BackgroundProgressor.None);
        }

        /// <summary>
        /// Signs in to the given O_Auth connection item.
        /// </summary>
        internal Task<Tuple<bool, string>> SignInToOAuthItemInternalAsync(OAuthItemViewModel selectedOAuthItem)
        {
            return SignInInternalAsync(selectedOAuthItem.ConnectionName);
        }

        /// <summary>
        /// Signs off from the given O_Auth connection item.
        /// </summary>
        internal Task<Tuple<bool, string>> SignOutOAuthItemInternalAsync(OAuthItemViewModel selectedOAuthItem)
        {
            return SignOutInternalAsync(selectedOAuthItem.ConnectionName);
        }

        /// <summary>
        /// Removes the given O_Auth connection item.
        /// </summary>
        internal Task<Tuple<bool, string>> RemoveOAuthItem(string itemName)
        {
            bool bSuccess = false;
            string errorMessage = "";
            return BackgroundTask.Run(TaskPriority.high, () =>
            {
                try
                {
                    // The remove event and the broadcast carry only the name, because the remove
                    // handler matches items by name.
                    bSuccess = OAuthManagerService.Remove(itemName, ref errorMessage);
                    if (bSuccess)
                    {
                        //remove items, at this point there is no way to get the JSON for this user
                        PublishOAuthConnectionRemoveEvent(itemName);
                        BroadcastOAuthConnectionEvent(ConnectionRemoved, itemName);
                    }
                }
                catch (System.Exception ex)
                {
                    bSuccess = false;
                    if (ex.Message != null && ex.Message.Length > 0)
                        errorMessage = ex.Message;
                }

                // Unlike add and edit, there is no generic fallback text, so a failure the service
                // reports without a message returns (false, "").
                return new Tuple<bool, string>(bSuccess, errorMessage);
            }, BackgroundProgressor.None);
        }

        /// <summary>
        /// Updates the given O_Auth connection item.
        /// </summary>
        internal Task<Tuple<bool, string>> EditOAuthItem(OAuthItemViewModel oauthItem)
        {
            bool bSuccess = false;
            string errorMessage = "";
            return BackgroundTask.Run(TaskPriority.high, () =>
            {
                try
                {
                    string strConnectionInfo = JsonConvert.SerializeObject(new OAuthConnectionItem(oauthItem));

                    // The service returns the stored connection JSON. A non-empty string counts as
                    // success, and that returned JSON, not the one sent, is what gets published
                    // and broadcast.
                    string strConnectionJson = OAuthManagerService.Edit(oauthItem.ConnectionName, strConnectionInfo, ref errorMessage);
                    if (!string.IsNullOrEmpty(strConnectionJson))
                    {
                        bSuccess = true;
                                                                 
                        PublishOAuthConnectionEditEvent(strConnectionJson);
                        BroadcastOAuthConnectionEvent(ConnectionUpdated, strConnectionJson);
                    }
                }
                catch (System.Exception ex)
                {
                    bSuccess = false;
                    if (ex.Message != null && ex.Message.Length > 0)
                        errorMessage = ex.Message;
                }

                // The same fallback rule as add: an edit failure with no message gets the generic
                // edit text.
                if (!bSuccess && string.IsNullOrEmpty(errorMessage))
                    errorMessage = OAuthConnectionsRes.EditOAuthConnectionGenericFailureMsg;

                return new Tuple<bool, string>(bSuccess, errorMessage);
            }, BackgroundProgressor.None);
        }

        /// <summary>
        /// Refreshes the given O_Auth connection item.
        /// </summary>
        internal Task<Tuple<bool, string>> RefreshOAuthItem(string itemName)
        {
            bool bSuccess = false;
            string errorMessage = "";
            return BackgroundTask.Run(TaskPriority.high, () =>
            {
                try
                {
                    // Success means the service returned non-empty JSON, which is then published
                    // as an edit. A failure here gets no generic fallback text.
                    string strConnectionJson = OAuthManagerService.Refresh(itemName, ref errorMessage);
                    if (!string.IsNullOrEmpty(strConnectionJson))
                    {
                        bSuccess = true;
                        PublishOAuthConnectionEditEvent(strConnectionJson);
                        BroadcastOAuthConnectionEvent(ConnectionUpdated, strConnectionJson);
                    }
                }
                catch (System.Exception ex)
                {
                    bSuccess = false;
                    if (ex.Message != null && ex.Message.Length > 0)
                        errorMessage = ex.Message;
                }

                return new Tuple<bool, string>(bSuccess, errorMessage);
            }, BackgroundProgressor.None);
        }

        /// <summary>
        /// Re-reads the whole list from the service, finds the entry by name and copies its fields
        /// onto the existing view model in place, so bindings to that object stay valid. It copies
        /// FromAdmin but not Scopes or PortNumber, unlike the string overload below.
        /// </summary>
        internal Task UpdateItem(OAuthItemViewModel item)
        {
            return BackgroundTask.Run(TaskPriority.high, () =>
            {
                try
                {
                    string json = OAuthManagerService.ListOAuthConns();
                    var items = JsonConvert.DeserializeObject<List<OAuthConnectionItem>>(json);
                    var connectionItem = items.FirstOrDefault(x => x.connectionName == item.ConnectionName);
                    // Returns silently when the service no longer lists the name. Every exception
                    // in this task is swallowed, so the returned Task always completes without
                    // error.
                    if (connectionItem == null)
                        return;

                    OAuthItemViewModel oauthItemViewModel = new OAuthItemViewModel(connectionItem);

                    lock (_oathItemsLock)
                    {
                        var foundItem = OAuthItems.FirstOrDefault(x => x.ConnectionName == item.ConnectionName);
                        if (foundItem == null)
                            return;

                        foundItem.ClientID = oauthItemViewModel.ClientID;
                        foundItem.TokenURL = oauthItemViewModel.TokenURL;
                        foundItem.ClientSecret = oauthItemViewModel.ClientSecret;
                        foundItem.AuthorizeURL = oauthItemViewModel.AuthorizeURL;
                        foundItem.IsEditable = oauthItemViewModel.IsEditable;
                        foundItem.TenantID = oauthItemViewModel.TenantID;
                        foundItem.Email = oauthItemViewModel.Email;
                        foundItem.Provider = oauthItemViewModel.Provider;
                        foundItem.ProviderEnvironment = oauthItemViewModel.ProviderEnvironment;
                        foundItem.Username = oauthItemViewModel.Username;
                        foundItem.IsSignedIn = oauthItemViewModel.IsSignedIn;
                        foundItem.IsEditable = oauthItemViewModel.IsEditable;
                        foundItem.FromAdmin = oauthItemViewModel.FromAdmin;
                    }
                }
                catch { }
            }, BackgroundProgressor.None);
        }
        /// <summary>
        /// Takes a snapshot under the lock because each refresh publishes an edit event whose
        /// handler writes to the collection on another task.
        /// </summary>
        internal async Task RefreshAllOAuthItems()
        {
            List<OAuthItemViewModel> itemsToRefresh;
            lock (_oathItemsLock)
            {
                itemsToRefresh = OAuthItems.ToList();
            }
            foreach (var item in itemsToRefresh)
            {
                // Refreshes run one at a time, and each one's result is ignored.
                await RefreshOAuthItem(item.ConnectionName);
            }

            lock (_oathItemsLock)
            {
                // The list is emptied and then rebuilt from the service. Thread.Sleep blocks the
                // calling thread for one second between the two steps.
                OAuthItems.Clear();
            }
            System.Threading.Thread.Sleep(1000);
            await ReloadOAuthConnections();
        }
        internal async Task<Tuple<bool, string>> AddOneDriveConnection(OneDriveItem oneDriveItem)
        {
            bool bSuccess = false;
            string errorMessage = "";

            // Must happen before the service call, so the unique name is the one stored, signed in
            // to and later looked up.
            UpdateOneDriveDisplayName(oneDriveItem);
            var result = await BackgroundTask.Run(TaskPriority.high, () =>
            {
                try
                {
                    bSuccess = OAuthManagerService.AddMultiTenantConn(oneDriveItem.DisplayName, oneDriveItem.UserEmail, ref errorMessage);
                }
                catch (System.Exception ex)
                {
                    bSuccess = false;
                    if (ex.Message != null && ex.Message.Length > 0)
                        errorMessage = ex.Message;
                }

                if (!bSuccess && string.IsNullOrEmpty(errorMessage))
                    errorMessage = OAuthConnectionsRes.AddOAuthConnectionGenericFailureMsg;

                return new Tuple<bool, string>(bSuccess, errorMessage);
            }, BackgroundProgressor.None);

            // If the add fails, its result is returned as-is and no sign-in is attempted.
            if (!result.Item1)
                return result;

            Tuple<bool, string> signInResult = await Current.SignInInternalAsync(oneDriveItem.DisplayName);
            if (!signInResult.Item1)
            {
                // Only the wrong-account case shows a message box; other sign-in failures are
                // silent.
                if(signInResult.Item2 == OAuthConnectionsRes.InvalidOneDriveAccoutMessage)
                {
                    MessageBox.Show(signInResult.Item2, ArcGIS.Desktop.Core.SignOnRes.PortalManagerMessageBoxCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                await BackgroundTask.Run(TaskPriority.high, () =>
                {
                    try
                    {
                        // Rolls back the just-added connection when sign-in fails. Any error from
                        // the removal is ignored.
                        bSuccess = OAuthManagerService.Remove(oneDriveItem.DisplayName, ref errorMessage);
                    }
                    catch
                    {
                    }
                }, BackgroundProgressor.None);
                // Every sign-in failure returns (false, "") to the caller, whatever text the
                // sign-in produced.
                return new Tuple<bool, string>(false, "");
            }

            // The add event is published only after a successful sign-in, so the local list gains
            // the OneDrive item only in that case. The published JSON is the service's entry
            // matched by OneDrive type and name.
            await BackgroundTask.Run(TaskPriority.high, () =>
            {
                try
                {
                    string json = OAuthManagerService.ListOAuthConns();
                    var items = JsonConvert.DeserializeObject<List<OAuthConnectionItem>>(json);
                    var connectionItem = items.FirstOrDefault(x => x.cloudDriveType == OAuthConnectionViewModel.TypeOneDrive && x.connectionName == oneDriveItem.DisplayName);
                    if (connectionItem != null)
                    {
                        string connectionInfo = JsonConvert.SerializeObject(connectionItem);
                        PublishOAuthConnectionAddEvent(connectionInfo);
                        BroadcastOAuthConnectionEvent(ConnectionAdded, connectionInfo);
                    }
                }
                catch
                {
                }
            }, BackgroundProgressor.None);

            // Returns the result of the add step, which is (true, text) at this point.
            return result;
        }

        internal async Task RemoveAllOneDriveConnections()
        {
            // Walks backwards by index and without the lock. If an item is removed from the
            // collection before the next step, lower indexes still point at the same items.
            for(int i= OAuthItems.Count-1; i>=0; i--)
            {
                var item = OAuthItems[i];
                if(item.CloudDriveType == OAuthConnectionViewModel.TypeOneDrive)
                {
                    await RemoveOAuthItem(item.ConnectionName);
                }
            }
        }

        /// <summary>
        /// Passes the flag to the service. Any exception is swallowed and no result is reported.
        /// </summary>
        internal async Task EnableCloudDriveSupportAsync(bool enable)
        {
            await BackgroundTask.Run(TaskPriority.high, () =>
            {
                try
                {
                    OAuthManagerService.EnableCloudDriveSupport(enable);
                }
                catch
                {
                }
            }, BackgroundProgressor.None);
        }

        /// <summary>
        /// A call with the current value does nothing: nothing is saved and no event is published
        /// or broadcast.
        /// </summary>
        internal void UpdateOptInOneDrive(bool optInOneDrive)
        {
            if (Properties.Settings.Default.OptInOneDrive == optInOneDrive)
                return;
            Properties.Settings.Default.OptInOneDrive = optInOneDrive;
            // Marks the value as the user's choice; CheckAdminSetting then leaves it alone unless
            // the admin setting is locked.
            Properties.Settings.Default.UserUpdatedOptInOneDrive = true;
            Properties.Settings.Default.Save();

            // The payload is the bool's string form, for example "True", both locally and on the
            // channel.
            PublishOneDriveOptInChangeEvent(optInOneDrive.ToString());
            BroadcastOAuthConnectionEvent(OneDriveOptInChanged, optInOneDrive.ToString());
        }

        #endregion internal methods

        #region private methods
        /// <summary>
        /// Rebuilds the collection in the order the service returns it, skipping entries with an
        /// empty name. Listing or parsing errors occur before Clear, so they leave the existing
        /// list unchanged.
        /// </summary>
        private async Task ReloadOAuthConnections()
        {
            await BackgroundTask.Run(TaskPriority.high, () =>
            {
                try
                {
                    string json = OAuthManagerService.ListOAuthConns();
                    var items = JsonConvert.DeserializeObject<List<OAuthConnectionItem>>(json);

                    lock (_oathItemsLock)
                    {
                        OAuthItems.Clear();
                        foreach (OAuthConnectionItem item in items)
                        {
                            if (!string.IsNullOrEmpty(item.connectionName))
                                OAuthItems.Add(new OAuthItemViewModel(item));
                        }
                    }
                }
                catch { }
            }, BackgroundProgressor.None);
            // Runs after the background task finishes, so the first and last flags reflect the
            // rebuilt list.
            UpdateItemsPosition();
        }

        /// <summary>
        /// Thin publish wrappers. The add and edit payloads are connection JSON; the remove payload
        /// is just the connection name.
        /// </summary>
        private void PublishOAuthConnectionAddEvent(string connectionInfo)
        {
            OAuthConnectionAddEvent.Publish(new OAuthConnectionAddEventArgs(connectionInfo));
        }

        private void PublishOAuthConnectionRemoveEvent(string connectionName)
        {
            OAuthConnectionRemoveEvent.Publish(new OAuthConnectionRemoveEventArgs(connectionName));
        }

        private void PublishOAuthConnectionEditEvent(string connectionInfo)
        {
            OAuthConnectionEditEvent.Publish(new OAuthConnectionEditEventArgs(connectionInfo));
        }

        private void PublishOneDriveOptInChangeEvent(string optInOneDrive)
        {
            OneDriveOptInUpdateEvent.Publish(new OneDriveOptInUpdateEventArgs(optInOneDrive));
        }
        #endregion private methods

        #region event handlers
        /// <summary>
        /// Handles O_Auth connection added events.
        /// </summary>
        private void OnOAuthConnectionAdded(EventArgs eventArgs)
        {
            // The handler itself returns at once; the work runs on a background task and any other
            // event-args type is ignored.
            BackgroundTask.Run(TaskPriority.high, () =>
            {
                var connectionAddEventArgs = eventArgs as OAuthConnectionAddEventArgs;

                if (connectionAddEventArgs == null)
                    return;

                var item = JsonConvert.DeserializeObject<OAuthConnectionItem>(connectionAddEventArgs.ConnectionInfo);
                
                // we are always maintaining items in alphabetical order. 
                // Find the first item that has a greater name value and insert
                // before that.
                lock (_oathItemsLock)
                {
                    // A name already present is skipped. This way an add that arrives both locally
                    // and over the channel inserts only one item.
                    if (OAuthItems.FirstOrDefault(x => x.ConnectionName == item.connectionName) != null)
                        return;

                    // Example: for items ["Alpha", "Delta"] and a new "Charlie", "Alpha" compares
                    // lower so newIdx becomes 1, then "Delta" compares higher and the loop stops,
                    // so the item goes in at index 1. The placement assumes the existing items are
                    // already in order.
                    int newIdx = 0;
                    foreach (OAuthItemViewModel oauthItem in OAuthItems)
                    {
                        if (string.Compare(oauthItem.ConnectionName, item.connectionName) > 0)
                        {
                            break;
                        }

                        ++newIdx;
                    }

                    OAuthItems.Insert(newIdx, new OAuthItemViewModel(item));
                }
            }, BackgroundProgressor.None);
        }

        /// <summary>
        /// Handles O_Auth connection removed events.
        /// </summary>
        private void OnOAuthConnectionRemoved(EventArgs eventArgs)
        {
            BackgroundTask.Run(TaskPriority.high, () =>
            {
                var connectionRemovedEventArgs = eventArgs as OAuthConnectionRemoveEventArgs;

                if (connectionRemovedEventArgs == null)
                    return;

                lock (_oathItemsLock)
                {
                    // Nothing happens if the name is absent. The list's first and last flags are
                    // not recomputed after a removal.
                    if (OAuthItems.FirstOrDefault(x => x.ConnectionName == connectionRemovedEventArgs.ConnectionName) != null)
                        OAuthItems.Remove(OAuthItems.FirstOrDefault(x => x.ConnectionName == connectionRemovedEventArgs.ConnectionName));
                }
            }, BackgroundProgressor.None);
        }

        /// <summary>
        /// Handles O_Auth connection edited events.
        /// </summary>
        private void OnOAuthConnectionEdited(EventArgs eventArgs)
        {
            BackgroundTask.Run(TaskPriority.high, () =>
            {
                OAuthConnectionEditEventArgs connectionEditEventArgs = eventArgs as OAuthConnectionEditEventArgs;

                if (connectionEditEventArgs == null)
                    return;

                // Calls the string overload synchronously inside this background task, which is
                // where it takes the lock.
                UpdateItem(connectionEditEventArgs.ConnectionInfo);
            }, BackgroundProgressor.None);
        }
        private void OnOneDriveOptInUpdated(EventArgs eventArgs)
        {
            BackgroundTask.Run(TaskPriority.high, () =>
            {
                OneDriveOptInUpdateEventArgs optInUpdateEventArgs = eventArgs as OneDriveOptInUpdateEventArgs;

                if (optInUpdateEventArgs == null)
                    return;

                // A value that matches the current setting is not saved again. This handler does
                // not broadcast, so a received opt-in change is not echoed back onto the channel.
                if (optInUpdateEventArgs.OptInOneDrive != OptInOneDrive)
                {
                    Properties.Settings.Default.OptInOneDrive = optInUpdateEventArgs.OptInOneDrive;
                    Properties.Settings.Default.UserUpdatedOptInOneDrive = true;
                    Properties.Settings.Default.Save();
                }
            }, BackgroundProgressor.None);
        }
        /// <summary>
        /// Parses outside the lock and then updates the first item with the same name in place; an
        /// unknown name changes nothing. It copies Scopes and PortNumber but not FromAdmin.
        /// </summary>
        private void UpdateItem(string connectionInfo)
        {
            OAuthItemViewModel oauthItemViewModel = new OAuthItemViewModel(JsonConvert.DeserializeObject<OAuthConnectionItem>(connectionInfo));
            lock (_oathItemsLock)
            {
                foreach (OAuthItemViewModel item in OAuthItems)
                {
                    if (item.ConnectionName == oauthItemViewModel.ConnectionName)
                    {
                        item.ClientID = oauthItemViewModel.ClientID;
                        item.TokenURL = oauthItemViewModel.TokenURL;
                        item.ClientSecret = oauthItemViewModel.ClientSecret;
                        item.AuthorizeURL = oauthItemViewModel.AuthorizeURL;
                        item.IsEditable = oauthItemViewModel.IsEditable;
                        item.TenantID = oauthItemViewModel.TenantID;
                        item.Email = oauthItemViewModel.Email;
                        item.Provider = oauthItemViewModel.Provider;
                        item.ProviderEnvironment = oauthItemViewModel.ProviderEnvironment;
                        item.Username = oauthItemViewModel.Username;
                        item.IsSignedIn = oauthItemViewModel.IsSignedIn;
                        item.Scopes = oauthItemViewModel.Scopes;
                        item.PortNumber = oauthItemViewModel.PortNumber;
                        break;
                    }
                }
            }
        }
        #endregion event handlers

        #region Event Channels

        /// <summary>
        /// Every process derives the channel ID from this same type, so all instances publish and
        /// listen on one channel.
        /// </summary>
        public static readonly System.Guid OAuthConnectionChannel = typeof(OAuthConnectionManager).GUID;

        // Declared after the channel: static initializers run in order, and the constructor
        // subscribes to the channel.
        private static OAuthConnectionManager _this = new OAuthConnectionManager();

        /// <summary>
        /// Sends the update code and payload to other listeners on the channel; the local event is
        /// published separately by each caller.
        /// </summary>
        private static void BroadcastOAuthConnectionEvent(int requestType, string connectionInfo)
        {
            Broadcast.Publish(OAuthConnectionChannel, requestType, connectionInfo);
        }

        #endregion Event Channels
        /// <summary>
        /// Runs in four phases: apply the admin opt-in value, collect the admin connections, remove
        /// stale admin items, then add or update admin items. It finishes by applying the OneDrive
        /// opt-in.
        /// </summary>
        private async Task CheckAdminSetting()
        {
            // apply onedrive opt in admin setting
            var useOneDriveSetting = AuthenticationSettings.OptInOneDrive;
            if (useOneDriveSetting != null)
            {
                // The admin value wins when it is locked, or when the user has never set the
                // option themselves.
                if (useOneDriveSetting.IsLocked || !Properties.Settings.Default.UserUpdatedOptInOneDrive)
                {
                    Properties.Settings.Default.OptInOneDrive = (bool)(useOneDriveSetting.Value);
                    Properties.Settings.Default.Save();
                }
            }

            // check onedrive and oauth connection admin settings
            List<OAuthConnectionItem> adminItems = new List<OAuthConnectionItem>();
            var connections = AuthenticationSettings.AuthConnections;
            if (connections != null)
            {
                foreach (var conn in connections)
                {
                    if (conn == null)
                        continue;
                    // Each admin entry's value is parsed as the JSON of a connection item.
                    var item = JsonConvert.DeserializeObject<OAuthConnectionItem>(conn.Value.ToString());
                    if (item != null)
                    {
                        if (string.IsNullOrEmpty(item.connectionName) || item.connectionName.Contains('\\')) // skip personal cloud items
                            continue;

                        // Long names are shortened to exactly 50 characters. For example, a
                        // 60-character name keeps its first 47 characters and gains "...".
                        if (item.connectionName.Length > 50)
                        {
                            item.connectionName = item.connectionName.Substring(0, 47);
                            item.connectionName += "...";
                        }
                        adminItems.Add(item);
                    }
                }
            }

            //remove admin connection items that is no longer in the admin setting list
            List<string> adminConnectionNames = new List<string>();
            List<OAuthItemViewModel> currentItems;
            lock (_oathItemsLock)
            {
                currentItems = OAuthItems.ToList();
            }
            foreach (OAuthItemViewModel item in currentItems)
            {
                // Only items marked FromAdmin are removed, and they are compared against the
                // already shortened admin names.
                if(item.FromAdmin && adminItems.FirstOrDefault(x=>x.connectionName == item.ConnectionName) == null)
                {
                    adminConnectionNames.Add(item.ConnectionName);
                }
            }

            // Removals are awaited outside the lock, because RemoveOAuthItem's event handler takes
            // the lock on its own task.
            foreach(var connectionName in adminConnectionNames)
            {
                await RemoveOAuthItem(connectionName);
            }


            //add or update admin connection admin settings
            foreach (var item in adminItems)
            {
                OAuthItemViewModel foundItem;
                lock (_oathItemsLock)
                {
                    // Matches by name or by client ID, so an admin entry can replace a user
                    // connection that uses the same client ID under another name.
                    foundItem = OAuthItems.FirstOrDefault(x => x.ConnectionName == item.connectionName || x.ClientID == item.clientid);
                }
                if (foundItem == null)
                    await AddOAuthItemAsync(new OAuthItemViewModel(item));
                else
                {
                    // A user-made match, or an admin match found under a different name, is
                    // replaced outright by removing it and adding the admin version.
                    if(!foundItem.FromAdmin || foundItem.ConnectionName != item.connectionName)
                    {
                        await RemoveOAuthItem(foundItem.ConnectionName);
                        await AddOAuthItemAsync(new OAuthItemViewModel(item));
                    }
                    else if(!item.isEditable)
                    {
                        // For a non-editable admin connection, any change in client ID,
                        // environment, tenant or editability forces a full replace.
                        if (item.clientid != foundItem.ClientID || item.environment != foundItem.ProviderEnvironment ||   
                            item.tenantid != foundItem.TenantID || item.isEditable != foundItem.IsEditable)
                        {
                            await RemoveOAuthItem(foundItem.ConnectionName);
                            await AddOAuthItemAsync(new OAuthItemViewModel(item));
                        }
                    }
                    else if (item.isEditable != foundItem.IsEditable)
                    {
                        // For an editable admin connection, only the editable flag is synced;
                        // other user changes are kept.
                        foundItem.IsEditable = item.isEditable;
                        await EditOAuthItem(foundItem);
                    }
                }

                // Blocks the current thread for half a second after every admin entry, even when
                // nothing changed.
                System.Threading.Thread.Sleep(500);
            }

            // Uses the opt-in as it stands after the first phase.
            if(!OptInOneDrive)
            {
                await RemoveAllOneDriveConnections();
            }
            // The service is told to enable or disable cloud-drive support to match the final
            // opt-in value.
            await EnableCloudDriveSupportAsync(OptInOneDrive);   
        }
        #region IOAuthConnSync Implementation
        /// <summary>
        /// Callback when the signed on state of an OAuth connection item has been changed.
        /// </summary>
        /// <param name="strOAuthConnName"></param>
        /// <param name="bSignedOn"></param>
        public void OnOAuthSignedOnStateChanged(string strOAuthConnName, bool bSignedOn)
        {
        }

        /// <summary>
        /// Callback when new OAuth connection item has been added.
        /// </summary>
        /// <param name="strOAuthConnInfo">JSON string of the OAuthConnectionItem.</param>
        public void OnNewOAuthConnAdded(string strOAuthConnInfo)
        {
        }

        /// <summary>
        /// Callback when an OAuth connection item has been removed.
        /// </summary>
        /// <param name="strOAuthConnName"></param>
        public void OnOAuthConnRemoved(string strOAuthConnName)
        {
        }

        /// <summary>
        /// Callback when an OAuth connection item has been edited.
        /// </summary>
        /// <param name="strOAuthConnInfo">JSON string of the OAuthConnectionItem.</param>
        public void OnOAuthConnEdited(string strOAuthConnInfo)
        {
        }

        #endregion IOAuthConnSync Implementation
        /// <summary>
        /// The service returns the connection JSON on success. An empty return yields (false,
        /// service text), and an exception yields (false, exception text).
        /// </summary>
        private async Task<Tuple<bool, string>> SignInInternalAsync(string connectionName)
        {
            bool bSuccess = false;
            string errorMessage = "";
            bool invalidOneDriveUser = false;
            var result = await BackgroundTask.Run(TaskPriority.high, () =>
            {
                try
                {
                    string strConnInfo = OAuthManagerService.OAuthSignIn(connectionName, ref errorMessage);
                    if (!string.IsNullOrEmpty(strConnInfo))
                    {
                        var conn = JsonConvert.DeserializeObject<OAuthConnectionItem>(strConnInfo);
                        //Add a check for OneDrive user
                        if(conn!=null && conn.cloudDriveType == OAuthConnectionViewModel.TypeOneDrive && conn.userPrincipalName!=null && conn.onedriveUser.ToLower() != conn.userPrincipalName.ToLower())
                        {
                            invalidOneDriveUser = true;
                            bSuccess = false;
                            errorMessage = OAuthConnectionsRes.InvalidOneDriveAccoutMessage;
                        }
                        else
                        {
                            bSuccess = true;
                            PublishOAuthConnectionEditEvent(strConnInfo);
                            BroadcastOAuthConnectionEvent(ConnectionUpdated, strConnInfo);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    bSuccess = false;
                    if (ex.Message != null && ex.Message.Length > 0)
                        errorMessage = ex.Message;
                }

                return new Tuple<bool, string>(bSuccess, errorMessage);
            }, BackgroundProgressor.None);
            // The follow-up sign-out undoes the wrong-account sign-in. Its outcome does not change
            // the already built result that is returned.
            if (invalidOneDriveUser && !result.Item1)
            {
                await BackgroundTask.Run(TaskPriority.high, () =>
                {
                    try
                    {
                        OAuthManagerService.OAuthSignOut(connectionName, ref errorMessage);
                    }
                    catch (System.Exception ex)
                    {
                        bSuccess = false;
                        if (ex.Message != null && ex.Message.Length > 0)
                            errorMessage = ex.Message;
                    }
                }, BackgroundProgressor.None);
            }
            return result;
        }

        /// <summary>
        /// Follows the same pattern as sign-in: non-empty JSON from the service means success and
        /// is published and broadcast as an edit, and there is no generic fallback text.
        /// </summary>
        private Task<Tuple<bool, string>> SignOutInternalAsync(string connectionName)
        {
            bool bSuccess = false;
            string errorMessage = "";
            return BackgroundTask.Run(TaskPriority.high, () =>
            {
                try
                {
                    string strConnInfo = OAuthManagerService.OAuthSignOut(connectionName, ref errorMessage);
                    if (!string.IsNullOrEmpty(strConnInfo))
                    {
                        bSuccess = true;
                        PublishOAuthConnectionEditEvent(strConnInfo);
                        BroadcastOAuthConnectionEvent(ConnectionUpdated, strConnInfo);
                    }
                }
                catch (System.Exception ex)
                {
                    bSuccess = false;
                    if (ex.Message != null && ex.Message.Length > 0)
                        errorMessage = ex.Message;
                }

                return new Tuple<bool, string>(bSuccess, errorMessage);
            }, BackgroundProgressor.None);
        }

        /// <summary>
        /// Clears both flags on every item, then marks index 0 as first and the last index as last.
        /// A single item is both, and an empty list changes nothing.
        /// </summary>
        internal void UpdateItemsPosition()
        {
            lock (_oathItemsLock)
            {
                for (int i = 0; i < OAuthItems.Count; ++i)
                {
                    OAuthItems[i].FirstItem = OAuthItems[i].LastItem = false;
                    if (i == 0)
                        OAuthItems[i].FirstItem = true;
                    if (i == OAuthItems.Count - 1)
                        OAuthItems[i].LastItem = true;
                }
            }
        }
        private void UpdateOneDriveDisplayName(OneDriveItem oneDriveItem)
        {
            // Strips a trailing "(digits)" suffix. For example, "Work(3)" becomes "Work".
            string tempName = System.Text.RegularExpressions.Regex.Replace(oneDriveItem.DisplayName, @"\(\d+\)$", "");
            string theDisplayName = tempName;
            int i = 1;

            // Appends " 1", " 2" and so on until the name is unused. For example, if "Work"
            // exists, the name becomes "Work 1". The check is case-sensitive and reads the
            // collection without the lock.
            while (OAuthItems.FirstOrDefault(x=>x.ConnectionName == theDisplayName)!=null)
            {
                theDisplayName = tempName + " " + i;
                i++;
            }
            oneDriveItem.DisplayName = theDisplayName;
        }
    }
}
