/*
 * Backs a dialog shown when a job's map is closing. The dialog offers to finish the AOI work with
 * or without saving, to suspend the step, to mark it complete, or to cancel. InitializeAsync must
 * run first: it builds the commands and then asks the job view, or failing that the worker pane
 * item, whether suspending and completing are allowed. Each command that decides a step outcome
 * records a StepContinuationAction, and every command sets DialogResult to true so the view
 * closes. Dispose disconnects commands and blocks later initialization.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Internal.Workflow.WorkerPane;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
    internal class MapClosingDialogViewModel : ViewModelBase, IDisposable
    {
        private bool disposed = false;
        /// <summary>
        /// Copied from the job during initialization; decides which action MarkStepCompleteCommand
        /// records.
        /// </summary>
        private bool proceedToNext = false;

        //properties
        public string ProgressMessage { get; set; }

        public bool HasCancel { get; set; }
        public bool IsAOI { get; set; } 

        private bool canSuspendStep = false;
        public bool CanSuspendStep
        {
            get { return canSuspendStep; }
            set { SetProperty(ref canSuspendStep, value, () => CanSuspendStep); }
        }

        private bool canMarkStepComplete = false;
        public bool CanMarkStepComplete
        {
            get { return canMarkStepComplete; }
            set { SetProperty(ref canMarkStepComplete, value, () => CanMarkStepComplete); }
        }

        public StepContinuationAction StepContinuationAction { get; set; }
        public RelayCommand SuspendStepCommand { get; set; }
        public RelayCommand SaveAndCloseCommand { get; set; }
        public RelayCommand CloseCommand { get; set; }
        public RelayCommand MarkStepCompleteCommand { get; set; }
        public RelayCommand CancelCommand { get; set; } 

        //property to tell the view to quit and close
        private bool? dialogResult = null;
        /// <summary>
        /// Every command sets this to true, cancel included, so it only tells the view to close;
        /// StepContinuationAction tells what was chosen.
        /// </summary>
        public bool? DialogResult
        {
            get { return dialogResult; }
            set
            {
                SetProperty(ref dialogResult, value, () => DialogResult);
            }
        }

        public async Task InitializeAsync(string path, string jobID, string message, bool isAOI)
        {
            if (disposed)
                throw new ObjectDisposedException("MapClosingDialogViewModel");

            ProgressMessage = message;
            HasCancel = true;
            this.IsAOI = isAOI;

            // Reset so that a new initialization starts without an earlier choice.
            StepContinuationAction = StepContinuationAction.None;

            SuspendStepCommand = new RelayCommand(() =>
            {
                //Suspend the current step and close
                StepContinuationAction = StepContinuationAction.FinishStep;
                DialogResult = true;
            },
            () => true);

            // The finally block closes the dialog even when saving fails, after the error message
            // has been shown.
            SaveAndCloseCommand = new RelayCommand(
                async () => {try
                                {
                                    //Save changes and close
                                    await WorkflowModule.FinishDefineAOIAsync(true);
                                }
                                catch (Exception ex)
                                {
                                    DialogHelper.ShowDialog(Resources.Error, ex.Message, MessageType.OK);
                                }
                                finally
                                {
                                    DialogResult = true;
                                }
                            }, 
                            () => true);

            CloseCommand = new RelayCommand(
                async () => { try
                             {
                                //Close without saving changes
                                await WorkflowModule.FinishDefineAOIAsync(false);
                             }
                             catch (Exception ex)
                             {
                                DialogHelper.ShowDialog(Resources.Error, ex.Message, MessageType.OK);
                             }
                             finally
                             {
                                DialogResult = true;
                             }
                            }, 
                            () => true);

            // Example: proceedToNext true records FinishStep; false records MarkStepComplete.
            MarkStepCompleteCommand = new RelayCommand(() =>
            {
                if (!proceedToNext)
                {
                    StepContinuationAction = StepContinuationAction.MarkStepComplete;
                }
                else
                    StepContinuationAction = StepContinuationAction.FinishStep;

                DialogResult = true;
            },
            () => true);

            CancelCommand = new RelayCommand(() =>
            {
                StepContinuationAction = StepContinuationAction.None;
                DialogResult = true;
            },
            () => true, true);

            await InitializeInternalAsync(path, jobID);
        }

        /// <summary>
        /// The job view is preferred, and the worker pane item is used only when the view or its
        /// Job is missing; if both are missing, neither suspending nor completing is offered.
        /// </summary>
        private async Task InitializeInternalAsync(string path, string jobID)
        {
            //determine whether to display the suspend button
            JobViewModel jvm = WorkflowModule.Current.FindJobView(path, jobID);
            WorkerPaneItem item = WorkflowModule.FindWorkerDockPane()?.FindWorkerPaneItem(jobID);

            bool isProcNull = (jvm == null || jvm.Job == null);
            if (isProcNull && item == null)
            {
                CanSuspendStep = false;
                CanMarkStepComplete = false;
            }
            else
            {
                Job j = !isProcNull ? jvm.Job : null;

                // All three flags come from the same source chosen above.
                this.proceedToNext = isProcNull ? item.CanProceedToNext : jvm.ProceedToNext;
                bool executing = isProcNull ? item.IsExecuting : jvm.IsExecuting;
                bool canPause = isProcNull ? item.CanPause : jvm.CanPause;

                // Suspend is offered only when the step is executing, can pause and is not set to
                // proceed; for example, executing true, canPause true, proceedToNext false gives
                // true.
                if (!executing || !canPause)
                {
                    CanSuspendStep = false;
            }   
                else if (executing && canPause && proceedToNext)
                {
                    //proceed beyond current step isn't allowed :
                    CanSuspendStep = false;
                }
                else if (executing && canPause && !proceedToNext)
                {
                    CanSuspendStep = true;
                }
                else
                {
                    CanSuspendStep = j?.CanExecuteStep(GetSelectedStep(path, jobID))?.Item1 == true;
                }

                // Completing is offered while an executing step can pause, is refused while it
                // runs without pause, and otherwise depends on the job's CanCompleteStepAsync for
                // the selected step, which counts as false when there is no job.
                if (executing && canPause)
                {
                    CanMarkStepComplete = true;
                }
                else if (executing && !canPause)
                {
                    CanMarkStepComplete = false;
                }
                else
                {
                    var result = j != null ? await j.CanCompleteStepAsync(GetSelectedStep(path, jobID), false) : null;
                    CanMarkStepComplete = result != null && result.Item1;
                }
            }
        }

        /// <summary>
        /// Returns null when there is no job view, no selected tab, or a selected tab that is not a
        /// workflow view.
        /// </summary>
        protected string GetSelectedStep(string path, string jobID)
        {
            JobViewModel jvm = WorkflowModule.Current.FindJobView(path, jobID);
            if (jvm != null && jvm.SelectedTab != null && jvm.SelectedTab.ViewModel is WorkflowViewModel)
            {
                return ((WorkflowViewModel)jvm.SelectedTab.ViewModel).SelectedStep;
            }
            return null;
        }

        #region IDisposable Members

        /// <summary>
        /// Expects InitializeAsync to have built the commands it disconnects.
        /// </summary>
        public void Dispose()
        {
            SuspendStepCommand.Disconnect();
            SuspendStepCommand = null;
            MarkStepCompleteCommand.Disconnect();
            MarkStepCompleteCommand = null;
            CancelCommand.Disconnect();
            CancelCommand = null;
            // A later InitializeAsync then throws ObjectDisposedException.
            disposed = true;
        }

        #endregion
    }
}
