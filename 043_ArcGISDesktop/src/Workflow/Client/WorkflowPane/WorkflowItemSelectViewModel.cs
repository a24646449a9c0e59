/*
 * Drives the portal-selection view of the workflow pane: it lists portals, loads the workflow
 * items of the chosen portal, and connects to a workflow server for the selected item. Choosing a
 * portal, whether by the user or through SetupPortals, starts an item load. That load can connect
 * on its own when the active portal offers exactly one item. ConnectToServer works out the server
 * URL, activates the connection and reports progress and results through PaneModeChanged.
 * InitializePortalSelect is the entry point that seeds the connected state and any preselection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Workflow.Client.Dialogs;
using ArcGIS.Desktop.Workflow.Client.Events;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using System.Windows;
using ArcGIS.Core.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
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
        /// Internal rather than private, so another IProjectHelper can be assigned; it is used only
        /// to show the success notification after connecting.
        /// </summary>
        internal IProjectHelper projectHelper = new ProjectHelper();
        private const string GENERIC_CHECK_ICON = @"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericCheckMark32.png";

        // Events
        public event EventHandler<PaneModeChangedEventArgs> PaneModeChanged = delegate { };

        public WorkflowItemSelectViewModel()
        {
            // Connecting is enabled only once a workflow item is selected, because ConnectToServer
            // needs that item's ID.
            PortalConnectCommand = new RelayCommand(() => ConnectToServer(), () => SelectedWorkflowItem != null);
            PortalCancelCommand = new RelayCommand(() =>
            {
                // Cancel leaves the selection view, returning to Disconnected after an error and
                // to Normal otherwise. The command is enabled only when connected or in error, so
                // there is a view to return to.
                var normalMode = HasError ? PaneMode.Disconnected : PaneMode.Normal;
                PaneModeChanged(this, new PaneModeChangedEventArgs
                {
                    PaneMode = normalMode
                });
            }, () => IsConnected || HasError);
            // Refreshing re-reads the portal list and reselects the active portal, which in turn
            // reloads its items.
            RefreshPortalsCommand = new RelayCommand(() => SetupPortals(false), () => true);
        }

        public string SelectedPortal
        {
            get => selectedPortal;
            set
            {
                // The task returned by SetupWorkflowItems is not awaited here, so WorkflowItems
                // may still hold the previous list right after this setter returns.
                SetProperty(ref selectedPortal, value, () => SelectedPortal);
                SetupWorkflowItems(SelectedPortal);
            }
        }
        public PortalWorkflowItem SelectedWorkflowItem { get => selectedWorkflowItem; set => SetProperty(ref selectedWorkflowItem, value, () => SelectedWorkflowItem); }
        public IReadOnlyList<PortalWorkflowItem> WorkflowItems { get => workflowItems; set => SetProperty(ref workflowItems, value, () => WorkflowItems); }
        public List<string> Portals { get => portals; set => SetProperty(ref portals, value, () => Portals); }
        public bool HasWorkflowItems { get => hasWorkflowItems; set => SetProperty(ref hasWorkflowItems, value, () => HasWorkflowItems); }

        public bool IsConnected { get => isConnected; set => SetProperty(ref isConnected, value, () => IsConnected); }

        public bool HasError { get => hasError; set => SetProperty(ref hasError, value, () => HasError); }

        public RelayCommand PortalConnectCommand { get; set; }

        public RelayCommand PortalCancelCommand { get; set; }

        public RelayCommand RefreshPortalsCommand { get; set; }

        private void SetupPortals(bool connected)
        {
            Portals = WorkflowClientModule.PortalManager.GetPortals();

            // When already connected the current selection is kept; otherwise the active portal is
            // selected, which triggers an item load through the SelectedPortal setter.
            if (!connected)
            {
                var activePortal = WorkflowClientModule.GetActivePortal();
                SelectedPortal = activePortal;
            }
        }

        private async Task SetupWorkflowItems(string portalPath)
        {
            try
            {
                WorkflowItems = await WorkflowClientModule.PortalManager.GetWorkflowItems(portalPath);
                HasWorkflowItems = WorkflowItems.Count > 0;

                // Auto-connect happens only when not yet connected, the portal is the active one
                // and it offers exactly one item; two items on the active portal, for example,
                // leave the choice to the user.
                if (!IsConnected && WorkflowItems.Count == 1 && portalPath == WorkflowClientModule.GetActivePortal())
                {
                    SelectedWorkflowItem = WorkflowItems.First();
                    await ConnectToServer();
                }
            }
            catch (Exception e)
            {
                // A failed load leaves an empty, non-null list, so later Count and Where calls on
                // WorkflowItems still work.
                WorkflowItems = new List<PortalWorkflowItem>();
                HasWorkflowItems = false;
                Logger.Log(() => $"Failed to get workflow items from portal: {e.ToString()}", LogLevel.Error, nameof(SetupWorkflowItems));
                DialogHelper.ShowDialog(Resources.Error, Resources.WorkflowItemGetItemsError, MessageType.Error);
            }
        }

        /// <summary>
        /// Preselects a portal and item from saved connection info. The portal is written to the
        /// field through SetProperty instead of the setter, so only the awaited load below runs.
        /// </summary>
        private async Task SetPortalSelectInfo(string portal, string itemId)
        {
            // The items are loaded once here with waiting, so the lookup below sees a filled list.
            SetProperty(ref selectedPortal, portal, () => SelectedPortal);
            await SetupWorkflowItems(portal);
            var workflowItemsWithItemId = WorkflowItems.Where(item => item.ID == itemId);
            // With no match, or with several items sharing the ID, the current selection is left
            // unchanged.
            if (workflowItemsWithItemId.Count() == 1)
            {
                // If there's only one workflow item that matches with item id, that will be the default selection
                SelectedWorkflowItem = workflowItemsWithItemId.First();
            }
        }

        public async Task ConnectToServer()
        {
            // Loading is announced before any work. The success path later sets Normal, and the
            // error paths set Portal or defer to HandleServerError.
            PaneModeChanged(this, new PaneModeChangedEventArgs { PaneMode = PaneMode.Loading });
            try
            {
                string serverUrl = "";

                // Holding either Ctrl key while connecting lets the user enter a server URL in a
                // dialog instead of deriving it from the portal.
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    // The dialog is shown on the UI thread through the dispatcher from inside a
                    // background task. serverUrl is captured by the lambda and filled there, and
                    // the task returns true when the dialog was not confirmed.
                    bool cancelled = await WorkflowBackgroundTask.Run(() =>
                    {
                        var vm = new WorkflowServerConnectionViewModel();
                        // Settings need to happen in the main thread
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            DialogManager.ShowDialog(vm);
                        });

                        // A null DialogResult counts as a cancel, the same as false.
                        if (!vm.DialogResult.HasValue || !vm.DialogResult.Value)
                        {
                            WorkflowClientModule.WorkflowPane.WorkflowPaneMode = PaneMode.Portal;
                            return true;
                        }
                        else
                        {
                            serverUrl = vm.Url;
                            return false;
                        }
                    }, BackgroundProgressor.None, TaskContinuationOptions.None);

                    if (cancelled)
                    {
                        return;
                    }
                }
                else
                {
                    string fullUrl = await WorkflowClientModule.PortalManager.GetWorkflowServerUrl(SelectedPortal);
                    var u = new UriBuilder(fullUrl);
                    if (u.Port == 6443)
                    {
                        u.Port = 13443;
                        u.Path = "/";
                        serverUrl = u.Uri.AbsoluteUri.TrimEnd('/');
                    } 
                    else
                    { 
                        serverUrl = fullUrl;
                    }
                }

                var itemId = SelectedWorkflowItem?.ID;
                // The thrown exception reaches the general handler below, which shows its message
                // and returns the pane to Portal mode.
                if (itemId is null)
                {
                    throw new Exception("Workflow Item is missing item id");
                }

                var connInfo = new WorkflowConnectionInfo(serverUrl, SelectedPortal, itemId);

                // Activation failures are caught here rather than by the outer handlers: the
                // server error handler runs and IsConnected is cleared, so the block below is
                // skipped.
                try
                {
                    await WorkflowClientModule.ActivateConnection(connInfo, true);
                }
                catch (Exception)
                {
                    WorkflowClientModule.WorkflowPane.HandleServerError();
                    this.IsConnected = false;
                }

                // The refresh runs only while IsConnected is true. If it reports Done, the user
                // gets a success notification and the Normal view; otherwise the portal list is
                // reloaded.
                if (IsConnected)
                {
                    if (WorkflowClientModule.WorkflowPane.RefreshPaneAfterPortalConnection() == WorkflowResult.Done)
                    {
                        projectHelper.ShowNotification(Resources.Success, Resources.SuccessPortal, GENERIC_CHECK_ICON);
                        PaneModeChanged(this, new PaneModeChangedEventArgs
                        {
                            PaneMode = PaneMode.Normal
                        });
                        return;
                    }
                    SetupPortals(false);
                }
            }
            catch (WorkflowManagerConnectionException e)
            {
                Logger.Log(() => $"Failed to make connection to Workflow Server: {e.ToString()}", LogLevel.Error, nameof(ConnectToServer));
                // See if we need to login again
                WorkflowClientModule.WorkflowPane.HandleServerError();
            }
            catch (Exception e)
            {
                // Any other failure puts the pane back in Portal mode and shows the exception
                // message appended to the error text.
                PaneModeChanged(this, new PaneModeChangedEventArgs { PaneMode = PaneMode.Portal });

                Logger.Log(() => $"Failed to make connection to Workflow Server: {e.ToString()}", LogLevel.Error, nameof(ConnectToServer));
                DialogHelper.ShowDialog(Resources.Error, Resources.ErrorConnecting + e.Message, MessageType.Error);
            }
        }

        public async Task InitializePortalSelect(WorkflowConnectionInfo connInfo, bool connected)
        {
            // IsConnected is set before SetupPortals, so both the portal reselection and the
            // auto-connect check in SetupWorkflowItems see the new state.
            IsConnected = connected;
            SetupPortals(connected);
            // Without connection info the pane switches to the portal selection view; with it, the
            // saved portal and item are preselected.
            if (connInfo == null) 
            {
                PaneModeChanged(this, new PaneModeChangedEventArgs { PaneMode = PaneMode.Portal });
            } 
            else
            {
                await SetPortalSelectInfo(connInfo.PortalUrl, connInfo.ItemId);                
            }
        }
    }
}
