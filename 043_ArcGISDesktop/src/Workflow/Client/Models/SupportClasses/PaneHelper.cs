/*
 * Opens and closes the framework panes that show a workflow step's external app, identifying each
 * pane by its type plus job and step IDs. Both methods do the pane work through the WPF
 * application dispatcher. ClosePane first checks the workflow server status, showing the user any
 * connection or schema failure before it closes the panes.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Client.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Client.Views;
using System;
using System.Windows;
using OpenAppPaneViewModel = ArcGIS.Desktop.Workflow.Client.Views.OpenAppPaneViewModel;

namespace ArcGIS.Desktop.Workflow.Client.Models.SupportClasses
{
    internal class PaneHelper : IPaneHelper
    {
        public void OpenPane(string paneType, string jobId, string stepId, string url)
        {
            // Dispatcher.Invoke runs the work on the UI thread and blocks the caller until the
            // pane has been created and activated.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CIMView view = CIMViewFactory.CreateOpenAppCIMView(jobId, stepId, url);

                OpenAppPaneViewModel pane = FrameworkApplication.Panes.Create(paneType, view) as OpenAppPaneViewModel;
                pane.Activate();
            });
        }

        public void ClosePane(string paneType, string jobId, string stepId)
        {
            try
            {
                // A false status returns before any pane is closed; a thrown exception is reported
                // or logged below, and the panes are then still closed.
                if (!WorkflowClientModule.ConfigurationManager.CheckStatus())
                    return;
            }
            catch (WorkflowManagerConnectionException)
            {
                var message = Resources.WorkflowServerDisconnectedMessage;

                DialogHelper.ShowDialog(Resources.FailedToFinishStep, message, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error);
                WorkflowClientModule.WorkflowPane.HandleServerError(true);
                WorkflowClientModule.WorkflowPane.HandleStepExecutionMode(jobId);
            }
            catch (SchemaUpgradeRequiredException)
            {
                var message = Resources.WorkflowServerDisconnectedMessage;

                DialogHelper.ShowDialog(Resources.FailedToFinishStep, message, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error);
                WorkflowClientModule.WorkflowPane.HandleUpgradeError();
                WorkflowClientModule.WorkflowPane.HandleStepExecutionMode(jobId);
            }
            catch (Exception ex)
            {
                Logger.Log(() => $"Unable to remove location from job: {ex}", LogLevel.Error);
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Every pane found of this type is marked Closing, but only the one matching both
                // the job and the step ID is closed.
                FrameworkApplication.Panes.Find(paneType).ForEach((Pane p) =>
                {
                    OpenAppPaneViewModel vm = p as OpenAppPaneViewModel;
                    vm.Closing = true;
                    if (vm.JobId == jobId && vm.StepId == stepId)
                    {
                        p.Close();
                    }
                });
            });
        }
    }
}
