/*
 * Data classes for workflow job and step messages, filled by Newtonsoft.Json from the JSON bodies
 * the publisher receives. JobMessage is the abstract base carrying JobId. Each concrete class
 * hard-codes its MessageType, so a consumer holding the base type can switch on it. Parameterless
 * internal constructors and internal setters keep creation and filling inside the assembly.
 * [JsonProperty] lets the serializer write those setters and include internal properties. The
 * StepInfoRequiredMessage subclasses declare FIELD_ constants with the JSON field names that the
 * publisher probes to choose a subclass. Several ToString overrides give readable log text.
 */
using ArcGIS.Desktop.Internal.Workflow.Client.Steps.AddAttachment;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.Client.Models.Messages
{
  /// <summary>
  /// Base of every job and step message; the publisher raises all of them through one event typed
  /// as this class.
  /// </summary>
  public abstract class JobMessage
  {
    [JsonProperty]
    public string JobId { get; internal set; }

    /// <summary>
    /// Getter-only and without [JsonProperty], so it is never read from JSON; the class chosen for
    /// the body fixes the value.
    /// </summary>
    public abstract MessageType MessageType { get; }
  }

  /// <summary>
  /// Snapshot of a job, including a list of step states whose nested messages the publisher parses
  /// into typed step details.
  /// </summary>
  public class JobStateMessage : JobMessage
  {
    internal JobStateMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.JobState; }
    }

    [JsonProperty]
    public string JobStatus
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string JobTemplateName
    {
      get;
      internal set;
    }

    [JsonProperty]
    public double PercentComplete
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string DiagramId
    {
      get;
      internal set;
    }

    [JsonProperty]
    public long DiagramVersion
    {
      get;
      internal set;
    }

    /// <summary>
    /// Null when the JSON omits the list; the publisher guards it with a null-conditional call.
    /// </summary>
    [JsonProperty]
    public List<StepState> StepStates
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string SenderId
    {
      get;
      internal set;
    }
  }

  public class JobCommentUpdatedMessage : JobMessage
  {
    internal JobCommentUpdatedMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.JobCommentUpdated; }
    }

    /// <summary>
    /// Carries only additions; this message has no update or delete lists for comments.
    /// </summary>
    [JsonProperty]
    public List<JobComment> Adds
    {
      get;
      internal set;
    }
  }

  public class JobAttachmentUpdatedMessage : JobMessage
  {
    internal JobAttachmentUpdatedMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.JobAttachmentUpdated; }
    }

    [JsonProperty]
    public List<JobAttachmentDescription> Adds
    {
      get;
      internal set;
    }

    [JsonProperty]
    public List<JobAttachmentDescription> Updates
    {
      get;
      internal set;
    }

    /// <summary>
    /// Deletes holds plain strings, while Adds and Updates hold full attachment descriptions.
    /// </summary>
    [JsonProperty]
    public List<string> Deletes
    {
      get;
      internal set;
    }
  }

  public class JobLocationUpdatedMessage : JobMessage
  {
    internal JobLocationUpdatedMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.JobLocationUpdated; }
    }

    [JsonProperty]
    public JobLocationUpdateType UpdateType
    {
      get;
      internal set;
    }
  }

  public class JobUpdatedMessage : JobMessage
  {
    internal JobUpdatedMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.JobUpdated; }
    }

    [JsonProperty]
    public JobPropertiesUpdatedDetails Properties
    {
      get;
      internal set;
    }
  }

  public class StepStartedMessage : JobMessage
  {
    internal StepStartedMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.StepStarted; }
    }

    /// <summary>
    /// Started, progress, cancelled, paused, stopping, held and hold-released messages can name
    /// several steps at once.
    /// </summary>
    [JsonProperty]
    public string[] StepIds
    {
      get;
      internal set;
    }

    /// <summary>
    /// Internal properties are included in deserialization only because of [JsonProperty]; without
    /// it, AutoRun would always stay false.
    /// </summary>
    [JsonProperty]
    internal bool AutoRun
    {
      get; set;
    }

    /// <summary>
    /// string.Join throws ArgumentNullException when StepIds is null, so this text needs a body
    /// that had the stepIds array; the other StepIds-based ToString overrides share this rule.
    /// </summary>
    public override string ToString()
    {
      return $"Step Started message for steps {string.Join(",", this.StepIds)}. AutoRun: {this.AutoRun}";
    }
  }

  public class StepFinishedMessage : JobMessage
  {
    internal StepFinishedMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.StepFinished; }
    }

    [JsonProperty]
    public string[] StepIds
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string JobStatus
    {
      get;
      internal set;
    }

    /// <summary>
    /// Filled from the same body as StepIds, alongside the job status reported with the finished
    /// step.
    /// </summary>
    [JsonProperty]
    public CurrentStepDetails[] CurrentSteps
    {
      get;
      internal set;
    }
  }

  public class StepProgressMessage : JobMessage
  {

    internal StepProgressMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.StepProgress; }
    }

    [JsonProperty]
    public string[] StepIds
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string MsgCode
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string Msg
    {
      get;
      internal set;
    }

    /// <summary>
    /// Typed the same as StepInfoRequiredMessage.AllowedActions, so a progress message can carry
    /// the same action set as an info request.
    /// </summary>
    [JsonProperty]
    public AllowedActions AllowedActions
    {
      get;
      internal set;
    }

    public override string ToString()
    {
      return "Step Progress message for steps " + string.Join(",", this.StepIds) + ". Msg: " + this.Msg;
    }
  }

  public class StepCancelledMessage : JobMessage
  {
    internal StepCancelledMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.StepCancelled; }
    }

    [JsonProperty]
    public string[] StepIds
    {
      get;
      internal set;
    }

    public override string ToString()
    {
      return "Step Cancelled message for steps " + string.Join(",", this.StepIds) + ".";
    }
  }

  public class StepPausedMessage : JobMessage
  {
    internal StepPausedMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.StepPaused; }
    }

    [JsonProperty]
    public string[] StepIds
    {
      get;
      internal set;
    }

    public override string ToString()
    {
      return "Step Paused message for steps " + string.Join(",", this.StepIds) + ".";
    }
  }

  public class StepStoppingMessage : JobMessage
  {
    internal StepStoppingMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.StepStopping; }
    }

    [JsonProperty]
    public string[] StepIds
    {
      get;
      internal set;
    }

    public override string ToString()
    {
      return "Step Stopping message for steps " + string.Join(",", this.StepIds) + ".";
    }
  }

  public class StepStoppedMessage : JobMessage
  {
    internal StepStoppedMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.StepStopped; }
    }

    /// <summary>
    /// Stopped, warning-stopped, error and reassigned messages name a single step, unlike the
    /// StepIds arrays elsewhere.
    /// </summary>
    [JsonProperty]
    public string StepId
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string MsgCode
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string Msg
    {
      get;
      internal set;
    }

    /// <summary>
    /// Internal, but read from JSON through [JsonProperty]; it defaults to false when the field is
    /// absent.
    /// </summary>
    [JsonProperty]
    internal bool Proceed
    {
      get; set;
    }

    public override string ToString()
    {
      return "Step Stopped message for steps " + this.StepId + ". Msg: " + this.Msg;
    }
  }

  public class StepWarningStoppedMessage : JobMessage
  {
    internal StepWarningStoppedMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.StepWarningStopped; }
    }

    [JsonProperty]
    public string StepId
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string MsgCode
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string Msg
    {
      get;
      internal set;
    }

    [JsonProperty]
    internal bool Proceed
    {
      get; set;
    }

    public override string ToString()
    {
      return "Step Warning Stopped message for steps " + this.StepId + ". Msg: " + this.Msg;
    }
  }

  public class StepErrorMessage : JobMessage
  {
    internal StepErrorMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.StepError; }
    }

    [JsonProperty]
    public string StepId
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string MsgCode
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string Msg
    {
      get;
      internal set;
    }

    [JsonProperty]
    internal bool Proceed
    {
      get; set;
    }

    public override string ToString()
    {
      return "Step Error message for steps " + this.StepId + ". Msg: " + this.Msg;
    }
  }

  public class StepReassignedMessage : JobMessage
  {
    internal StepReassignedMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.StepReassigned; }
    }

    [JsonProperty]
    public string StepId
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string AssignedTo
    {
      get;
      internal set;
    }

    [JsonProperty]
    public AssignedType AssignedType
    {
      get;
      internal set;
    }

    public override string ToString()
    {
      return $"Step Reassigned message for steps {this.StepId}: AssignedType: {this.AssignedType}, AssignedTo: {this.AssignedTo}";
    }
  }

  public class StepHeldMessage : JobMessage
  {
    internal StepHeldMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.StepHeld; }
    }

    [JsonProperty]
    public string[] StepIds
    {
      get;
      internal set;
    }

    [JsonProperty]
    public bool Manual
    {
      get;
      internal set;
    }

    /// <summary>
    /// Nullable, so an absent or null value stays null instead of becoming DateTime.MinValue.
    /// </summary>
    [JsonProperty]
    public DateTime? ScheduledRelease
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string SetBy
    {
      get;
      internal set;
    }

    [JsonProperty]
    public bool Dependency
    {
      get;
      internal set;
    }
  }

  public class StepHoldReleasedMessage : JobMessage
  {
    internal StepHoldReleasedMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.StepHoldReleased; }
    }

    [JsonProperty]
    public string[] StepIds
    {
      get;
      internal set;
    }
  }

  /// <summary>
  /// Base for all info requests. The publisher creates it directly only as the IsInvalid
  /// placeholder after a parse failure; otherwise a subclass is used.
  /// </summary>
  public class StepInfoRequiredMessage : JobMessage
  {
    internal StepInfoRequiredMessage()
    {
    }

    public override MessageType MessageType
    {
      get { return MessageType.StepInfoRequired; }
    }

    [JsonProperty]
    public string StepId
    {
      get;
      internal set;
    }

    [JsonProperty]
    public AllowedActions AllowedActions
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string MsgCode
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string Msg
    {
      get;
      internal set;
    }

    [JsonProperty]
    public bool CommentRequired
    {
      get;
      internal set;
    }

    [JsonProperty]
    public bool CanComment
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string HelpText
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string HelpLink
    {
      get;
      internal set;
    }

    /// <summary>
    /// Has no [JsonProperty], so its internal setter is not written from JSON; only code that
    /// builds the object, such as the publisher's catch block, can set it true.
    /// </summary>
    public bool IsInvalid
    { get; internal set; }

    public override string ToString()
    {
      return "Step Info Required message for step " + this.StepId + ". Msg: " + this.Msg;
    }
  }

  /// <summary>
  /// Fallback when no probed field matches; it adds nothing, so only the base fields are filled.
  /// </summary>
  internal class UnknownStepInfoRequiredMessage : StepInfoRequiredMessage
  {
  }

  #region StepInfoRequiredMessage class definitions

  public class OpenProProjectItemsStepInfoRequiredMessage : StepInfoRequiredMessage
  {

    /// <summary>
    /// The three names are checked first in the probe order, and any one of them selects this
    /// class.
    /// </summary>
    internal const string FIELD_OPEN_PRO_ITEMS = "openProItems";
    internal const string FIELD_IMPORT_PORTAL_ITEMS = "importPortalItems";
    internal const string FIELD_PROJECT_INFO = "projectInfo";

    internal OpenProProjectItemsStepInfoRequiredMessage()
    {
    }

    [JsonProperty]
    public ProjectInfo ProjectInfo
    {
      get;
      internal set;
    }

    [JsonProperty]
    public ProItem[] OpenProItems
    {
      get;
      internal set;
    }

    /// <summary>
    /// Internal, yet still filled from JSON because of [JsonProperty].
    /// </summary>
    [JsonProperty]
    internal PortalItem[] ImportPortalItems
    {
      get; set;
    }

    [JsonProperty]
    public string[] ProCommands
    {
      get;
      internal set;
    }

    [JsonProperty]
    public WorkflowJobVersion[] ActiveVersions
    {
      get;
      internal set;
    }

    [JsonProperty]
    public bool ZoomToLocation
    {
      get;
      internal set;
    }

    [JsonProperty]
    public bool ErrorInspector
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string UserPrompt
    {
      get;
      internal set;
    }

    /// <summary>
    /// Nullable so that a body that omits the flag can be told apart from an explicit false.
    /// </summary>
    [JsonProperty]
    public bool? CloseProProject
    {
      get;
      internal set;
    }

    [JsonProperty]
    public RestrictEdits RestrictEdits
    {
      get;
      internal set;
    }

    [JsonProperty]
    public SynchronizeReplicaOptions SynchronizeReplica
    {
      get;
      internal set;
    }
  }

  public class DefineLocationStepInfoRequiredMessage : StepInfoRequiredMessage
  {

    /// <summary>
    /// Probed second, before "question", "prompt" and the rest, so a body with locationMap is
    /// always a define-location request unless an open-project field is also present.
    /// </summary>
    internal const string FIELD_LOCATION_MAP = "locationMap";

    internal DefineLocationStepInfoRequiredMessage()
    {
    }

    [JsonProperty]
    public ProItem LocationMap
    {
      get;
      internal set;
    }

    /// <summary>
    /// Uses the GeometryType enum from ArcGIS.Core.Geometry; a missing field leaves the enum's
    /// default value.
    /// </summary>
    [JsonProperty]
    public GeometryType GeometryType
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string Prompt
    {
      get;
      internal set;
    }
  }

  public class AdvancedAssignmentStepInfoRequiredMessage : StepInfoRequiredMessage
  {

    /// <summary>
    /// Either name selects this class, but only after all earlier probes, including "toolboxType"
    /// and "surveyId"'s predecessors, have failed.
    /// </summary>
    internal const string FIELD_ASSIGNMENT_METHOD = "assignmentMethod";
    internal const string FIELD_USER_DEFINED_ASSIGNMENT_OPTIONS = "userDefinedAssignmentOptions";

    internal AdvancedAssignmentStepInfoRequiredMessage()
    {
    }

    [JsonProperty]
    public AssignmentMethod AssignmentMethod
    {
      get;
      internal set;
    }

    [JsonProperty]
    public UserDefinedAssignmentOptions UserDefinedAssignmentOptions
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string UserPrompt
    {
      get;
      internal set;
    }
  }

  public class QuestionStepInfoRequiredMessage : StepInfoRequiredMessage
  {
    internal const string FIELD_QUESTION = "question";
    /// <summary>
    /// Only FIELD_QUESTION takes part in the publisher's probing; the responses field name is not
    /// tested there.
    /// </summary>
    internal const string FIELD_QUESTION_RESPONSEs = "questionResponses";

    internal QuestionStepInfoRequiredMessage()
    {
    }

    [JsonProperty]
    public string Question
    {
      get;
      internal set;
    }

    [JsonProperty]
    public QuestionResponse[] QuestionResponses
    {
      get;
      internal set;
    }
  }

  public class ManualStepInfoRequiredMessage : StepInfoRequiredMessage
  {
    /// <summary>
    /// Only FIELD_USER_PROMPT is probed, and last; helpText and helpLink map to properties already
    /// on the base class.
    /// </summary>
    internal const string FIELD_HELP_TEXT = "helpText";
    internal const string FIELD_HELP_LINK = "helpLink";
    internal const string FIELD_USER_PROMPT = "userPrompt";

    internal ManualStepInfoRequiredMessage()
    {
    }

    [JsonProperty]
    public string UserPrompt
    {
      get;
      internal set;
    }
  }

  public class AddAttachmentStepInfoRequiredMessage : StepInfoRequiredMessage
  {
    /// <summary>
    /// Either flag's presence selects this class, whatever its value, since the probe tests only
    /// that the field exists.
    /// </summary>
    internal const string FIELD_ACCEPT_EMBEDDED = "acceptEmbedded";
    internal const string FIELD_ACCEPT_LINKED = "acceptLinked";

    internal AddAttachmentStepInfoRequiredMessage()
    {
    }

    [JsonProperty]
    public string UserPrompt
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string Folder
    {
      get;
      internal set;
    }

    [JsonProperty]
    public bool AcceptEmbedded
    {
      get;
      internal set;
    }

    [JsonProperty]
    public string AcceptedFileTypes
    {
      get;
      internal set;
    }

    [JsonProperty]
    public bool AcceptLinked
    {
      get;
      internal set;
    }

    /// <summary>
    /// The type is an enum nested in a view model, so JSON values must match that enum's members.
    /// </summary>
    [JsonProperty]
    internal AttachmentDetailsViewModel.AttachmentType AcceptedLinkType
    {
      get; set;
    }

    /// <summary>
    /// Deserialized straight into view-model objects rather than into separate data classes.
    /// </summary>
    [JsonProperty]
    internal List<AttachmentDetailsViewModel> Attachments
    {
      get; set;
    }
  }
  #endregion StepInfoRequiredMessage class definitions
}
