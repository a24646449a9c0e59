using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using System;

namespace ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane
{
    /// <summary>
    /// Holds button enablement and disabled-reason tooltips for one step card. UpdateUIElements
    /// recomputes them from state, assignment and holds.
    /// </summary>
    internal class ExecutionViewModel : ViewModelBase
    {
        private bool hasCurrentSteps;

        private string executingText;

        private string startDisabledTooltip;

        private string finishDisabledTooltip;

        private bool showResume = false;     // Shows the restart button (if false, shows the start button)

        private bool canFinish = false;

        private bool canStart = false;		//The start button can be clicked

        private bool stepCanFinish = true;

        private bool showProceed = false;

        private bool isExecuting = false;

        private bool isAssignedJobRunning = false;

        private bool canCancel = false;

        private bool canPause = false;

        private bool canSkip = false;

        private readonly User currentUser;

        public ExecutionViewModel(bool hasCurrentSteps, bool canSkip, User currentUser)
        {
            this.hasCurrentSteps = hasCurrentSteps;
            this.currentUser = currentUser;

            // With no current steps the job counts as closed. These tooltips last until
            // UpdateUIElements overwrites them.
            if (!hasCurrentSteps)
            {
                StartDisabledTooltip = Resources.StartStepDisabledClosed; // "Job is closed"
                FinishDisabledTooltip = Resources.FinishStepDisabledClosed; // "Job is closed"
            }

            CanSkip = canSkip;
        }

        /// <summary>Gets or sets the Executing step text</summary>
        public string ExecutingText
        {
            get => executingText;
            set => SetProperty(ref executingText, value, () => ExecutingText);
        }

        public string StartDisabledTooltip
        {
            get => startDisabledTooltip;
            set => SetProperty(ref startDisabledTooltip, value, () => StartDisabledTooltip);
        }

        public string FinishDisabledTooltip
        {
            get => finishDisabledTooltip;
            set => SetProperty(ref finishDisabledTooltip, value, () => FinishDisabledTooltip);
        }

        public bool ShowResume
        {
            get => showResume;
            set => SetProperty(ref showResume, value, () => ShowResume);
        }

        public bool CanFinish
        {
            get => canFinish;
            set => SetProperty(ref canFinish, value, () => CanFinish);
        }

        public bool CanStart
        {
            get => canStart;
            set => SetProperty(ref canStart, value, () => CanStart);
        }

        public bool ShowProceed
        {
            get => showProceed;
            set => SetProperty(ref showProceed, value, () => ShowProceed);
        }

        /// <summary>Flags if the step is being executed.</summary>
        public bool IsExecuting
        {
            get => isExecuting;
            set => SetProperty(ref isExecuting, value, () => IsExecuting);
        }

        /// <summary>Flags if the assigned job is running.</summary>
        public bool IsAssignedJobRunning
        {
            get => isAssignedJobRunning;
            set => SetProperty(ref isAssignedJobRunning, value, () => IsAssignedJobRunning);
        }

        public bool CanCancel
        {
            get => canCancel;
            set => SetProperty(ref canCancel, value, () => CanCancel);
        }

        public bool CanPause
        {
            get => canPause;
            set => SetProperty(ref canPause, value, () => CanPause);
        }

        public bool CanSkip
        {
            get => canSkip;
            set => SetProperty(ref canSkip, value, () => CanSkip);
        }

        public bool StepCanFinish
        {
            get => stepCanFinish;
            set => SetProperty(ref stepCanFinish, value, () => StepCanFinish);
        }

        /// <summary>Updates the UI elements.</summary>
        internal void UpdateUIElements(string assignedTo, AssignedType assignedType, StepExecutionState executionState, 
			bool isHeld, bool isScheduledHold, DateTime? scheduledHoldRelease)
        {
			// Paused and Stopped count as not executing.
			IsExecuting = executionState == StepExecutionState.Starting
						|| executionState == StepExecutionState.Running
						|| executionState == StepExecutionState.Stopping
						|| executionState == StepExecutionState.StepInfoRequired;

			// Flag if step is assigned to current user
			bool isAssigned = assignedTo?.Equals(currentUser.Username, StringComparison.CurrentCultureIgnoreCase) ?? false;

            // isAssigned compares usernames ignoring case under the current culture; a null
            // assignee is never assigned.
            IsAssignedJobRunning = executionState == StepExecutionState.Running
                                        && isAssigned;

            // Reset so a reason from an earlier call does not linger once the step becomes
            // startable.
            StartDisabledTooltip = null;
			// All three must hold. For example, an unassigned, unheld, idle step is startable by a
			// user with jobAssignAny.
			CanStart = !IsExecuting && 
						(isAssigned || this.CanReassignStep(currentUser, assignedType, assignedTo)) && 
						!isHeld;

			// If no one is assigned to this step
			if (!isExecuting && !isAssigned)
			{
				if (!this.CanReassignStep(currentUser, assignedType, assignedTo))
				{
					// Only set if we're not executing a step else the message will be confusing to the user - showing they can start the step, but once a step has started it doesn't matter
					StartDisabledTooltip = Resources.StartStepDisabledNotAssigned; // "This step is assigned to another user"
				}
			}

			// Reset for the same reason as the start tooltip.
			FinishDisabledTooltip = null;

            if (isAssigned)
			{
                // In these states the assigned user can always finish.
                if (StepExecutionState.Running == executionState
                    || StepExecutionState.Stopped == executionState
                    || StepExecutionState.Paused == executionState
                    || StepExecutionState.StepInfoRequired == executionState)
                {
                    CanFinish = true;
                }
                else
                {
                    // In any other state, finishing is allowed only when skipping is.
                    CanFinish = CanSkip;
                    if( !CanFinish)
                    {
                        FinishDisabledTooltip = Resources.FinishStepDisabledNotStarted; // "Step is not Running or Pending"
                    }
                }
			}
			else
			{
				FinishDisabledTooltip = Resources.FinishStepDisabledNotAssigned; // "This step is not assigned to you"
				CanCancel = false;
				CanPause = false;
			}

			// Runs after the rules above, so a hold overrides their start/finish results and
			// tooltips. For example, an assigned Stopped step gets CanFinish true above, then
			// false here if held. A hold has no effect while executing.
			if (!isExecuting && isHeld)
			{
				CanStart = false;
				CanFinish = false;
				StartDisabledTooltip = isScheduledHold
					? String.Format(Resources.ScheduledHoldMessage, scheduledHoldRelease.Value.ToLocalTime())
					: Resources.StepHoldMessage;
				FinishDisabledTooltip = isScheduledHold
					? String.Format(Resources.ScheduledHoldMessage, scheduledHoldRelease.Value.ToLocalTime())
					: Resources.StepHoldMessage;
			}

            // Proceed is shown only while the step is in StepInfoRequired.
            ShowProceed = executionState == StepExecutionState.StepInfoRequired;
        }

        /// <summary>Flags if the step can be reassigned by this user.</summary>
        /// <remarks>
        /// If step assigned to group, must have jobAssignGroup privilege
        /// and user must be in that group.
        /// Ownership is not considered.
        /// </remarks> 
        internal bool CanReassignStep(User user, AssignedType assignedType, string assignedTo)
        {
            // Order matters: jobAssignAny is checked before the empty-assignee test, so only such
            // a user can take an unassigned step.
            if (user == null)
                return false;

            if (user.HasPrivilege("jobAssignAny"))
                return true;

            if (string.IsNullOrEmpty(assignedTo))
                return false;

            // Checked before jobAssignIndividual, so a user holding both gets these rules. A null
            // lookup table yields false.
            if (user.HasPrivilege("jobAssignGroup"))
            {
                // User can change user if it's assigned user is in the user's group,
                // or to a group the user is a member of
                if (assignedType == AssignedType.Group)
                    return WorkflowClientModule.ConfigurationManager.GetAssignableGroups()?.ContainsKey(assignedTo) ?? false;
                else if (assignedType == AssignedType.User)
                    return WorkflowClientModule.ConfigurationManager.GetAssignableUsers()?.ContainsKey(assignedTo) ?? false;

            }
            else if (user.HasPrivilege("jobAssignIndividual"))
            {
                // User can only reassign to a group - not a user
                if (assignedType == AssignedType.Group)
                    return WorkflowClientModule.ConfigurationManager.GetAssignableGroups()?.ContainsKey(assignedTo) ?? false;
            }
            // Reached for any other assigned type or privilege set.
            return false;
        }

    }
}
