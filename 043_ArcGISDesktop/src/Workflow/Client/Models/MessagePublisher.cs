/*
 * Routes workflow messages from the server to in-app events based on their MessageType, and
 * defines the classes that job, step and step-response JSON is bound to. Step-level messages are
 * broadcast unchanged as JSON through StepMessageReceivedEvent. Job-level messages are first
 * converted with ToObject into the classes below and then broadcast through their own typed
 * events. A JobState message is broadcast whole, and then each embedded step message is fed back
 * through Publish, so one incoming job state can raise several events that share one timestamp.
 * The class has no fields and keeps no state between calls.
 */
using ArcGIS.Desktop.Internal.Workflow.Client.Events;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Web;


namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// The MessagePublisher is responsible for interpreting messages from the server. The MessagePublisher
  /// publishes messages to the Events system for messages it has processed.
  /// </summary>
  internal class MessagePublisher : IMessagePublisher
  {
    #region Implementation of IMessagePublisher
    /// <summary>
    /// Dispatches one message and passes the timestamp unchanged to every event raised for it,
    /// including the events for step messages nested in a job state.
    /// </summary>
    public void Publish(MessageType type, JToken msgJson, long timestamp)
    {
      switch (type)
      {
        // These thirteen step types share one path: the JSON is not bound to a class here, and the
        // event args carry the raw token together with its type and timestamp.
        case MessageType.StepCancelled:
        case MessageType.StepError:
        case MessageType.StepFinished:
        case MessageType.StepInfoRequired:
        case MessageType.StepPaused:
        case MessageType.StepProgress:
        case MessageType.StepReassigned:
        case MessageType.StepStarted:
        case MessageType.StepStopped:
        case MessageType.StepWarningStopped:
        case MessageType.StepStopping:
        case MessageType.StepHeld:
        case MessageType.StepHoldReleased:
          StepMessageReceivedEvent.Publish(StepMessageEventArgs.Create(type, msgJson, timestamp));
          break;
        case MessageType.JobState:
          // Binding relies on Newtonsoft matching JSON keys such as jobId or stepStates to the
          // PascalCase properties without regard to case, and JSON keys with no matching property
          // are ignored.
          var jobStateMsg = msgJson.ToObject<JobStateMessage>();
          // The whole job state is broadcast before its step states are walked, so job-state
          // subscribers get it ahead of any step events derived from it.
          JobStateMessageEvent.Publish(AppMessageEventArgs.Create(jobStateMsg, timestamp));

          // process the messages sent in the job state
          jobStateMsg?.StepStates?.ForEach(state =>
          {
            var msgObj = state.Message;
            // The return leaves only this lambda call, so a step state without a message raises no
            // event and the remaining step states are still processed.
            if (msgObj is null)
              return;

            // The nested message is expected to carry its type under msgType and its body under
            // message; GetValue looks these keys up by exact name.
            var msgTypeToken = msgObj.GetValue("msgType");
            MessageType stepMsgType;
            try
            {
              // A missing msgType key gives null and so Unknown, while a string such as
              // "StepStarted" converts to the enum member of that name.
              stepMsgType = msgTypeToken?.ToObject<MessageType>() ?? MessageType.Unknown;
            }
            catch (ArgumentException)
            {
              // A msgType that fails to convert is logged as a warning and downgraded to Unknown
              // instead of ending the loop, so one bad entry does not stop later step states from
              // being published.
              Logger.Log(() => $"Unexpected msgType: {msgTypeToken}", LogMessageType.Warning);

              stepMsgType = MessageType.Unknown;
            }

            Logger.Log(() => $"Message of type \"{stepMsgType}\" received");
            // Re-entering Publish sends the nested body through the same switch with the outer
            // timestamp. A StepStarted entry reaches StepMessageReceivedEvent, while an Unknown
            // entry lands in the default branch and is only logged.
            Publish(stepMsgType, msgObj.GetValue("message"), timestamp);
          });
          break;
        // The three remaining job-level types each bind the JSON to their own message class and
        // broadcast it through a matching typed event.
        case MessageType.JobCommentUpdated:
          JobCommentUpdatedMessageEvent.Publish(AppMessageEventArgs.Create(msgJson.ToObject<JobCommentUpdatedMessage>(), timestamp));
          break;
        case MessageType.JobAttachmentUpdated:
          JobAttachmentUpdatedMessageEvent.Publish(AppMessageEventArgs.Create(msgJson.ToObject<JobAttachmentUpdatedMessage>(), timestamp));
          break;
        case MessageType.JobUpdated:
          JobUpdatedMessageEvent.Publish(AppMessageEventArgs.Create(msgJson.ToObject<JobUpdatedMessage>(), timestamp));
          break;
        // Created, Error, Unknown, JobLocationUpdated and any value not listed above raise no
        // event; they are only logged.
        default:
          Logger.Log(() => $"Unexpected type of message received: {type}");
          break;
      }
    } 

    #endregion
  }

  /// <summary>
  /// Binding target for a JobState message; StepStates holds the per-step entries whose embedded
  /// messages Publish replays.
  /// </summary>
  internal class JobStateMessage
  {
    public string JobId { get; set; }
    public string JobStatus { get; set; }
    public string JobTemplateName { get; set; }
    /// <summary>
    /// Taken as sent; no range is enforced here.
    /// </summary>
    public double PercentComplete { get; set; }
    public string DiagramId { get; set; }
    public long DiagramVersion { get; set; }
    public List<StepState> StepStates { get; set; }
  }

  /// <summary>
  /// Comment updates carry only additions, with no update or delete lists, unlike attachment
  /// updates.
  /// </summary>
  internal class JobCommentUpdatedMessage
  {
    public string JobId { get; set; }
    public List<JobComment> Adds { get; set; }
  }

  internal class JobAttachmentUpdatedMessage
  {
    public string JobId { get; set; }
    public List<JobAttachmentDescription> Adds { get; set; }
    public List<JobAttachmentDescription> Updates { get; set; }
    /// <summary>
    /// Deletes are plain strings, while adds and updates carry full attachment descriptions.
    /// </summary>
    public List<string> Deletes { get; set; }
  }

  internal class JobUpdatedMessage
  {
    public string JobId { get; set; }
    public UpdatedJobPropertiesDetails Properties { get; set; }
  }

  /// <summary>
  /// The standard and extended property lists are separate, and either stays null when the server
  /// omits it.
  /// </summary>
  internal class UpdatedJobPropertiesDetails
  {
    public List<JobProperty> JobProperties { get; set; }
    public List<PropertyTable> ExtendedProperties { get; set; }


  }

  /// <summary>
  /// Base for the step message bodies; every subclass inherits JobId.
  /// </summary>
  internal class StepMessage
  {
    public string JobId { get; set; }
  }

  internal class StepStartedMessage : StepMessage
  {
    public string[] StepIds { get; set; }
    public bool AutoRun { get; set; }

    public override string ToString()
    {
      // For example, StepIds ["a","b"] with AutoRun true gives "Step Started message for steps
      // a,b. AutoRun: True".
      return $"Step Started message for steps {string.Join(",", StepIds)}. AutoRun: {AutoRun}";
    }
  }

  internal class StepFinishedMessage : StepMessage
  {
    public string JobStatus { get; set; }
    public string[] StepIds { get; set; }
    public CurrentStepInformation[] CurrentSteps { get; set; }

  }

  internal class CurrentStepInformation
  {
    public string StepId { get; set; }
    public string AssignedTo { get; set; }
    public AssignedType AssignedType { get; set; }
    public string StepName { get; set; }
    public bool CanSkip { get; set; }
    public bool ManualHold { get; set; }
    public bool Dependencies { get; set; }
    /// <summary>
    /// Nullable, so a JSON null or an absent value binds without error and leaves the property
    /// null.
    /// </summary>
    public DateTime? HoldScheduledRelease { get; set; }
  }

  internal class StepProgressMessage : StepMessage
  {
    public string[] StepIds { get; set; }
    public string MsgCode { get; set; }
    public string Msg { get; set; }
    public AllowedActions AllowedActions { get; set; }

    public override string ToString()
    {
      return "Step Progress message for steps " + string.Join(",", StepIds) + ". Msg: " + Msg;
    }
  }

  internal class StepStoppedInfoMessage : StepMessage
  {
    /// <summary>
    /// Unlike the other step messages, this one names a single step; Proceed is a plain flag taken
    /// from the JSON.
    /// </summary>
    public string StepId { get; set; }
    public string MsgCode { get; set; }
    public string Msg { get; set; }
    public bool Proceed { get; set; }

    public override string ToString()
    {
      return "Step Stopped message for steps " + StepId + ". Msg: " + Msg;
    }
  }

  internal class StepHaltedInfoMessage : StepMessage
  {
    public string[] StepIds { get; set; }
    public string MsgCode { get; set; }
    public string Msg { get; set; }

    public override string ToString()
    {
      return "Step Halted message for steps " + string.Join(",", StepIds) + ". Msg: " + Msg;
    }
  }

  internal class StepHeldMessage : StepMessage
  {
    public string[] StepIds { get; set; }
    public DateTime? ScheduledRelease { get; set; }
    public bool Dependency { get; set; }
  }

  /// <summary>
  /// Holds the fields shared by every step-info-required variant; each subclass below adds only
  /// what its own kind of step needs.
  /// </summary>
  internal class StepInfoRequiredMessage : StepMessage
  {
    public string StepId { get; set; }
    public AllowedActions AllowedActions { get; set; }
    public string MsgCode { get; set; }
    public string Msg { get; set; }
    public bool CommentRequired { get; set; }
    public bool CanComment { get; set; }
    public string HelpText { get; set; }
    public string HelpLink { get; set; }

    public override String ToString()
    {
      return "Step Info Required message for step " + StepId + ". Msg: " + Msg;
    }
  }

#region Unknown/Unsupported step info required message

  /// <summary>
  /// Declares no members of its own, so it binds only the base fields.
  /// </summary>
  internal class UnknownStepInfoRequiredMessage : StepInfoRequiredMessage
  {
  }

#endregion

#region Step info required messages

  internal class OpenProProjectItemsStepInfoRequiredMessage : StepInfoRequiredMessage
  {
    /// <summary>
    /// The FIELD_ constants hold the camelCase JSON key names of the matching properties, for
    /// example openProItems for OpenProItems.
    /// </summary>
    internal const string FIELD_OPEN_PRO_ITEMS = "openProItems";
    internal const string FIELD_IMPORT_PORTAL_ITEMS = "importPortalItems";
    internal const string FIELD_PROJECT_INFO = "projectInfo";

    public ProjectInfo ProjectInfo { get; set; }
    public ProItem[] OpenProItems { get; set; }
    public PortalItem[] ImportPortalItems { get; set; }
    public string[] ProCommands { get; set; }
    public WorkflowJobVersion[] ActiveVersions { get; set; }
    public bool ZoomToLocation { get; set; }
    public bool ErrorInspector { get; set; }
    public string UserPrompt { get; set; }
    /// <summary>
    /// Nullable with an explicit null default, giving three states: true, false, or not set by the
    /// message.
    /// </summary>
    public bool? CloseProProject { get; set; } = null;
    public RestrictEdits RestrictEdits { get; set; }
    public SynchronizeReplicaOptions SynchronizeReplica { get; set; }
  }

  internal class DefineLocationStepInfoRequiredMessage : StepInfoRequiredMessage
  {
    internal const string FIELD_LOCATION_MAP = "locationMap";
    public ProItem LocationMap { get; set; }
    public ArcGIS.Core.Geometry.GeometryType GeometryType { get; set; }
    public string Prompt { get; set; }
  }

  internal class AdvancedAssignmentStepInfoRequiredMessage : StepInfoRequiredMessage
  {
    internal const string FIELD_ASSIGNMENT_METHOD = "assignmentMethod";
    internal const string FIELD_USER_DEFINED_ASSIGNMENT_OPTIONS = "userDefinedAssignmentOptions";
    public AssignmentMethod AssignmentMethod { get; set; }
    public UserDefinedAssignmentOptions UserDefinedAssignmentOptions { get; set; }
    public string UserPrompt { get; set; } = null;
  }
  
  internal class QuestionStepInfoRequiredMessage : StepInfoRequiredMessage
  {
    internal const string FIELD_QUESTION = "question";
    internal const string FIELD_QUESTION_RESPONSEs = "questionResponses";

    public string Question { get; set; }
    public QuestionMessageResponse[] QuestionResponses { get; set; }
  }

  internal class ManualStepInfoRequiredMessage : StepInfoRequiredMessage
  {
    /// <summary>
    /// FIELD_HELP_TEXT and FIELD_HELP_LINK name the keys of HelpText and HelpLink, which are
    /// inherited from the base class and not declared here.
    /// </summary>
    internal const string FIELD_HELP_TEXT = "helpText";
    internal const string FIELD_HELP_LINK = "helpLink";
    internal const string FIELD_USER_PROMPT = "userPrompt";
    public string UserPrompt { get; set; }
  }

  internal class AddAttachmentStepInfoRequiredMessage : StepInfoRequiredMessage
  {
    internal const string FIELD_ACCEPT_EMBEDDED = "acceptEmbedded";
    internal const string FIELD_ACCEPT_LINKED = "acceptLinked";

    public string UserPrompt { get; set; }
    public string Folder { get; set; }
    public bool AcceptEmbedded { get; set; }
    public bool AcceptLinked { get; set; }
    public string AcceptedFileTypes { get; set; }
    /// <summary>
    /// The link type and attachment list reuse the attachment view model's own types, so this
    /// message binds directly to UI-layer types.
    /// </summary>
    public ArcGIS.Desktop.Internal.Workflow.Client.Steps.AddAttachment.AttachmentDetailsViewModel.AttachmentType AcceptedLinkType { get; set; }
    public List<ArcGIS.Desktop.Internal.Workflow.Client.Steps.AddAttachment.AttachmentDetailsViewModel> Attachments { get; set; }
  }


  internal class Survey123StepInfoRequiredMessage : StepInfoRequiredMessage
  {
    internal const string FIELD_SURVEY_ID = "surveyId";

    public string PortalUrl { get; set; }
    public string GlobalId { get; set; }
    public string Name { get; set; }
    public string SurveyId { get; set; }
    public string PortalType { get; set; }
    public string SurveyMode { get; set; }
    public string SurveyRecordType { get; set; }
    public string RelationshipType { get; set; }
  }

  internal class QuestionMessageResponse
  {
    public string Name { get; set; }
    /// <summary>
    /// Each response option pairs a display name with an integer value.
    /// </summary>
    public int Value { get; set; }
  }

  internal class UpdateJobPropertiesStepInfoRequiredMessage : StepInfoRequiredMessage
  {
    internal const string FIELD_PROMPT = "prompt";
    internal const string FIELD_PROPERTIES = "properties";

    public string JobTemplateId { get; set; }
    public string Prompt { get; set; }
    public UpdateJobPropertyDetails[] Properties { get; set; }
    public string UserPrompt { get; set; }
    public StepMode StepMode { get; set; }
  }

  internal class ExecuteGPStepInfoRequiredMessage : StepInfoRequiredMessage
  {
    internal const string FIELD_VISIBLE_PARAMS = "visibleParameters";

    public PropertyDetails[] VisibleParameters { get; set; }
    public string UserPrompt { get; set; }
  }

 
  internal class OpenAppStepInfoRequiredMessage : StepInfoRequiredMessage
  {
    internal const string FIELD_APP_URL = "appUrl";
    public string AppUrl { get; set; }
  }

  internal class ProGPStepInfoRequiredNotificationMessage : StepInfoRequiredMessage
  {
    internal const string FIELD_TOOLBOX_TYPE = "toolboxType";

    public string UserPrompt { get; set; }
    public ProToolboxType ToolboxType { get; set; }
    public string Toolbox { get; set; }
    public string ToolName { get; set; }
    public bool Visible { get; set; }
    public bool IsGPLogAttached { get; set; }
    public string GPLogAttachmentFolder { get; set; }
    public List<NameValuePair> Parameters { get; set; }
  }
#endregion
#region Step info response messages

  /// <summary>
  /// MsgType is a read-only constant, so every envelope reports StepInformation whatever payload
  /// subclass Message holds.
  /// </summary>
  internal class StepInfoResponseMessage
  {
    public String MsgType => "StepInformation";
    public StepInfoResponsePayloadMessage Message { get; set; }
  }

  /// <summary>
  /// Names the job and step that a response is for; each subclass adds the answer fields for one
  /// kind of step.
  /// </summary>
  internal class StepInfoResponsePayloadMessage
  {
    public string JobId { get; set; }
    public string StepId { get; set; }
  }

  internal class OpenProProjectItemsResponseMessage : StepInfoResponsePayloadMessage
  {
    public bool ProMappingResponse { get; set; }
    public string Comment { get; set; }
  }

  internal class DefineLocationLocationResponse : StepInfoResponsePayloadMessage
  {
    public bool Failed { get; set; } 
    /// <summary>
    /// Location is carried as a string, not as a geometry object, and Failed is sent alongside it.
    /// </summary>
    public string Location { get; set; }
  }

  internal class QuestionResponseMessage : StepInfoResponsePayloadMessage
  {
    public int QuestionResponse { get; set; }
    public string Comment { get; set; }
  }

  internal class AdvancedAssignmentResponseMessage : StepInfoResponsePayloadMessage
  {
    public string AssignmentResponse { get; set; }
    public string Comment { get; set; }
  }

  internal class PropertyResponseMessage : StepInfoResponsePayloadMessage
  {
    public PropertyResponse[] PropertyResponses { get; set; }
    public string Comment { get; set; }
  }

  internal class OpenAppResponseMessage : StepInfoResponsePayloadMessage
  {
    public bool OpenAppResponse { get; set; }
  }

  internal class ManualResponseMessage : StepInfoResponsePayloadMessage
  {
    public bool ManualResponse { get; set; }
    public string Comment { get; set; }
  }

  internal class ProGPHandledResponse : StepInfoResponsePayloadMessage
  {
    public bool ProGPHandled { get; set; }
  }

  #endregion
}
