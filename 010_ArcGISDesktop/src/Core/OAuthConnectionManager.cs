/*
 * Keeps an in-memory, UI-bindable list of OAuth connection view models in step with an OAuth
 * manager service, and carries every add, edit, sign-in, sign-out, refresh and remove through that
 * service. Each operation runs as a background task, calls the service, and on success publishes a
 * local add, edit or remove event and broadcasts the same change to other instances. The local
 * event handlers then insert, update or remove the matching item in the shared collection under
 * one lock. Broadcasts received from other instances are only republished as local events, not
 * rebroadcast. InitAsync must run first: it registers with the service, loads the list and then
 * applies admin-defined connections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// One instance is created by the static field initializer and exposed through Current; it both
    /// handles the local events it publishes and relays broadcasts from other instances.
    /// </summary>
    internal class OAuthConnectionManager : PropertyChangedBase, IOAuthConnSync
    {
        /// <summary>
        /// Filled on first read of OAuthManagerService.
        /// </summary>
        private IOAuthManagerService _oauthManagerService;
        /// <summary>
        /// Every change to this collection happens while _oathItemsLock is held, because background
        /// tasks and WPF bindings reach it from different threads.
        /// </summary>
        private ObservableCollection<OAuthItemViewModel> _oauthItems;
        public ObservableCollection<OAuthItemViewModel> OAuthItems => _oauthItems;
        /// <summary>
        /// Passed to EnableCollectionSynchronization, so WPF takes this same lock when it reads the
        /// collection from the UI thread.
        /// </summary>
        private object _oathItemsLock = new object();

        // These constants refer to the event types sent by
        // a OAuthConnectionManager instance over its broadcast channel
        public const int ConnectionAdded = 1;
        public const int ConnectionRemoved = 2;
        public const int ConnectionUpdated = 3;

        public OAuthConnectionManager()
        {
            // Each construction points Current at the newest instance.
            _this = this;
            // Subscribe to local oauth events
            OAuthConnectionAddEvent.Subscribe(OnOAuthConnectionAdded, false);
            OAuthConnectionEditEvent.Subscribe(OnOAuthConnectionEdited, false);
            OAuthConnectionRemoveEvent.Subscribe(OnOAuthConnectionRemoved, false);

            // Create listener for broadcast events from other instances
            Broadcast.Subscribe(OAuthConnectionChannel, (updateType, connectionInfo) =>
            {
                // Each broadcast is handled off the sender's thread. It is republished only as a
                // local event, which goes to the handlers below; since nothing here broadcasts
                // again, a change does not bounce back and forth between instances. Update types
                // other than the three constants are ignored.
                BackgroundTask.Run(TaskPriority.normal, () =>
                {
                    // message from another instance
                    if (updateType == OAuthConnectionManager.ConnectionAdded)
                    {
                        PublishOAuthConnectionAddEvent(connectionInfo);
                    }
                    else if (updateType == OAuthConnectionManager.ConnectionRemoved)
                    {
                        PublishOAuthConnectionRemoveEvent(connectionInfo);
                    }
                    else if (updateType == OAuthConnectionManager.ConnectionUpdated)
                    {
                        PublishOAuthConnectionEditEvent(connectionInfo);
                    }
                }, BackgroundProgressor.None);
            });

            // Created after the subscriptions, but the handlers run as background tasks, and no
            // event is raised until an operation or broadcast takes place.
            _oauthItems = new ObservableCollection<OAuthItemViewModel>();
            BindingOperations.EnableCollectionSynchronization(_oauthItems, _oathItemsLock);            
        }

        /// <summary>
        /// Order matters: the service is told about this object, the list is loaded from the
        /// service, and only then are admin settings compared against the loaded items.
        /// </summary>
        public async Task InitAsync()
        {
            Advise();
            await ReloadOAuthConnections();
            await CheckAdminSetting();
        }

        /// <summary>
        /// The registration only happens when the service also implements
        /// IDesktopServiceRegisterSync; otherwise nothing is done.
        /// </summary>
        private void Advise()
        {
            // Advise the Service to trigger create on first run
            var registerService = OAuthManagerService as IDesktopServiceRegisterSync;
            if (registerService != null)
            {
                registerService.Advise(this);
            }
        }

        /// <summary>
        /// Reads the static field, so callers get the instance built by the type's static
        /// initializer.
        /// </summary>
        internal static OAuthConnectionManager Current => _this;

        /// <summary>
        /// The service is looked up lazily and cached; while the lookup yields null, each read
        /// repeats it.
        /// </summary>
        internal IOAuthManagerService OAuthManagerService
        {
            get
            {
                if (_oauthManagerService == null)
                {
                    _oauthManagerService = ServiceManager.Find<IOAuthManagerService>();
                }
                return _oauthManagerService;
            }
        }

        /// <summary>
        /// Returns (success, message). On failure the message is the service's error text, the
        /// exception message, or a generic resource string, in that order of preference.
        /// </summary>
        internal Task<Tuple<bool, string>> AddOAuthItemAsync(OAuthItemViewModel oauthItem)
        {
            // These locals are captured by the lambda; errorMessage is passed by ref so the
            // service can write its error text into it.
            bool bSuccess = false; string errorMessage = "";
            
            // args needed for OAuthManagerService.Add
            // item name
            // json format of OAuthItemViewModel
            return BackgroundTask.Run(TaskPriority.normal, () =>
            {
                try
                {
                    // The view model is converted to OAuthConnectionItem so the JSON holds the
                    // lowercase field names that the service and the event handlers read back.
                    var oauthItemJson = JsonConvert.SerializeObject(new OAuthConnectionItem(oauthItem));
                    bSuccess = OAuthManagerService.Add(oauthItem.ConnectionName, oauthItemJson, ref errorMessage);
                    if (bSuccess)
                    {
                        // The local event adds the item to OAuthItems in sorted position through
                        // OnOAuthConnectionAdded; the broadcast lets other instances do the same.
                        PublishOAuthConnectionAddEvent(oauthItemJson);
                        BroadcastOAuthConnectionEvent(ConnectionAdded, oauthItemJson);
                    }
                }
                catch (Exception e)
                {
                    bSuccess = false;
                    // An exception with an empty message keeps whatever text the service had
                    // already written.
                    if (e.Message != null && e.Message.Length > 0)
                        errorMessage = e.Message;
                }
                // Guarantees a non-empty message whenever the add failed.
                if (!bSuccess && string.IsNullOrEmpty(errorMessage))
                    errorMessage = Desktop.Internal.Core.OAuthConnectionsRes.AddOAuthConnectionGenericFailureMsg;

                return new Tuple<bool, string>(bSuccess, errorMessage);
            }, BackgroundProgressor.None);            
        }

        /// <summary>
        /// Success is decided by the service returning non-empty JSON for the connection, not by a
        /// bool. Unlike add and edit, no generic message is filled in, so a failure can return an
        /// empty message.
        /// </summary>
        internal Task<Tuple<bool, string>> SignInToOAuthItemInternalAsync(OAuthItemViewModel selectedOAuthItem)
        {
            bool bSuccess = false; string errorMessage = "";

            // args needed for OAuthManagerService.OAuthSignIn
            // OAuth item name
            return BackgroundTask.Run(TaskPriority.normal, () =>
            {
                try
                {
                    var oauthItemJson = OAuthManagerService.OAuthSignIn(selectedOAuthItem.ConnectionName, ref errorMessage);
                    // The returned JSON describes the connection's new state and is used both for
                    // the local edit event and the broadcast.
                    if (!String.IsNullOrEmpty(oauthItemJson)) // signed in successfully
                    {
                        bSuccess = true;
                        PublishOAuthConnectionEditEvent(oauthItemJson);
                        BroadcastOAuthConnectionEvent(ConnectionUpdated, oauthItemJson);
                    }
                }
                catch (Exception e)
                {
                    bSuccess = false;
                    if (e.Message != null && e.Message.Length > 0)
                        errorMessage = e.Message;
                }
                // With no exception and empty JSON, the result is (false, whatever the service put
                // in errorMessage).
                return new Tuple<bool, string>(bSuccess, errorMessage);
            }, BackgroundProgressor.None);            
        }

        /// <summary>
        /// Mirrors the sign-in path: empty JSON from the service means failure, and the returned
        /// state is published as an edit.
        /// </summary>
        internal Task<Tuple<bool, string>> SignOutOAuthItemInternalAsync(OAuthItemViewModel selectedOAuthItem)
        {
            bool bSuccess = false; string errorMessage = "";

            // args needed for OAuthManagerService.OAuthSignOut
            // OAuth item name
            return BackgroundTask.Run(TaskPriority.normal, () =>
            {
                try
                {
                    var oauthItemJson = OAuthManagerService.OAuthSignOut(selectedOAuthItem.ConnectionName, ref errorMessage);
                    if (!String.IsNullOrEmpty(oauthItemJson)) // signed out successfully
                    {
                        bSuccess = true;
                        PublishOAuthConnectionEditEvent(oauthItemJson);
                        BroadcastOAuthConnectionEvent(ConnectionUpdated, oauthItemJson);
                    }
                }
                catch (Exception e)
                {
                    bSuccess = false;
                    if (e.Message != null && e.Message.Length > 0)
                        errorMessage = e.Message;
                }
                return new Tuple<bool, string>(bSuccess, errorMessage);
            }, BackgroundProgressor.None);            
        }

        /// <summary>
        /// Both the local remove event and the broadcast carry only the connection name, which the
        /// remove handler matches against ConnectionName.
        /// </summary>
        internal Task<Tuple<bool, string>> RemoveOAuthItem(string itemName)
        {
            bool bSuccess = false; string errorMessage = "";
            return BackgroundTask.Run(TaskPriority.normal, () =>
            {
                try
                {
                    // The bool returned by the service decides success here; no JSON comes back.
                    bSuccess = OAuthManagerService.Remove(itemName, ref errorMessage);
                    if (bSuccess)
                    {
                        PublishOAuthConnectionRemoveEvent(itemName);
                        BroadcastOAuthConnectionEvent(ConnectionRemoved, itemName);
                    }
                }
                catch (Exception e)
                {
                    bSuccess = false;
                    if (e.Message != null && e.Message.Length > 0)
                        errorMessage = e.Message;
                }
                return new Tuple<bool, string>(bSuccess, errorMessage);
            }, BackgroundProgressor.None);            
        }

        /// <summary>
        /// The name in the view model selects the stored connection; the rest of the serialized
        /// item carries the new values.
        /// </summary>
        internal Task<Tuple<bool, string>> EditOAuthItem(OAuthItemViewModel oauthItem)
        {
            bool bSuccess = false; string errorMessage = "";
            return BackgroundTask.Run(TaskPriority.normal, () =>
            {
                try
                {
                    var editedOAuthConnInfo = JsonConvert.SerializeObject(new OAuthConnectionItem(oauthItem));
                    // The service returns the stored JSON after the edit, and that JSON, not the
                    // submitted value, is what gets published.
                    var editedOAuthConnInfoJson = OAuthManagerService.Edit(oauthItem.ConnectionName, editedOAuthConnInfo, ref errorMessage);
                    if (!string.IsNullOrEmpty(editedOAuthConnInfoJson))
                    {
                        bSuccess = true;
                        PublishOAuthConnectionEditEvent(editedOAuthConnInfoJson);
                        BroadcastOAuthConnectionEvent(ConnectionUpdated, editedOAuthConnInfoJson);
                    }
                }
                catch (Exception e)
                {
                    bSuccess = false;
                    if (e.Message != null && e.Message.Length > 0)
                        errorMessage = e.Message;
                }
                // As with add, a generic resource message is used when no other error text is
                // available.
                if (!bSuccess && string.IsNullOrEmpty(errorMessage))
                    errorMessage = Desktop.Internal.Core.OAuthConnectionsRes.EditOAuthConnectionGenericFailureMsg;

                return new Tuple<bool, string>(bSuccess, errorMessage);
            }, BackgroundProgressor.None);            
        }

        /// <summary>
        /// Asks the service to refresh the named connection; non-empty returned JSON counts as
        /// success and is published as an edit so the displayed item updates.
        /// </summary>
        internal Task<Tuple<bool, string>> RefreshOAuthItem(string itemName)
        {
            bool bSuccess = false; string errorMessage = "";
            return BackgroundTask.Run(TaskPriority.normal, () =>
            {
                try
                {
                    var editedOAuthConnInfoJson = OAuthManagerService.Refresh(itemName, ref errorMessage);
                    if (!String.IsNullOrEmpty(editedOAuthConnInfoJson))
                    {
                        bSuccess = true;
                        PublishOAuthConnectionEditEvent(editedOAuthConnInfoJson);
                        BroadcastOAuthConnectionEvent(ConnectionUpdated, editedOAuthConnInfoJson);
                    }
                }
                catch (Exception e)
                {
                    bSuccess = false;
                    if (e.Message != null && e.Message.Length > 0)
                        errorMessage = e.Message;
                }
                return new Tuple<bool, string>(bSuccess, errorMessage);
            }, BackgroundProgressor.None);            
        }


        // Pull out the newly edited connection from the service and update the OAuthItemViewModel
        internal Task UpdateItem(OAuthItemViewModel item)
        {
            // Reads the whole connection list from the service, picks the entry with the same name
            // as item, and copies its values onto the existing view model found by that name.
            // Nothing is returned, and any exception, including one from a list that fails to
            // parse, is swallowed.
            return BackgroundTask.Run(TaskPriority.normal, () =>
            {
                try
                {
                    var connList = OAuthManagerService.ListOAuthConns();
                    // Parsing happens before the lock is taken, so the collection is held only
                    // while fields are copied.
                    var deserializedConnList = JsonConvert.DeserializeObject<List<OAuthConnectionItem>>(connList);

                    // get the edited connection info
                    var editedConn = deserializedConnList.FirstOrDefault(x => x.connectionName == item.ConnectionName);
                    // Both lookups match on ConnectionName, so a renamed connection is not found
                    // and nothing changes.
                    if (editedConn == null)
                        return; // doesn't exist

                    var editedOAuthViewModel = new OAuthItemViewModel(editedConn);

                    // Fields are set on the existing object instead of replacing it, so bindings
                    // on that item stay attached and the collection raises no replace
                    // notification.
                    lock(_oathItemsLock)
                    {
                        var oauthConn = OAuthItems.FirstOrDefault(x => x.ConnectionName == item.ConnectionName);
                        if (oauthConn == null)
                            return; // no conn to update

                        // we don't really want to reset ObservableCollection
                        // update fields within OAuthItemViewModel
                        oauthConn.ClientID = editedOAuthViewModel.ClientID;
                        oauthConn.TokenURL = editedOAuthViewModel.TokenURL;
                        oauthConn.ClientSecret = editedOAuthViewModel.ClientSecret;
                        oauthConn.AuthorizeURL = editedOAuthViewModel.AuthorizeURL;
                        oauthConn.IsEditable = editedOAuthViewModel.IsEditable;
                        oauthConn.TenantID = editedOAuthViewModel.TenantID;
                        oauthConn.Email = editedOAuthViewModel.Email;
                        oauthConn.Provider = editedOAuthViewModel.Provider;
                        oauthConn.ProviderEnvironment = editedOAuthViewModel.ProviderEnvironment;
                        oauthConn.Username = editedOAuthViewModel.Username;
                        oauthConn.IsSignedIn = editedOAuthViewModel.IsSignedIn;
                        oauthConn.IsEditable = editedOAuthViewModel.IsEditable;
                        oauthConn.FromAdmin = editedOAuthViewModel.FromAdmin;
                    }
                }
                catch (Exception)
                {
                    // do nothing
                }
            }, BackgroundProgressor.None);
        }

        // This gets all updated tokens; used to immediately retrieve tokens
        // after client app becomes online
        internal async Task RefreshAllOAuthItems()
        {
            // get all oauth items to refresh tokens
            List<OAuthItemViewModel> itemsToRefresh;
            // A snapshot is taken under the lock so the loop below is not enumerating OAuthItems
            // while the edit handlers modify it.
            lock(_oathItemsLock)
            {
                itemsToRefresh = OAuthItems.ToList();
            }
            // Refreshes run one after another; each awaited call finishes its service call and
            // event publishing before the next starts. Results are not checked, so one failed
            // refresh does not stop the rest.
            foreach(var item in itemsToRefresh)
            {
                // refresh individual tokens
                await RefreshOAuthItem(item.ConnectionName);
            }

            // refresh displayed oauth items
            lock(_oathItemsLock)
            {
                // Clearing before the reload means the list appears empty during the one-second
                // pause below.
                OAuthItems.Clear();
            }
            // Blocks the calling thread for one second before the list is read again from the
            // service.
            Thread.Sleep(1000);
            await ReloadOAuthConnections();
        }

        /// <summary>
        /// Replaces the contents of OAuthItems with the service's current list, in the order the
        /// service returns it. Errors are swallowed and leave the list as it was at the point of
        /// failure.
        /// </summary>
        private async Task ReloadOAuthConnections()
        {
            await BackgroundTask.Run(TaskPriority.normal, () =>
            {
                try
                {
                    var connList = OAuthManagerService.ListOAuthConns();
                    // Because parsing comes before Clear, JSON that fails to parse throws here and
                    // leaves the current items untouched.
                    var deserializedConnList = JsonConvert.DeserializeObject<List<OAuthConnectionItem>>(connList);

                    lock(_oathItemsLock)
                    {
                        // Clear and refill happen under one lock, so a reader holding the lock
                        // sees either the old list or the full new one.
                        OAuthItems.Clear();
                        foreach (var connItem in deserializedConnList)
                        {
                            // Entries without a connection name are skipped, since every lookup in
                            // this class keys on the name.
                            if (!String.IsNullOrEmpty(connItem.connectionName))
                            {
                                OAuthItems.Add(new OAuthItemViewModel(connItem));
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // do nothing
                }
            }, BackgroundProgressor.None);            
        }

        /// <summary>
        /// These three helpers only wrap the payload in the matching event args; the payload is
        /// connection JSON for add and edit and a bare name for remove.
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

        private void OnOAuthConnectionAdded(System.EventArgs eventArgs)
        {
            // Runs as a background task so the publisher does not wait on the lock. A connection
            // whose name is already listed is ignored, which makes duplicate add events, such as a
            // local add followed by the same add relayed back, harmless.
            BackgroundTask.Run(TaskPriority.normal, () =>
            {
                var eventToken = eventArgs as OAuthConnectionAddEventArgs;
                if (eventToken == null) return;

                // The payload must be JSON for one OAuthConnectionItem; a malformed payload throws
                // inside the background task, and no item is added.
                OAuthConnectionItem deserializedItemInfo = JsonConvert.DeserializeObject<OAuthConnectionItem>(eventToken.ConnectionInfo);

                lock(_oathItemsLock)
                {
                    // search for any existing connections
                    var existingConn = OAuthItems.FirstOrDefault(x => x.ConnectionName == deserializedItemInfo.connectionName);
                    if (existingConn == null) // new connection
                    {
                        // insert new conn alphabetically
                        int insertPos = 0;
                        // Finds the first item whose name sorts after the new one. Example: with
                        // Alpha and Gamma listed, adding Beta gives position 1 after Alpha, then
                        // stops at Gamma, so Beta lands between them. The result is alphabetical
                        // only when the existing items are already in order.
                        foreach (OAuthItemViewModel item in OAuthItems)
                        {
                            if (String.Compare(item.ConnectionName, deserializedItemInfo.connectionName) > 0)
                                break;

                            insertPos++;
                        }
                        // Without a break, insertPos equals the count, so the new item is
                        // appended.
                        OAuthItems.Insert(insertPos, new OAuthItemViewModel(deserializedItemInfo));
                    }
                }                
            }, BackgroundProgressor.None);
        }

        private void OnOAuthConnectionRemoved(System.EventArgs eventArgs)
        {
            BackgroundTask.Run(TaskPriority.normal, () =>
            {
                var eventToken = eventArgs as OAuthConnectionRemoveEventArgs;
                if (eventToken == null) return;

                lock(_oathItemsLock)
                {
                    // Removes the first item with the matching name; if none exists, the event is
                    // ignored.
                    if (OAuthItems.FirstOrDefault(x => x.ConnectionName == eventToken.ConnectionName) != null)
                        OAuthItems.Remove(OAuthItems.FirstOrDefault(x => x.ConnectionName == eventToken.ConnectionName));
                }                
            }, BackgroundProgressor.None);
        }

        private void OnOAuthConnectionEdited(System.EventArgs eventArgs)
        {
            BackgroundTask.Run(TaskPriority.normal, () =>
            {
                var eventToken = eventArgs as OAuthConnectionEditEventArgs;
                if (eventToken == null) return;

                // Calls the string overload, which parses the JSON payload, not the view-model
                // overload that reads from the service.
                UpdateItem(eventToken.ConnectionInfo);
            }, BackgroundProgressor.None);
        }

        /// <summary>
        /// Copies the values from the event's connection JSON onto the listed item with the same
        /// name. This copy does not include FromAdmin. Nothing happens if no item has that name.
        /// </summary>
        private void UpdateItem(string connectionInfo)
        {
            // deserialize connection info
            OAuthConnectionItem deserializedItemInfo = JsonConvert.DeserializeObject<OAuthConnectionItem>(connectionInfo);
            var editedOAuthViewModel = new OAuthItemViewModel(deserializedItemInfo);

            // find the connection to edit
            lock(_oathItemsLock)
            {
                // Only the first match is updated, because names are unique in the list once the
                // add handler skips duplicates.
                foreach (OAuthItemViewModel item in OAuthItems)
                {
                    if (item.ConnectionName == editedOAuthViewModel.ConnectionName)
                    {
                        // we don't really want to reset ObservableCollection
                        // update fields within OAuthItemViewModel
                        item.ClientID = editedOAuthViewModel.ClientID;
                        item.TokenURL = editedOAuthViewModel.TokenURL;
                        item.ClientSecret = editedOAuthViewModel.ClientSecret;
                        item.AuthorizeURL = editedOAuthViewModel.AuthorizeURL;
                        item.IsEditable = editedOAuthViewModel.IsEditable;
                        item.TenantID = editedOAuthViewModel.TenantID;
                        item.Email = editedOAuthViewModel.Email;
                        item.Provider = editedOAuthViewModel.Provider;
                        item.ProviderEnvironment = editedOAuthViewModel.ProviderEnvironment;
                        item.Username = editedOAuthViewModel.Username;
                        item.IsSignedIn = editedOAuthViewModel.IsSignedIn;
                        break;
                    }
                }
            }            
        }

        /// <summary>
        /// Sends the update type and payload to every instance listening on OAuthConnectionChannel,
        /// where the constructor's listener turns them back into local events.
        /// </summary>
        private static void BroadcastOAuthConnectionEvent(int requestType, string connectionInfo)
        {
            Broadcast.Publish(OAuthConnectionChannel, requestType, connectionInfo);
        }

        // Function to get admin set up connectons and set up any that don't exist already in client's Oauth item viewmodel
        private async Task CheckAdminSetting()
        {
            // get admin-defined connection items
            var adminItems = new List<OAuthConnectionItem>();
            // Each admin entry's Value is turned into a string and parsed as one
            // OAuthConnectionItem.
            var adminSettingAuthConnections = AuthenticationSettings.AuthConnections;            
            if (adminSettingAuthConnections != null)
            {
                foreach(var conn in adminSettingAuthConnections)
                {
                    if (conn is null)
                        continue;

                    var deserializedConnection = JsonConvert.DeserializeObject<OAuthConnectionItem>(conn.Value.ToString());
                    // Entries with no name or with a backslash in the name are dropped.
                    if (deserializedConnection != null && !String.IsNullOrEmpty(deserializedConnection.connectionName) && deserializedConnection.connectionName.Contains(@"\") == false)
                    {
                        // too long connection names may break the service due to RemoveRegistryKey Invalid key name error;
                        // truncate the connection name and append "..."
                        if (deserializedConnection.connectionName.Length > 50)
                        {
                            // 47 characters plus "..." gives exactly 50; a 60-character name
                            // becomes its first 47 characters followed by "...".
                            deserializedConnection.connectionName = deserializedConnection.connectionName.Substring(0, 47);
                            deserializedConnection.connectionName += "...";
                        }
                        adminItems.Add(deserializedConnection);
                    }
                }
            }

            var adminOAuthToDel = new List<string>();

            // remove any previously created admin-defined OAuth connections that were removed
            // or, modified/deleted after the app began execution
            List<OAuthItemViewModel> currentItems;
            // Works on a snapshot so the awaited removals below can change OAuthItems without
            // disturbing this loop.
            lock(_oathItemsLock)
            {
                currentItems = OAuthItems.ToList();
            }
            foreach(var item in currentItems)
            {
                if (item.FromAdmin == false)
                    continue;

                // An item marked FromAdmin whose name is no longer among the admin entries is
                // collected for removal; user-created items are never removed by this step.
                if (adminItems.FirstOrDefault(x => x.connectionName == item.ConnectionName) == null)
                {
                    // remove connection
                    adminOAuthToDel.Add(item.ConnectionName);
                }
            }

            // Removals finish before any additions, so an admin item re-added under a reused name
            // does not clash with a stale one.
            foreach(var itemName in adminOAuthToDel)
            {
                await RemoveOAuthItem(itemName);
            }

            // add admin-defined items
            foreach (var item in adminItems)
            {
                // get any existing conn item in OAuthItems with same conn name or clientid
                OAuthItemViewModel existingItem;
                lock(_oathItemsLock)
                {
                    // The match uses the name or the client ID, so a user connection with the same
                    // client ID is also found and replaced by the admin item.
                    existingItem = OAuthItems.FirstOrDefault(x => x.ConnectionName == item.connectionName || x.ClientID == item.clientid);
                }
                // The four branches give: no match, add; a match that is user-created or has a
                // different name, remove then add; a non-editable admin item, replace only when
                // client ID, environment, tenant ID or editability changed; an editable admin
                // item, flip IsEditable in place through an edit.
                if (existingItem == null)
                {
                    // does't exist, add it
                    await AddOAuthItemAsync(new OAuthItemViewModel(item));
                }
                else if (existingItem.FromAdmin == false || existingItem.ConnectionName != item.connectionName)
                {
                    // remove previously user added oauth item with same clientid or connname as the
                    // admin item, then create new admin item
                    await RemoveOAuthItem(existingItem.ConnectionName);
                    // Removal is awaited first because the service would otherwise see a second
                    // connection with the same name.
                    await AddOAuthItemAsync(new OAuthItemViewModel(item));
                }
                else if (item.isEditable == false)
                {
                    // remove existing non-editable item and create a new non-editable item
                    // if some stuff got modified
                    if (item.clientid != existingItem.ClientID ||
                        item.environment != existingItem.ProviderEnvironment ||
                        item.tenantid != existingItem.TenantID ||
                        item.isEditable != existingItem.IsEditable)
                    {
                        // Replacing instead of editing means a non-editable item is rewritten in
                        // full from the admin values.
                        await RemoveOAuthItem(existingItem.ConnectionName);
                        await AddOAuthItemAsync(new OAuthItemViewModel(item));
                    }
                }
                else if (item.isEditable != existingItem.IsEditable)
                {
                    // if its an editable item, then just change the isEditable property
                    existingItem.IsEditable = item.isEditable;
                    // The existing view model is changed before the edit call, so the service
                    // receives its current fields with only the new IsEditable value.
                    await EditOAuthItem(existingItem);
                }

                // Blocks the thread for half a second after each admin entry, whichever branch
                // ran.
                Thread.Sleep(500);
            }

        }

        #region IOAuthConnSync

        /// <summary>
        /// The four interface callbacks have empty bodies, so calls through this interface change
        /// nothing; the list changes only through the events above.
        /// </summary>
        public void OnOAuthSignedOnStateChanged(string strOAuthConnName, bool bSignedOn)
        {
        }

        public void OnNewOAuthConnAdded(string strOAuthConnInfo)
        {
        }

        public void OnOAuthConnRemoved(string strOAuthConnName)
        {
        }

        public void OnOAuthConnEdited(string strOAuthConnInfo)
        {
        }
        #endregion


        /// <summary>
        /// Declared before _this, so static initialization sets this Guid before the constructor
        /// subscribes with it.
        /// </summary>
        public static readonly Guid OAuthConnectionChannel = typeof(OAuthConnectionManager).GUID;

        /// <summary>
        /// The instance the constructor also assigns to _this, which Current returns.
        /// </summary>
        private static OAuthConnectionManager _this = new OAuthConnectionManager();
    }

    /// <summary>
    /// Newtonsoft serializes these public fields under their own names, so the field names are the
    /// JSON keys.
    /// </summary>
    internal class OAuthConnectionItem
    {
        // struct for the elements in 'connections' key of json returned by ListOAuthConnections
        // used for serializing and deserializing connection items to/from json
        public string connectionName;
        public string clientid;
        public string provider;
        public string environment;
        public string tenantid;
        public string authorizeURL;
        public string tokenURL;
        public string username;
        public string email;
        public bool isEditable;
        public bool isSignedIn;
        public bool fromAdmin;
        public string authenticationType;

        /// <summary>
        /// Called with no argument, every field keeps its default. isSignedIn and
        /// authenticationType are never set from the view model, so they serialize as false and
        /// null.
        /// </summary>
        public OAuthConnectionItem(OAuthItemViewModel oauthItem = null)
        {
            if (oauthItem != null)
            {
                connectionName = oauthItem.ConnectionName;
                // ClientID and TenantID must be non-null here, since Trim is called on them; the
                // other strings are copied as they are.
                clientid = oauthItem.ClientID.Trim();
                provider = oauthItem.Provider;
                environment = oauthItem.ProviderEnvironment;
                tenantid = oauthItem.TenantID.Trim();
                authorizeURL = oauthItem.AuthorizeURL;
                tokenURL = oauthItem.TokenURL;
                username = oauthItem.Username;
                email = oauthItem.Email;
                isEditable = oauthItem.IsEditable;
                fromAdmin = oauthItem.FromAdmin;
            }
                
        }
    }
}
