/*
 * Holds the display state of one workflow step on a job card and raises a change notification
 * through SetProperty whenever a bound value is set. Assigning IsManualHold, IsDependency or
 * IsScheduledHold passes the new flag to SetCardLabel, which can switch the card's label on.
 * Assigning ExecutionState or AssignedToUsername passes the current assignment, state and hold
 * values to the ExecutionViewModel built in the constructor. The hold setters do not call ExecVM,
 * so hold values should be set before ExecutionState or AssignedToUsername if ExecVM is to see
 * them at once.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps.AddAttachment;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps.AdvancedAssignment;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps.Question;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps.UpdateProperties;
using ArcGIS.Desktop.Workflow.Client.WorkflowPane;

namespace ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane
{
	internal class JobCardStep : PropertyChangedBase
	{
		/// <summary>
		/// Held weakly, so this step does not keep its parent card alive.
		/// </summary>
		private readonly WeakReference<JobCardViewModel> parentWR;
		private bool isHeld = false;
		private bool isManualHold = false;
		private bool isDependency = false;
		private bool isScheduledHold = false;
		private DateTime? scheduledHoldRelease = null;
		private ExecutionViewModel execVM = null;
		/// <summary>
		/// A plain public field, so assigning it raises no change notification.
		/// </summary>
		public StepInfoRequiredMessage cachedData = null;

		private string stepId = null;
		private StepExecutionState executionState = StepExecutionState.Pending;
		private StepExecutionMode executionMode = StepExecutionMode.None;
		private bool displayLabel = false;
		private string cardLabel = null;
		private string cardLabelTooltip = null;
		private LabelType cardLabelType = LabelType.None;
		private string stepName = null;
		private AssignedType assignedType = AssignedType.Group;
		private string assignedTo = null;
		private string assignedToUsername = null;
		private string assignmentThumbnail = null;
		private string assignmentInitials = null;

		private string stepMsg = null;
		private long lastMessageTime = 0;

		/// <summary>
		/// Built from null and empty values with an empty answer list, so bindings find a non-null
		/// object before step data arrives; the advanced assignment, attachment and property
		/// details models start null instead.
		/// </summary>
		private QuestionContentViewModel stepQuestion = new(null, "", new List<QuestionStepAnswer>(0), null, null);
		private AdvancedAssignmentContentViewModel stepAdvancedAssignment = null;
		private AddAttachmentContentViewModel stepAddAttachment = null;
		/// <summary>
		/// Each generic step model starts non-null, built from three null strings.
		/// </summary>
		private StepViewModelBase stepManual = new((string)null, (string)null, (string)null);
		private StepViewModelBase stepOpenApp = new((string)null, (string)null, (string)null);
		private StepViewModelBase stepSurvey123 = new((string)null, (string)null, (string)null);
		private StepViewModelBase stepProMapping = new((string)null, (string)null, (string)null);
		private StepViewModelBase stepDefineLocation = new((string)null, (string)null, (string)null);
		private UpdatePropertiesContentViewModel stepPropertyDetails = null;


		public JobCardStep(JobCardViewModel parent, bool canSkip, User currentUser)
		{
			parentWR = new(parent);
			// Read once here; for example, a null or empty CurrentSteps gives false. ExecVM keeps
			// that value, so later changes to the parent's CurrentSteps do not reach it.
			var hasParallelSteps = parent.CurrentSteps != null && parent.CurrentSteps.Count > 0;
			execVM = new(hasParallelSteps, canSkip, currentUser);
		}

		public bool IsHeld
		{
			get => isHeld;
			set => SetProperty(ref isHeld, value, () => IsHeld);
		}

		public bool IsManualHold
		{
			get => isManualHold;
			set
			{
				SetProperty(ref isManualHold, value, () => IsManualHold);
				SetCardLabel(isManualHold, LabelType.Hold);
			}
		}

		public bool IsDependency
		{
			get => isDependency;
			set
			{
				SetProperty(ref isDependency, value, () => IsDependency);
				SetCardLabel(isDependency, LabelType.Dependency);
			}
		}

		public bool IsScheduledHold
		{
			get => isScheduledHold;
			set
			{
				SetProperty(ref isScheduledHold, value, () => IsScheduledHold);
				SetCardLabel(isScheduledHold, LabelType.ScheduledHold);
			}
		}

		public DateTime? ScheduledHoldRelease
		{
			get => scheduledHoldRelease;
			set
			{
				SetProperty(ref scheduledHoldRelease, value, () => ScheduledHoldRelease);
				// The tooltip is computed from ScheduledHoldRelease and has no setter of its own,
				// so its change must be raised here for bindings to refresh.
				NotifyPropertyChanged(() => ScheduleHoldReleaseTooltip);
			}
		}

		/// <summary>
		/// Returns an empty string when ScheduledHoldRelease holds no time; the
		/// stored time is turned into local time for display.
		/// </summary>
		public string ScheduleHoldReleaseTooltip => ScheduledHoldRelease.HasValue ? string.Format(Resources.ScheduledHoldMessage, ScheduledHoldRelease.Value.ToLocalTime()) : string.Empty;

		/// <summary>
		/// Read-only; the ExecutionViewModel created in the constructor is used for the whole life
		/// of the step.
		/// </summary>
		public ExecutionViewModel ExecVM
		{
			get => execVM;
		}

		public string StepId
		{
			get => stepId;
			set => SetProperty(ref stepId, value, () => StepId);
		}

		public StepExecutionState ExecutionState
		{
			get => executionState;
			set
			{
				SetProperty(ref executionState, value, () => ExecutionState);
				// Runs on every assignment, even when SetProperty finds the value unchanged. It
				// passes the hold values as they stand now, so a hold change made after this call
				// reaches ExecVM only on the next set of ExecutionState or AssignedToUsername.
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

		public string CardLabelTooltip
		{
			get => cardLabelTooltip;
			set => SetProperty(ref cardLabelTooltip, value, () => CardLabelTooltip);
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
			set
			{
				SetProperty(ref assignedToUsername, value, () => AssignedToUsername);
				// Passes the new username with the current type, state and hold values. Setting
				// AssignedType alone does not refresh ExecVM, so set it before this property.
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

		public AdvancedAssignmentContentViewModel StepAdvancedAssignment
		{
			get => stepAdvancedAssignment;
			set => SetProperty(ref stepAdvancedAssignment, value, () => StepAdvancedAssignment);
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

		/// <summary>
		/// Only turns the label on: with isSet false it returns without touching DisplayLabel,
		/// CardLabel or CardLabelType, so clearing a hold flag leaves the last label showing. For
		/// example, setting IsDependency to true and then false keeps DisplayLabel true with type
		/// Dependency. The three hold kinds share the StepOnHold text and differ only in
		/// CardLabelType, and the flag set last decides the type.
		/// </summary>
		private void SetCardLabel(bool isSet, LabelType label)
		{
			if (isSet)
			{
				DisplayLabel = true;
				CardLabel = Resources.StepOnHold;
				CardLabelType = label;
			}
		}
	}
}
