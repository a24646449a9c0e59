/*
 * Drives the workflow pane's portal-and-item picker: it loads the portal list, remembers and
 * restores the chosen portal, and loads that portal's workflow items. When the user connects, it
 * resolves a workflow server URL and hands a connection to WorkflowClientModule. Changes of the
 * selected portal start a new item load, and a successful connection sets the portal again, which
 * saves it and reloads its items. Pane state goes out through PaneModeChanged and the WorkflowPane
 * handlers. InitializePortalSelect is the entry point: it sets IsConnected, fills the portals,
 * then either asks for portal mode or restores a saved selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Client.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Client.Events;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using WorkflowServerConnectionViewModel = ArcGIS.Desktop.Workflow.Client.Dialogs.WorkflowServerConnectionViewModel;

namespace ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane
{
    /// <summary>
    /// Lets the user pick a portal and a workflow item and connect to its workflow server.
    /// </summary>
    internal class WorkflowItemSelectViewModel : ViewModelBase, IWorkflowItemSelectViewModel
    {
        private string selectedPortal;
        private PortalWorkflowItem selectedWorkflowItem;
        private IReadOnlyList<PortalWorkflowItem> workflowItems;
        private List<string> portals;
        private bool hasWorkflowItems;
        private bool isConnected;
        private bool hasError;

        /// <summary>
        /// Internal and not readonly, so other code in the assembly can replace the helper that
        /// shows the success notification.
        /// </summary>
        internal IProjectHelper projectHelper = new ProjectHelper();

        /// <summary>
        /// The empty delegate means the Invoke calls below never fail when no subscriber is
        /// attached.
        /// </summary>
        public event EventHandler<PaneModeChangedEventArgs> PaneModeChanged = delegate { };

        public WorkflowItemSelectViewModel()
        {
            // Connect is enabled only once a workflow item is selected, and any failure ends in a
            // portal-unavailable dialog rather than an unhandled exception.
            PortalConnectCommand = new RelayCommand(async () =>
            {
                try
                {
                    await ConnectToServer();
                }
                catch (Exception ex)
                {
                    Logger.Log(() => "Failed to make connection to Portal: " + ex.ToString(), LogLevel.Error);
                    DialogHelper.ShowDialog(Resources.Error, Resources.PortalNotAvailable, MessageType.Error);
                }
            }, () => SelectedWorkflowItem != null, true, true);

            // Cancel is enabled only when connected or in error, and it returns the pane to Error
            // mode if HasError is set, otherwise to Normal.
            PortalCancelCommand = new RelayCommand(() =>
            {
                PaneMode mode = HasError ? PaneMode.Error : PaneMode.Normal;
                PaneModeChanged.Invoke(this, new PaneModeChangedEventArgs { PaneMode = mode });
            }, () => IsConnected || HasError, true, true);

            RefreshPortalsCommand = new RelayCommand(async () =>
            {
                try
                {
                    await SetupPortals();
                }
                catch (Exception ex)
                {
                    Logger.Log(() => "Failed to make connection to Portal: " + ex.ToString(), LogLevel.Error);
                    DialogHelper.ShowDialog(Resources.Error, Resources.PortalNotAvailable, MessageType.Error);
                }
            }, () => true, true, true);
        }

        public string SelectedPortal
        {
            get { return selectedPortal; }
            set
            {
                SetProperty(ref selectedPortal, value, () => SelectedPortal);
                // Every assignment, including the programmatic one in SetupPortals, is saved as
                // the last opened portal.
                WorkflowClientModule.SetLastOpenedPortal(selectedPortal);
                // The load runs without being awaited. Its own catch turns load failures into an
                // empty list and an error dialog.
                _ = SetupWorkflowItems(SelectedPortal);
            }
        }

        public PortalWorkflowItem SelectedWorkflowItem
        {
            get { return selectedWorkflowItem; }
            set { SetProperty(ref selectedWorkflowItem, value, () => SelectedWorkflowItem); }
        }

        public IReadOnlyList<PortalWorkflowItem> WorkflowItems
        {
            get { return workflowItems; }
            set { SetProperty(ref workflowItems, value, () => WorkflowItems); }
        }

        public List<string> Portals
        {
            get { return portals; }
            set { SetProperty(ref portals, value, () => Portals); }
        }

        public bool HasWorkflowItems
        {
            get { return hasWorkflowItems; }
            set { SetProperty(ref hasWorkflowItems, value, () => HasWorkflowItems); }
        }

        public bool IsConnected
        {
            get { return isConnected; }
            set { SetProperty(ref isConnected, value, () => IsConnected); }
        }

        public bool HasError
        {
            get { return hasError; }
            set { SetProperty(ref hasError, value, () => HasError); }
        }

        public RelayCommand PortalConnectCommand { get; set; }

        public RelayCommand PortalCancelCommand { get; set; }

        public RelayCommand RefreshPortalsCommand { get; set; }

        /// <summary>
        /// The portal list and the selection are built inside a background task, and setting
        /// SelectedPortal at the end also starts the item load for it.
        /// </summary>
        private async Task SetupPortals()
        {
            await WorkflowBackgroundTask.Run(() =>
            {
                List<string> portalList = WorkflowClientModule.PortalManager.GetPortals();
                // Only one trailing slash is removed, so "portal/" becomes "portal" and "portal//"
                // becomes "portal/". The selection below is trimmed the same way so it can match
                // an entry in this list.
                Portals = portalList
                    .Select(portal => !portal.EndsWith('/') ? portal : portal.Remove(portal.Length - 1))
                    .ToList();

                // The last opened portal is used first, and the active portal only when nothing
                // was saved.
                string portalToSelect = WorkflowClientModule.GetLastOpenedPortal();
                if (portalToSelect == null)
                {
                    portalToSelect = WorkflowClientModule.GetActivePortal();
                }
                if (portalToSelect.Last() == '/')
                {
                    portalToSelect = portalToSelect.Remove(portalToSelect.Length - 1);
                }
                SelectedPortal = portalToSelect;
            }, BackgroundProgressor.None, TaskContinuationOptions.None);
        }

        private async Task SetupWorkflowItems(string portalPath)
        {
            try
            {
                WorkflowItems = await WorkflowClientModule.PortalManager.GetWorkflowItems(portalPath);
                HasWorkflowItems = WorkflowItems.Count > 0;
                // Connection starts on its own only when not yet connected, the portal has exactly
                // one item, and that portal is the active one. With two items, or with another
                // portal, the user must choose.
                if (!IsConnected && WorkflowItems.Count == 1 && portalPath == WorkflowClientModule.GetActivePortal())
                {
                    SelectedWorkflowItem = WorkflowItems.First();
                    await ConnectToServer();
                }
            }
            catch (Exception ex)
            {
                WorkflowItems = new List<PortalWorkflowItem>();
                HasWorkflowItems = false;
                Logger.Log(() => "Failed to get workflow items from portal: " + ex.ToString(), LogLevel.Error);
                DialogHelper.ShowDialog(Resources.Error, Resources.WorkflowItemGetItemsError, MessageType.Error);
            }
        }

        /// <summary>
        /// Restores a saved portal and item, and leaves the item selection unchanged when zero or
        /// several items carry the ID.
        /// </summary>
        private async Task SetPortalSelectInfo(string portal, string itemId)
        {
            // The setter's own load is skipped, so the items are loaded once; this awaited call
            // makes sure WorkflowItems is filled before matching.
            SetProperty(ref selectedPortal, portal, () => SelectedPortal);
            WorkflowClientModule.SetLastOpenedPortal(selectedPortal);
            await SetupWorkflowItems(portal);
            IEnumerable<PortalWorkflowItem> matchingItems = WorkflowItems.Where(item => item.ID == itemId);
            if (matchingItems.Count() == 1)
            {
                SelectedWorkflowItem = matchingItems.First();
            }
        }

        public async Task ConnectToServer()
        {
            // Loading mode is raised before any work, so each exit path below must move the pane
            // out of it, either through the WorkflowPane handlers or through another
            // PaneModeChanged.
            PaneModeChanged.Invoke(this, new PaneModeChangedEventArgs { PaneMode = PaneMode.Loading });
            try
            {
                // The background lambda assigns this captured local, and the code after the await
                // reads it.
                string serverUrl = "";
                bool cancelled = await WorkflowBackgroundTask.Run(async () =>
                {
                    // Holding Ctrl, outside test mode, replaces the portal lookup with a dialog
                    // where the user enters a server URL.
                    if (!FrameworkApplication.TestMode &&
                        (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
                    {
                        WorkflowServerConnectionViewModel vm = new WorkflowServerConnectionViewModel();
                        // The dialog is shown on the UI thread through the dispatcher, and the
                        // background task blocks until it closes.
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            DialogManager.ShowDialog(vm, null, null);
                        });
                        // A null or false dialog result counts as a cancel: the pane goes straight
                        // back to Portal mode and the method returns without connecting.
                        if (!vm.DialogResult.HasValue || !vm.DialogResult.Value)
                        {
                            WorkflowClientModule.WorkflowPane.WorkflowPaneMode = PaneMode.Portal;
                            return true;
                        }
                        serverUrl = vm.Url;
                        return false;
                    }
                    serverUrl = await WorkflowClientModule.PortalManager.GetWorkflowServerUrl(SelectedPortal);
                    return false;
                }, BackgroundProgressor.None, TaskContinuationOptions.None).Unwrap();

                if (cancelled)
                {
                    return;
                }

                string itemId = SelectedWorkflowItem?.ID;
                // A missing ID throws to the outer generic catch, which returns the pane to Portal
                // mode and shows an error dialog.
                if (itemId == null)
                {
                    throw new Exception("Workflow Item is missing item id");
                }

                WorkflowConnectionInfo connInfo = new WorkflowConnectionInfo(serverUrl, SelectedPortal, itemId);
                // Each known failure goes to its own pane handler and clears IsConnected, so the
                // success block below is skipped.
                try
                {
                    await WorkflowClientModule.ActivateConnection(connInfo, true);
                }
                catch (SchemaUpgradeRequiredException)
                {
                    WorkflowClientModule.WorkflowPane.HandleUpgradeError();
                    IsConnected = false;
                }
                catch (WorkflowLayerAccessException)
                {
                    WorkflowClientModule.WorkflowPane.HandleMissingPermissionsError();
                    IsConnected = false;
                }
                catch (Exception)
                {
                    WorkflowClientModule.WorkflowPane.HandleServerError(true);
                    IsConnected = false;
                }

                // This block runs only if IsConnected is already true here, since the code above
                // only ever sets it to false.
                if (IsConnected)
                {
                    // If the refreshed pane does not come back in Normal mode, the portal list is
                    // built again instead of showing the success notification.
                    if (WorkflowClientModule.WorkflowPane.RefreshPaneAfterPortalConnection() == PaneMode.Normal)
                    {
                        projectHelper.ShowNotification(Resources.Success, Resources.SuccessPortal, "GenericCheckMark32");
                        PaneModeChanged.Invoke(this, new PaneModeChangedEventArgs { PaneMode = PaneMode.Normal });
                    }
                    else
                    {
                        await SetupPortals();
                    }
                    // Setting the portal again saves it as last opened and reloads its items.
                    SelectedPortal = connInfo.PortalUrl;
                }
            }
            catch (WorkflowManagerConnectionException ex)
            {
                Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), LogLevel.Error);
                WorkflowClientModule.WorkflowPane.HandleServerError(true);
            }
            catch (Exception ex)
            {
                PaneModeChanged.Invoke(this, new PaneModeChangedEventArgs { PaneMode = PaneMode.Portal });
                Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), LogLevel.Error);
                DialogHelper.ShowDialog(Resources.Error, Resources.ErrorConnecting + ex.Message, MessageType.Error);
            }
        }

        public async Task InitializePortalSelect(WorkflowConnectionInfo connInfo, bool connected)
        {
            IsConnected = connected;
            await SetupPortals();
            // With no saved connection, the user is sent to portal selection. Otherwise the saved
            // portal and item are selected again without connecting.
            if (connInfo == null)
            {
                PaneModeChanged.Invoke(this, new PaneModeChangedEventArgs { PaneMode = PaneMode.Portal });
            }
            else
            {
                await SetPortalSelectInfo(connInfo.PortalUrl, connInfo.ItemId);
            }
        }
    }
}
