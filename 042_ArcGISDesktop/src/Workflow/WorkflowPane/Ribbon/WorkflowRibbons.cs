/*
 * Ribbon buttons that forward clicks to commands on the active workflow pane's view model. Each
 * click first checks that the active pane is a WorkflowPaneViewModel. Most buttons then check
 * CanExecute and run the command through the UI dispatcher. The close and reopen buttons set a
 * disabled tooltip when their command refuses. The job properties button instead activates a dock
 * pane found by its ID. TakeJobsOfflineButton sets its own Enabled state from offline mode and the
 * user's privilege, and re-evaluates it on connection changes and on user updates from the
 * configuration manager.
 */
using System;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow.Properties;

using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using System.Windows;
using ArcGIS.Desktop.Workflow.Models.Queries;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Workflow.WorkflowPane.Ribbon
{
    internal class DeleteMapButton : Button
    {
        public DeleteMapButton()
            : base()
        {
        }
        protected override void OnClick()
        {
            // If the active pane is any other kind of pane, the click does nothing.
            var workflowView = FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel;
            if (workflowView != null)
            {
                if (workflowView.DeleteMapsCommand.CanExecute(null))
                {
                    // Dispatcher.Invoke is synchronous: the click handler waits until the command
                    // has run on the UI thread.
                    Application.Current.Dispatcher.Invoke((Action)(() => 
                        {
                            workflowView.DeleteMapsCommand.Execute(null);
                        })); 
                }
            }
        }
    }

    internal class DeleteVersionButton : Button
    {
        public DeleteVersionButton()
            : base()
        {
        }
        protected override void OnClick()
        {
            var workflowView = FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel;
            if (workflowView != null)
            {
                if (workflowView.DeleteVersionsCommand.CanExecute(null))
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                      
                        workflowView.DeleteVersionsCommand.Execute(null);
                    }));
                }
            }
        }
    }

    internal class DeleteJobButton : Button
    {
        public DeleteJobButton()
            : base()
        {
        }
        protected override void OnClick()
        {
            var workflowView = FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel;
            if (workflowView != null)
            {
                if (workflowView.DeleteJobsCommand.CanExecute(null))
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        workflowView.DeleteJobsCommand.Execute(null);
                    }));
                }
            }
        }
    }

    internal class CloseJobButton : Button
    {
        public CloseJobButton()
            : base()
        {
        }

        protected override void OnClick()
        {
            var workflowView = FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel;
            if (workflowView != null)
            {
                if (workflowView.CloseJobsCommand.CanExecute(null))
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                   {
                       workflowView.CloseJobsCommand.Execute(null);
                   }));                                       
                }
                else
                {
                    // The button is not disabled here; only the tooltip text used for the disabled
                    // state is set to the job-closed message.
                    DisabledTooltip = Resources.JobClosed;
                }
            }
        }
    }

    internal class OpenJobPropertiesDockPaneButton : Button
	{
		public OpenJobPropertiesDockPaneButton()
			: base()
		{
		}

		protected override void OnClick()
		{
			var workflowView = FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel;
			if (workflowView != null)
			{
				// The dock pane is looked up by its DAML ID and activated only if it is a
				// JobPropertiesDockPaneViewModel. The workflow view itself is used only as a gate.
				var jobPropertiesDockPane = FrameworkApplication.DockPaneManager.Find("esri_workflow_jobPropertiesDockPane") as JobPropertiesDockPaneViewModel;
				if (jobPropertiesDockPane != null)
				{
					jobPropertiesDockPane.Activate();
				}
			}
		}
	}

    internal class BringJobsOnlineButton : Button
    {
        protected override void OnClick()
        {
            var workflowView = FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel;
            if (workflowView != null)
            {
                // Runs the command without a CanExecute check, unlike the delete, close and reopen
                // buttons.
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    workflowView.BringJobsOnlineCommand.Execute(null);
                }));
            }
        }
    }

    internal class ReopenJobButton : Button
    {
        protected override void OnClick()
        {
            var workflowView = FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel;
            if (workflowView != null)
            {
                if (workflowView.ReopenJobsCommand.CanExecute(null))
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        workflowView.ReopenJobsCommand.Execute(null);
                    }));
                }
                else
                {
                    DisabledTooltip = Resources.JobOpen;
                }
            }
        }
    }

    class TakeJobsOfflineButton : Button
    {
        /// <summary>
        /// The ConfigurationManager that already carries this button's UserUpdated handler. It is
        /// compared on each connection change so the same manager is not subscribed twice.
        /// </summary>
        private ConfigurationManager _subscribedManager;

        public TakeJobsOfflineButton()
        {
            try
            {
                // Called before any connection exists. If Update throws, Enabled and the tooltip
                // keep their defaults.
                Update();
            }
            catch
            {
                //Whatever happens here doesn't matter. Stay nice and do nothing
            }

            // Listen for connection changes, so we can refresh connection related data.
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

            // ConnectionChanged only fires for later changes, so a connection that already exists
            // is subscribed to here directly.
            if (WorkflowModule.IsConnected)
            {
                _subscribedManager = WorkflowModule.GetManager<ConfigurationManager>(WorkflowModule.Path);
                _subscribedManager.UserUpdated += (s, e) => { Update(); };
            }
        }

        protected override void OnClick()
        {
            var workflowView = FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel;
            if (workflowView != null)
            {
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    workflowView.TakeJobsOfflineCommand.Execute(null);
                }));
            }
        }

        private void Update()
        {
            // Offline mode wins over privileges: the button is disabled with the offline tooltip
            // and the user is not checked.
            if (WorkflowModule.IsOffline)
            {
                Enabled = false;
                DisabledTooltip = Resources.AlreadyInOfflineMode;
                return;
            }

            // If user does/doesn't have the privilege to take jobs offline, set the button's status accordingly.              
            var path = WorkflowModule.CurrentWorkflowPane?.Path;

            // With no current workflow pane path, Enabled and the tooltip are left unchanged from
            // their previous values.
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            var user = WorkflowModule.GetUser(path);

            // A missing user is treated the same as a user who lacks the CanTakeJobsOffline
            // privilege.
            if (user == null || !user.HasPrivilege("CanTakeJobsOffline"))
            {
                Enabled = false;
                DisabledTooltip = Resources.NoTakeJobOfflinePrivilege;
            }
            else
            {
                Enabled = true;                
            }
        }
    }
    


}
