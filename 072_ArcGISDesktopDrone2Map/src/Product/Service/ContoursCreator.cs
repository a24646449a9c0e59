/*
 * Runs one contour-generation job at a time against a drone project and manages the single dialog
 * used to start it. The cancellation token source field doubles as the busy flag:
 * CreateContoursAsync sets it at the start, CancelCreateContours cancels and clears it, and the
 * run's finally block clears it only if it still holds that run's source. The window field is set
 * when ShowCreateContoursWindow opens the dialog and cleared by the Closing handler, which also
 * disposes the view model. A run temporarily enables the contour output type and replaces any
 * existing output of that type. It then adds the new output on a queued task and reports the
 * result through messaging and progress events.
 */
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Product.View;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.Product.Service
{
    internal class ContoursCreator
    {
        private Window _createContoursWindow;
        private CancellationTokenSource _createContoursCancellationTokenSource;

        /// <summary>
        /// True from the start of a run until it ends; it turns false as soon as a cancel is
        /// requested, before the awaited add has returned.
        /// </summary>
        public bool IsCreatingContours => _createContoursCancellationTokenSource != null;

        /// <summary>
        /// Asks the project to stop geoprocessing only when a run is active and not yet cancelled,
        /// and only if the project is a LoggingAndGpSupport. Errors from that request are logged,
        /// not rethrown, so the token is still cancelled.
        /// </summary>
        public void CancelCreateContours(IDroneProject project)
        {
            if (_createContoursCancellationTokenSource != null)
            {
                if (!_createContoursCancellationTokenSource.IsCancellationRequested)
                {
                    try
                    {
                        (project as LoggingAndGpSupport)?.TryCancelGpExecution();
                    }
                    catch (Exception ex)
                    {
                        Drone2MapLogger.Error(ex, nameof(ContoursCreator), nameof(CancelCreateContours), ServiceContracts.ApplicationLoggerType.Main);
                    }
                }
                // Clearing the field right away lets a new run start. The older run's finally
                // block then sees a different source and leaves the field alone.
                _createContoursCancellationTokenSource?.Cancel();
                _createContoursCancellationTokenSource = null;
            }
        }

        internal async Task CreateContoursAsync(IDroneProject project, ContourOutput contoursOutput)
        {
            // A second call while a run is active returns at once, without publishing any message
            // or progress, so runs never overlap.
            if (contoursOutput == null || project == null || _createContoursCancellationTokenSource != null)
            {
                return;
            }
            // Kept in a local so the finally block can tell whether the field still holds this
            // run's source.
            var cancellationTokenSource = _createContoursCancellationTokenSource = new CancellationTokenSource();
            var success = false;
            var addedContourType = false;
            try
            {
                // Matches on Type only. If the type was not enabled, it is enabled here and the
                // flag makes the finally block remove it again.
                bool wasContourEnabledInProject = project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == contoursOutput.Type) != null;
                if (!wasContourEnabledInProject)
                {
                    project.AddEnabledOutputProductType(contoursOutput.AsInfo(), false);
                    addedContourType = true;
                }
                // An existing output of the same type is removed before the new one is added, so
                // this path leaves at most one such output.
                var existingOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == contoursOutput.Type);
                if (existingOutput != null)
                {
                    await project.RemoveOutputAsync(existingOutput, true, false, false, null);
                }
                // Checked after the removal await, since a cancel may arrive during it. Returning
                // here still runs the finally block but skips closing the window and the status
                // message below.
                if (_createContoursCancellationTokenSource?.IsCancellationRequested == true)
                {
                    project.Log(Strings.CreateContoursCancelled, ProjectWorkflowCategory.Product, ProjectLogLevel.Basic, MessageType.Warn);
                    DroneProcessingProgressChangedEvent.Publish(0);
                    return;
                }
                // Handing the token to the output's settings lets the add operation see a later
                // cancel.
                contoursOutput.AddSettingsOverride("CancellationToken", _createContoursCancellationTokenSource.Token);
                // The add runs inside QueuedTask.Run, and only its IsSuccess decides between the
                // success and failure paths below.
                success = await QueuedTask.Run(async () =>
                {
                    return (await project.AddOutputAsync(contoursOutput, true, false, false, true)).IsSuccess;
                });
            }
            catch (Exception ex)
            {
                // A thrown error leaves success false, so the failure message and zero progress
                // are published.
                Drone2MapLogger.Error(ex, nameof(ContoursCreator), nameof(CreateContoursAsync), ServiceContracts.ApplicationLoggerType.Main);
            }
            finally
            {
                // Always cleared, so a failed or thrown run does not block the next one; a newer
                // run's source, started after a cancel, is left alone.
                if (_createContoursCancellationTokenSource == cancellationTokenSource)
                {
                    _createContoursCancellationTokenSource = null;
                }
                // Removed here so a failed or cancelled run also leaves the enabled types as they
                // were.
                if (addedContourType)
                {
                    try
                    {
                        project.RemoveEnabledOutputProductType(contoursOutput.Type, true);
                    }
                    catch (Exception ex)
                    {
                        // Logged rather than thrown, so the window close and status message below
                        // still run.
                        Drone2MapLogger.Error(ex, nameof(ContoursCreator), nameof(CreateContoursAsync), ServiceContracts.ApplicationLoggerType.Main);
                    }
                }
            }
            // Called directly here, whereas CloseCreateContoursWindow marshals the close onto the
            // UI thread.
            _createContoursWindow?.Close();
            // Success saves the project file and sets progress to 100. Failure sets progress to 0.
            // Both messages use MessageType.Info.
            if (success)
            {
                project.SaveProjectFile();
                DroneProjectMessagingEvent.Publish(new DroneProcessingStatusUpdateEventArgs(Strings.SuccessfullyCreatedContours, MessagingIconTypeEnum.Tool, ProjectWorkflowCategory.Product, MessageType.Info, true));
                DroneProcessingProgressChangedEvent.Publish(100);
            }
            else
            {
                DroneProjectMessagingEvent.Publish(new DroneProcessingStatusUpdateEventArgs(Strings.FailedToCreateContours, MessagingIconTypeEnum.Tool, ProjectWorkflowCategory.Product, MessageType.Info, true));
                DroneProcessingProgressChangedEvent.Publish(0);
            }
        }

        /// <summary>
        /// The Closing handler that follows the close disposes the view model and clears the field.
        /// </summary>
        internal void CloseCreateContoursWindow()
        {
            if (_createContoursWindow != null)
            {
                Drone2MapModule.RunOnUIThread(() =>
                {
                    _createContoursWindow.Close();
                });
            }
        }

        /// <summary>
        /// Reads the window's DataContext on the UI thread. Returns false when there is no window,
        /// no view model or no source.
        /// </summary>
        internal bool IsCurrentWindowsDemContoursSource(ProjectProductTypeEnum type)
        {
            return Drone2MapModule.RunOnUIThread(() =>
            {
                var model = _createContoursWindow?.DataContext as CreateContoursViewModel;
                return model?.ContourSource != null && model.ContourSource.Type == type;
            });
        }

        /// <summary>
        /// Reuses one window. With no window or no DataContext, a new view model and dialog are
        /// created; otherwise the existing model is re-initialized and the window is restored,
        /// shown and focused. A window whose DataContext is not a CreateContoursViewModel is left
        /// as it is.
        /// </summary>
        internal void ShowCreateContoursWindow(IDroneProject project, IDemContoursSource contoursSource)
        {
            var model = _createContoursWindow?.DataContext as CreateContoursViewModel;
            if (_createContoursWindow?.DataContext == null)
            {
                var viewModel = new CreateContoursViewModel();
                viewModel.Initialize(project, contoursSource);
                _createContoursWindow = DialogManager.Show(viewModel, null, null);
                viewModel.CloseAction = () => _createContoursWindow?.Close();
                // Subscribing here makes the field reset whenever the user or code closes the
                // dialog.
                _createContoursWindow.Closing += CreateContoursWindowClosing;
            }
            else if (model != null)
            {
                model.Initialize(project, contoursSource);
                if (_createContoursWindow.WindowState == WindowState.Minimized)
                {
                    _createContoursWindow.WindowState = WindowState.Normal;
                }
                _createContoursWindow.Show();
                _createContoursWindow.Focus();
            }
        }

        /// <summary>
        /// The close is never vetoed. Clearing the field makes the next ShowCreateContoursWindow
        /// build a fresh window and view model.
        /// </summary>
        private void CreateContoursWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            (_createContoursWindow?.DataContext as IDisposable)?.Dispose();
            _createContoursWindow = null;
        }
    }
}
