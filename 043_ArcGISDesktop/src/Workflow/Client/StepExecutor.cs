/*
 * Runs workflow steps requested by step-info messages and keeps each running step so it can later
 * be finished, stopped or dropped. RunStep matches the message subtype to a StepType and its
 * argument object. It then creates a new step instance for that type, validates the arguments, and
 * stores the instance under the (job id, step id) pair before starting it. FinishStep, StopStep
 * and ClearStep look up that pair in the shared concurrent map and remove the entry, so each
 * stored step is finished or stopped at most once through this class.
 */
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Steps;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client
{
    interface IStepExecutor
    {
        Task<RunStatus> RunStep(StepInfoRequiredMessage msg);

        Task<bool> FinishStep(string jobId, string stepId, string comment = "");

        Task<bool> StopStep(string jobId, string stepId, string comment = "");

        void ClearStep(string jobId, string stepId);
    }

    class StepExecutor : IStepExecutor
    {
        /// <summary>
        /// Keyed by (JobId, StepId). Tuple compares its items by value, so a newly built tuple with
        /// the same two strings finds the stored step.
        /// </summary>
        private readonly ConcurrentDictionary<Tuple<string, string>, IStep> stepMap = new ConcurrentDictionary<Tuple<string, string>, IStep>();

        public Task<RunStatus> RunStep(StepInfoRequiredMessage msg)
        {

            StepArgs args;
            StepType stepType;
            IStep step;

            switch (msg)
            {
                case ProMappingStepInfoRequiredMessage proMappingMsg:
                    args = StepArgumentBuilder.ToArgs(proMappingMsg);
                    stepType = StepType.ProMapping;
                    break;

                case DefineLocationStepInfoRequiredMessage defineLocationMsg:
                    args = StepArgumentBuilder.ToArgs(defineLocationMsg);
                    stepType = StepType.DefineLocation;
                    break;

                case OpenAppStepInfoRequiredMessage openAppMsg:
                    args = StepArgumentBuilder.ToArgs(openAppMsg);
                    stepType = StepType.OpenApp;
                    break;

                case ProGPStepInfoRequiredNotificationMessage proGPMsg:
                    args = StepArgumentBuilder.ToArgs(proGPMsg);
                    stepType = StepType.ProGP;
                    break;

                // Any other message subtype, including a plain StepInfoRequiredMessage, is
                // rejected before any step is created.
                default:
                    throw new InvalidStepException(Resources.InvalidStepType);
            }

            Logger.Log(() => $"Processing step of type {stepType}", Logger.Trace, "RunStep");
            step = GetStep(stepType);

            if (!step.ValidateStepArgs(args))
            {
                throw new InvalidStepException(string.Format(Resources.InvalidStepArgs, stepType, args));
            }

            // If the pair is already mapped, TryAdd keeps the existing entry; the new step still
            // runs but is not the one later finished or stopped through this map.
            stepMap.TryAdd(new Tuple<string, string>(msg.JobId, msg.StepId), step);
            return step.RunStep(args);
        }

        public async Task<bool> FinishStep(string jobId, string stepId, string comment = "")
        {
            // The entry is removed before the step's own finish work runs. A false result tells
            // callers such as StepHelper that no step was held here, so they must finish it
            // another way.
            stepMap.TryRemove(new Tuple<string, string>(jobId, stepId), out IStep step);
            if (step != null)
            {
                await step.FinishStep(jobId, stepId, comment);
                return true;
            }

            return false;
        }        

        public async Task<bool> StopStep(string jobId, string stepId, string comment = "")
        {
            stepMap.TryRemove(new Tuple<string, string>(jobId, stepId), out IStep step);
            if (step != null)
            {
                await step.StopStep(jobId, stepId);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Drops the tracked step without calling any of its methods, so no pane or response work
        /// happens.
        /// </summary>
        public void ClearStep(string jobId, string stepId)
        {
            stepMap.TryRemove(new Tuple<string, string>(jobId, stepId), out _);
        }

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
    }
}
