/*
 * Holds the bindable state of one job step shown on a job card: hold flags, assignment, execution
 * state and mode, label text, and one content view model per step kind. Each setter raises a
 * property change through PropertyChangedBase. Setting ExecutionState or AssignedToUsername pushes
 * the current assignment, hold and execution values into the owned ExecutionViewModel, which
 * recomputes which buttons and tooltips apply. Setting a hold or dependency flag to true also
 * fills the card label.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Steps;
using ArcGIS.Desktop.Workflow.Client.Steps.AddAttachment;
using ArcGIS.Desktop.Workflow.Client.Steps.Question;
using ArcGIS.Desktop.Workflow.Client.Steps.UpdateProperties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Windows.Controls;
using static System.Net.Mime.MediaTypeNames;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
	/// <summary>
	/// Business logic for a Step
	/// </summary>
	/// <remarks>
	/// Application code should not reference this class as it is an implementation of the UI - use the StepCacheData.
	/// </remarks>
	class JobCardStep : PropertyChangedBase
	{
        /// <summary>A reference to the parent JobCardViewModel.</summary>
        private readonly WeakReference<JobCardViewModel> parentWR;

		/// <summary>
		/// Hold flags reach ExecVM only when ExecutionState or AssignedToUsername is next set. They
		/// must be set before those two properties for the button states to reflect them.
		/// </summary>
		private bool isHeld = false;
		private bool isManualHold = false;
		private bool isDependency = false;
		private bool isScheduledHold = false;
		/// <summary>
		/// Must have a value whenever isHeld and isScheduledHold are both true and the step is not
		/// executing, because UpdateUIElements then reads its Value to format the hold tooltips.
		/// </summary>
		private DateTime? scheduledHoldRelease = null;

        /// <summary>Information related to this step's execution.</summary>
        private ExecutionViewModel execVM; 

        StepExecutionMode executionMode = StepExecutionMode.None;

        /// <summary>ArcGISWorkflowManager.Model.StepInfoRequiredMessage that was displayed - used to reset it.</summary>
        public StepInfoRequiredMessage cachedData;

		string stepId;

        StepExecutionState executionState;

        bool displayLabel = false;
		string cardLabel;
        LabelType cardLabelType;
		string stepName;
		AssignedType assignedType;
		string assignedTo;
		string assignedToUsername;
		string assignmentThumbnail;
		string assignmentInitials;
		string stepMsg;
		long lastMessageTime;

        /// <summary>
        /// The question, manual, open-app, Survey123, Pro mapping and define-location view models
        /// start as default instances. The attachment and update-properties view models start null
        /// until a caller assigns them.
        /// </summary>
        private QuestionContentViewModel stepQuestion = new QuestionContentViewModel("", new List<QuestionStepAnswer>(), null);
        private AddAttachmentContentViewModel stepAddAttachment;
        private UpdatePropertiesContentViewModel stepPropertyDetails;
		private StepViewModelBase stepManual = new StepViewModelBase(null, null, false, false);
        private StepViewModelBase stepOpenApp = new StepViewModelBase(null);
        private StepViewModelBase stepSurvey123 = new StepViewModelBase(null);
        private StepViewModelBase stepProMapping = new StepViewModelBase(null);
        private StepViewModelBase stepDefineLocation = new StepViewModelBase(null, null, false, false);

        /// <summary>Ctor</summary>
        public JobCardStep(JobCardViewModel parent, bool canSkip)
        {
            // Keeps only a weak reference, so the step does not hold its parent JobCardViewModel
            // alive. The constructor reads the parent directly, so parent must not be null.
            parentWR = new WeakReference<JobCardViewModel>(parent);

			// False when CurrentSteps is null or empty; ExecutionViewModel then starts with the
			// closed-job tooltips for start and finish.
			bool hasCurrentSteps = parent.CurrentSteps != null && parent.CurrentSteps.Count > 0;
			execVM = new ExecutionViewModel(hasCurrentSteps, canSkip);
        }

        /// <summary>Flags if the step is held - manually or automatically.</summary>
        public bool IsHeld
		{
			get => isHeld;
			set => SetProperty(ref isHeld, value, () => IsHeld);
        }

        /// <summary>Flags if it is manually held.</summary>
        public bool IsManualHold
		{
			get => isManualHold;
			// SetCardLabel runs on every assignment, even when the value is unchanged. Only a true
			// value alters the label, and the last true flag set decides CardLabelType.
			set { SetProperty(ref isManualHold, value, () => IsManualHold);
                SetCardLabel(isManualHold, LabelType.Hold);
            }
        }

        /// <summary>Flags if the state is a result of a dependency on other steps.</summary>
        public bool IsDependency
		{
			get => isDependency;
			set { SetProperty(ref isDependency, value, () => IsDependency);
                SetCardLabel(isDependency, LabelType.Dependency);
            }
        }

        /// <summary>Flags if the step hold is scheduled to be released at a set time.</summary>
        public bool IsScheduledHold
		{
			get => isScheduledHold;
			set { SetProperty(ref isScheduledHold, value, () => IsScheduledHold);
                SetCardLabel(isScheduledHold, LabelType.ScheduledHold);
            }
        }

        /// <summary>Set when step is on a scheduled hold; holds the UTC date that the hold will be released.</summary>
        public DateTime? ScheduledHoldRelease
		{
			get => scheduledHoldRelease;
			set { SetProperty(ref scheduledHoldRelease, value, () => ScheduledHoldRelease);
                // ScheduleHoldReleaseTooltip is computed from this value, so its change is raised
                // here too, keeping tooltip bindings current.
                this.NotifyPropertyChanged(() => ScheduleHoldReleaseTooltip);
            }
        }

        /// <summary>Gets the tooltip to display if the scheduled hold has a scheduled date. Null if no scheduled hold.</summary>
        public string ScheduleHoldReleaseTooltip
        { 
            // Formats the release time after converting it to local time; returns null whenever no
            // release time is set, whatever IsScheduledHold says.
            get => ScheduledHoldRelease.HasValue
                ? String.Format(Resources.ScheduledHoldMessage, ScheduledHoldRelease.Value.ToLocalTime())
                : null;
        }

        public ExecutionViewModel ExecVM
        {
            // Read-only: the ExecutionViewModel created in the constructor serves the step for its
            // whole life.
            get => execVM;
        }

        #region Update Properties

        /// <summary>The step identifier.</summary>
        public string StepId
		{
			get => stepId;
			set => SetProperty(ref stepId, value, () => StepId);
        }

        public StepExecutionState ExecutionState 
		{
			get => executionState;
			set {
                SetProperty(ref executionState, value, () => ExecutionState);
                // Recomputes the button states. Example: Running, assigned to the current user and
                // not held gives IsExecuting true, CanStart false, CanFinish true,
                // IsAssignedJobRunning true and ShowProceed false. StepInfoRequired gives the
                // same, except that IsAssignedJobRunning is false and ShowProceed is true.
                ExecVM.UpdateUIElements(AssignedToUsername, AssignedType, value, IsHeld, IsScheduledHold, ScheduledHoldRelease); 
			}
        }

		public StepExecutionMode ExecutionMode
		{
			get => executionMode;
			set => SetProperty(ref executionMode, value, () => ExecutionMode);
        }

		public bool DisplayLabel
        {
            get => displayLabel;
            set => SetProperty(ref displayLabel, value, () => DisplayLabel);
        }

        public string CardLabel
		{
			get => cardLabel;
            set => SetProperty(ref cardLabel, value, () => CardLabel);
        }

        public LabelType CardLabelType
        {
            get => cardLabelType;
            set => SetProperty(ref cardLabelType, value, () => CardLabelType);
        }

        public string StepName
		{
			get => stepName;
			set => SetProperty(ref stepName, value, () => StepName);
        }

        public AssignedType AssignedType
		{
			get => assignedType;
			// Read by UpdateUIElements for the reassignment rules but does not trigger it, so set
			// it before AssignedToUsername or ExecutionState.
			set => SetProperty(ref assignedType, value, () => AssignedType);
        }

		public string AssignedTo
		{
			get => assignedTo;
			set => SetProperty(ref assignedTo, value, () => AssignedTo);
        }

		public string AssignedToUsername
		{
			get => assignedToUsername;
			set { SetProperty(ref assignedToUsername, value, () => AssignedToUsername);
                // The new username is compared case-insensitively with the current user's name. A
                // null username counts as not assigned, which sets the finish-disabled tooltip and
                // clears CanCancel and CanPause.
                ExecVM.UpdateUIElements(value, AssignedType, ExecutionState, IsHeld, IsScheduledHold, ScheduledHoldRelease);
            }
        }

        public string AssignmentThumbnail
		{
			get => assignmentThumbnail;
			set => SetProperty(ref assignmentThumbnail, value, () => AssignmentThumbnail);
        }

        public string AssignmentInitials
		{
			get => assignmentInitials;
			set => SetProperty(ref assignmentInitials, value, () => AssignmentInitials);
        }

        public string Message
		{
			get => stepMsg;
			set => SetProperty(ref stepMsg, value, () => Message);
		}

		public long LastMessageTime
		{
			get => lastMessageTime;
			set => SetProperty(ref lastMessageTime, value, () => LastMessageTime);
        }

		public QuestionContentViewModel StepQuestion
		{
			get => stepQuestion;
            set => SetProperty(ref stepQuestion, value, () => StepQuestion);
        }

		public StepViewModelBase StepManual
		{
			get => stepManual;
			set => SetProperty(ref stepManual, value, () => StepManual);
        }

        public StepViewModelBase StepOpenApp 
		{
			get => stepOpenApp;
			set => SetProperty(ref stepOpenApp, value, () => StepOpenApp);
        }

        public StepViewModelBase StepSurvey123 
		{
			get => stepSurvey123; 
			set => SetProperty(ref stepSurvey123, value, () => StepSurvey123);
        }

        public StepViewModelBase StepProMapping 
		{
			get => stepProMapping;
			set => SetProperty(ref stepProMapping, value, () => StepProMapping);
        }

        public StepViewModelBase StepDefineLocation 
		{
			get => stepDefineLocation;
			set => SetProperty(ref stepDefineLocation, value, () => StepDefineLocation);
        }

        public AddAttachmentContentViewModel StepAddAttachment
		{
            get => stepAddAttachment;
			set => SetProperty(ref stepAddAttachment, value, () => StepAddAttachment);
        }

        public UpdatePropertiesContentViewModel StepPropertyDetails 
		{ 
			get => stepPropertyDetails;
			set => SetProperty(ref stepPropertyDetails, value, () => StepPropertyDetails);
        }

        #endregion

        /// <summary>Sets the card label and card label type from the given values.</summary>
        private void SetCardLabel(bool isSet, LabelType label)
        {
            // Every label kind shows the same StepOnHold text; only CardLabelType differs. A false
            // flag returns without touching the label, so DisplayLabel is never reset here.
            if (isSet)
            {
                DisplayLabel = true;
                CardLabel = Resources.StepOnHold;
                CardLabelType = label;
            }
        }
    }
}
