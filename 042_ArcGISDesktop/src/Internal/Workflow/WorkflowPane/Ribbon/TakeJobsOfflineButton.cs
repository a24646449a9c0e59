/*
 * Ribbon button that takes the active workflow pane's jobs offline and keeps its enabled state in
 * step with the connection and the user. Update runs at construction, on each connection change
 * and whenever the subscribed configuration manager raises UserUpdated. It disables the button
 * when already offline or when the user lacks the offline privilege. A click runs the pane's
 * command on the UI thread without checking CanExecute.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using System;
using System.Windows;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.Ribbon
{
    internal class TakeJobsOfflineButton : Button
    {
        /// <summary>
        /// Configuration manager whose UserUpdated event already has a handler, compared on each
        /// connection change so the same manager does not get a second handler.
        /// </summary>
        private ConfigurationManager _subscribedManager;

        public TakeJobsOfflineButton()
        {
            try
            {
                // Any exception from this first Update is swallowed so construction continues.
                Update();
            }
            catch { }
            WorkflowModule.Current.ConnectionChanged += (s, e) =>
                {
                    Update();
                    // A UserUpdated handler is added only once per configuration manager.
                    var manager = WorkflowModule.GetManager<ConfigurationManager>(WorkflowModule.Path);
                    if (manager != _subscribedManager)
                    {
                        manager.UserUpdated += (s2, e2) => { Update(); };
                        _subscribedManager = manager;
                    }
                };

            // When already connected, the current manager is subscribed here, and later managers
            // are picked up by the ConnectionChanged handler.
            if (WorkflowModule.IsConnected)
            {
                _subscribedManager = WorkflowModule.GetManager<ConfigurationManager>(WorkflowModule.Path);
                _subscribedManager.UserUpdated += (s, e) => { Update(); };
            }
        }

        protected override void OnClick()
        {
            WorkflowPaneViewModel workflowView = FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel;
            if (workflowView != null)
            {
                Application.Current.Dispatcher.Invoke(() => workflowView.TakeJobsOfflineCommand.Execute(null));
            }
        }

        private void Update()
        {
            if (WorkflowModule.IsOffline)
            {
                Enabled = false;
                DisabledTooltip = Properties.Resources.AlreadyInOfflineMode;
                return;
            }

            // With no workflow pane open, the state from the previous update is kept.
            string path = WorkflowModule.CurrentWorkflowPane?.Path;
            if (String.IsNullOrEmpty(path))
            {
                return;
            }

            UserDetails user = WorkflowModule.GetUser(path);
            // A missing user counts as lacking the privilege.
            if (user == null || !user.HasPrivilege("CanTakeJobsOffline"))
            {
                Enabled = false;
                DisabledTooltip = Properties.Resources.NoTakeJobOfflinePrivilege;
            }
            else
            {
                Enabled = true;
            }
        }
    }
}
