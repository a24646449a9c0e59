/*
 * Turns a step-info message into typed step arguments, creates a fresh step of the matching kind,
 * validates the arguments and runs it, keeping the step in a concurrent map keyed by job and step
 * id. Finish, stop and deactivate remove the entry first, so a second call for the same pair finds
 * nothing and returns false. When finish or stop throws one of three retry or cancellation
 * exceptions, the step is put back so the same instance, with its state, can be called again;
 * deactivate does this for any exception and returns false instead of throwing. ClearStep drops an
 * entry without calling the step.
 */
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using ArcGIS.Desktop.Workflow.Client.Steps;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
    internal class StepExecutor : IStepExecutor
    {
        /// <summary>
        /// Each value is the step instance that ran for its (jobId, stepId) pair, so per-run state
        /// lives until the pair is finished, stopped, deactivated or cleared.
        /// </summary>
        private readonly ConcurrentDictionary<(string jobId, string stepId), IStep> stepMap = new ConcurrentDictionary<(string jobId, string stepId), IStep>();

        #region IStepExecutor Members

        public Task<RunStatus> RunStep(StepInfoRequiredMessage msg)
        {
            StepArgs stepArgs;
            StepType stepType;
            // The message type picks both the builder overload and the step kind; any other
            // message type throws before a step is created.
            switch (msg)
            {
                case OpenProProjectItemsStepInfoRequiredMessage proMapMsg:
                    stepArgs = StepArgumentBuilder.ToArgs(proMapMsg);
                    stepType = StepType.ProMapping;
                    break;
                case DefineLocationStepInfoRequiredMessage defMapMsg:
                    stepArgs = StepArgumentBuilder.ToArgs(defMapMsg);
                    stepType = StepType.DefineLocation;
                    break;
                case OpenAppStepInfoRequiredMessage openAppMsg:
                    stepArgs = StepArgumentBuilder.ToArgs(openAppMsg);
                    stepType = StepType.OpenApp;
                    break;
                case ProGPStepInfoRequiredMessage proGpMsg:
                    stepArgs = StepArgumentBuilder.ToArgs(proGpMsg);
                    stepType = StepType.ProGP;
                    break;
                default:
                    throw new InvalidStepException(Resources.InvalidStepType);
            }

            Logger.Log(() => $"Processing step of type {stepType}");

            var step = GetStep(stepType);

            if (!step.ValidateStepArgs(stepArgs))
            {
                throw new InvalidStepException(string.Format(Resources.InvalidStepArgs, stepType, stepArgs));
            }
            // TryAdd keeps an existing entry for the same pair, so when a pair is run again while
            // still stored, the earlier instance stays in the map while the new one runs.
            stepMap.TryAdd((msg.JobId, msg.StepId), step);
            // The entry is stored before the run completes, so it exists even when the step
            // returns Cancel or Error.
            return step.RunStep(stepArgs);
        }

        public async Task<bool> FinishStep(string jobId, string stepId, string comment = "")
        {
            // Removing before the call means a concurrent finish or stop for the same pair gets no
            // step and returns false instead of reaching the same instance.
            stepMap.TryRemove((jobId, stepId), out IStep step);
            if (step != null)
            {
                try
                {
                    await step.FinishStep(jobId, stepId, comment);
                    return true;
                }
                catch (JobExecutionAllowRetryException ex)
                {
                    Logger.Log(() => $"Exception finishing job {jobId}, step {stepId}: " + ex.ToString());
                    // Re-adding fails only if another step was stored for the pair in the
                    // meantime; that is logged and the exception still propagates.
                    if (!stepMap.TryAdd((jobId, stepId), step))
                    {
                        Logger.Log(() => $"Unable to add job {jobId}, step {stepId} back to stepMap");
                    };
                    throw;
                }
                catch (JobLocationAllowRetryException ex)
                {
                    if (!stepMap.TryAdd((jobId, stepId), step))
                    {
                        Logger.Log(() => $"Unable to add job {jobId}, step {stepId} back to stepMap");
                    };
                    throw ex;
                }
                catch (JobExecutionCancelledException ex)
                {
                    if (!stepMap.TryAdd((jobId, stepId), step))
                    {
                        Logger.Log(() => $"Unable to add job {jobId}, step {stepId} back to stepMap");
                    };
                    throw ex;
                }
            }
            // No stored step for the pair, for example one already finished or cleared.
            return false;
        }

        /// <summary>
        /// Same remove, call and restore pattern as FinishStep, but calls the step's StopStep.
        /// </summary>
        public async Task<bool> StopStep(string jobId, string stepId, string comment = "")
        {
            stepMap.TryRemove((jobId, stepId), out IStep step);
            if (step != null)
            {
                try
                {
                    await step.StopStep(jobId, stepId);
                    return true;
                }
                catch (JobExecutionAllowRetryException ex)
                {
                    Logger.Log(() => $"Exception stopping job {jobId}, step {stepId}: " + ex.ToString());
                    if (!stepMap.TryAdd((jobId, stepId), step))
                    {
                        Logger.Log(() => $"Unable to add job {jobId}, step {stepId} back to stepMap");
                    };
                    throw;
                }
                catch (JobLocationAllowRetryException ex)
                {
                    if (!stepMap.TryAdd((jobId, stepId), step))
                    {
                        Logger.Log(() => $"Unable to add job {jobId}, step {stepId} back to stepMap");
                    };
                    throw ex;
                }
                catch (JobExecutionCancelledException ex)
                {
                    if (!stepMap.TryAdd((jobId, stepId), step))
                    {
                        Logger.Log(() => $"Unable to add job {jobId}, step {stepId} back to stepMap");
                    };
                    throw ex;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike finish and stop, every exception is caught and reported as false after the entry
        /// is restored.
        /// </summary>
        public async Task<bool> DeactivateStep(string jobId, string stepId)
        {
            stepMap.TryRemove((jobId, stepId), out IStep step);
            if (step != null)
            {
                try
                {
                    await step.DeactivateStep(jobId, stepId);
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Log(() => $"Exception deactivating job {jobId}, step {stepId}: " + ex.ToString());
                    if (!stepMap.TryAdd((jobId, stepId), step))
                    {
                        Logger.Log(() => $"Unable to add job {jobId}, step {stepId} back to stepMap");
                    };
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// No closing or service message happens, since the step itself is not called.
        /// </summary>
        public void ClearStep(string jobId, string stepId)
        {
            stepMap.TryRemove((jobId, stepId), out _);
        }

        #endregion IStepExecutor Members

        #region Private methods

        /// <summary>
        /// Each call returns a new instance, so runs of different job and step pairs share no step
        /// state.
        /// </summary>
        private IStep GetStep(StepType stepType)
        {
            switch (stepType)
            {
                case StepType.ProMapping:
                    return new ProMappingStep();
                case StepType.DefineLocation:
                    return new DefineLocationStep();
                case StepType.OpenApp:
                    return new OpenAppStep();
                case StepType.ProGP:
                    return new ProGPStep();
                default:
                    throw new InvalidStepException(Resources.InvalidStepType);
            }
        }

        #endregion Private methods
    }
}
