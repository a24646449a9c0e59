/*
 * Turns raw workflow messages, each a message type, a JSON body and a timestamp, into typed
 * JobMessage objects and raises events for them. Publish switches on the type. Step types go
 * through PublishStepMessage and GetStepMessage. Job-level types are deserialized directly. A job
 * state message also has the nested message of each step state parsed into that state's
 * MessageDetails before it is raised. GetStepMessage maps each step type to its class and hands
 * info-required messages to GetStepInfoRequiredMessage, which picks a subclass by probing which
 * JSON fields are present. Parse failures are logged and turned into null or an invalid
 * placeholder instead of being thrown.
 */
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Events;
using Newtonsoft.Json.Linq;
using System;

namespace ArcGIS.Desktop.Workflow.Client.Models.Messages
{
  /// <summary>
  /// Holds no fields, so one instance can serve any number of Publish calls; every result comes
  /// only from the arguments.
  /// </summary>
  internal class MessagePublisher : IMessagePublisher
  {
    /// <summary>
    /// Deserialization errors in the job-level cases are not caught in this method; only the step
    /// path and the per-step parsing inside a job state message log and swallow their own
    /// exceptions.
    /// </summary>
    public void Publish(MessageType type, JToken msgJson, long timestamp)
    {
      switch (type)
      {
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
          // Every step type takes this one path and raises only the general JobMessageEvent, never
          // a type-specific internal event.
          PublishStepMessage(type, msgJson, timestamp);
          break;

        case MessageType.JobState:
          // If this yields null, the null-conditional operators skip the step loop and both events
          // below are still raised with a null message.
          var jobStateMessage = msgJson.ToObject<JobStateMessage>();
          // Also extract the step-specific details
          jobStateMessage?.StepStates?.ForEach(
            (state) =>
            {
              // A step state without a nested message is skipped, so its MessageDetails is left as
              // deserialized.
              var setMeesageJson = state.Message;
              if (setMeesageJson == null)
                return;

              // A missing msgType property gives null here, which the line below turns into
              // MessageType.Unknown.
              var setMessageTypeJson = setMeesageJson.GetValue("msgType");
              MessageType stepMsgType;
              try
              {
                // Converting a string that matches no MessageType member throws ArgumentException;
                // it is caught so that one bad step cannot stop the loop over the remaining steps.
                stepMsgType = setMessageTypeJson?.ToObject<MessageType>() ?? MessageType.Unknown;
              }
              catch (ArgumentException)
              {
                Logger.Log(() => $"Unexpected msgType: {setMessageTypeJson}", LogLevel.Info);
                stepMsgType = MessageType.Unknown;
              }
              Logger.Log(() => $"Message of type \"{stepMsgType}\" received");
              // For Unknown, or for a job-level type appearing here, GetStepMessage falls to its
              // default case, so MessageDetails is set to null.
              var stepDetails = this.GetStepMessage(stepMsgType, setMeesageJson.GetValue("message"), timestamp);
              state.MessageDetails = stepDetails;
            }
          );
          // Each job-level message is raised twice: first as a plain JobMessage on the general
          // event, then as its concrete type on the matching internal event.
          JobMessageEvent.Publish(JobMessageEventArgs.Create<JobMessage>(jobStateMessage, timestamp));
          Internal.Workflow.Client.Events.JobStateMessageEvent.Publish(JobMessageEventArgs.Create(jobStateMessage, timestamp));
          break;
        case MessageType.JobCommentUpdated:
          var jobCommentUpdatedMessage = msgJson.ToObject<JobCommentUpdatedMessage>();
          JobMessageEvent.Publish(JobMessageEventArgs.Create<JobMessage>(jobCommentUpdatedMessage, timestamp));
          Internal.Workflow.Client.Events.JobCommentUpdatedMessageEvent.Publish(JobMessageEventArgs.Create(jobCommentUpdatedMessage, timestamp));
          break;
        case MessageType.JobAttachmentUpdated:
          var jobAttachmentUpdatedMessage = msgJson.ToObject<JobAttachmentUpdatedMessage>();
          JobMessageEvent.Publish(JobMessageEventArgs.Create<JobMessage>(jobAttachmentUpdatedMessage, timestamp));
          Internal.Workflow.Client.Events.JobAttachmentUpdatedMessageEvent.Publish(JobMessageEventArgs.Create(jobAttachmentUpdatedMessage, timestamp));
          break;
        case MessageType.JobLocationUpdated:
          var jobLocationUpdatedMessage = msgJson.ToObject<JobLocationUpdatedMessage>();
          JobMessageEvent.Publish(JobMessageEventArgs.Create<JobMessage>(jobLocationUpdatedMessage, timestamp));
          Internal.Workflow.Client.Events.JobLocationUpdatedMessageEvent.Publish(JobMessageEventArgs.Create(jobLocationUpdatedMessage, timestamp));
          break;
        case MessageType.JobUpdated:
          var jobUpdatedMessage = msgJson.ToObject<JobUpdatedMessage>();
          JobMessageEvent.Publish(JobMessageEventArgs.Create<JobMessage>(jobUpdatedMessage, timestamp));
          Internal.Workflow.Client.Events.JobUpdatedMessageEvent.Publish(JobMessageEventArgs.Create(jobUpdatedMessage, timestamp));
          break;
        default:
          // Unrecognized types, Unknown included, are only logged; no event is raised.
          Logger.Log(() => $"Unexpected type of message received: {type}");
          break;
      }
    }

    /// <summary>
    /// Returns null for a missing body, for a type with no step class, or when deserialization
    /// throws. Catching every exception lets both callers go on after a malformed step.
    /// </summary>
    private JobMessage GetStepMessage(MessageType type, JToken msgJson, long timestamp)
    {
      try
      {
        // Only a C# null (a missing property) is caught here; a token holding JSON null goes on to
        // ToObject.
        if (msgJson == null)
        {
          Logger.Log(() => $"No contents for message type {type}");
          return null;
        }
        switch (type)
        {
          case MessageType.StepStarted:
            return msgJson.ToObject<StepStartedMessage>();

          case MessageType.StepProgress:
            return msgJson.ToObject<StepProgressMessage>();

          case MessageType.StepStopped:
            return msgJson.ToObject<StepStoppedMessage>();

          case MessageType.StepWarningStopped:
            return msgJson.ToObject<StepWarningStoppedMessage>();

          case MessageType.StepError:
            return msgJson.ToObject<StepErrorMessage>();

          case MessageType.StepFinished:
            return msgJson.ToObject<StepFinishedMessage>();

          case MessageType.StepStopping:
            return msgJson.ToObject<StepStoppingMessage>();

          case MessageType.StepPaused:
            return msgJson.ToObject<StepPausedMessage>();

          case MessageType.StepCancelled:
            return msgJson.ToObject<StepCancelledMessage>();

          // Info-required bodies come in several shapes, so the concrete class is picked by field
          // probing rather than by type alone.
          case MessageType.StepInfoRequired:
            return this.GetStepInfoRequiredMessage(type, msgJson, timestamp);

          case MessageType.StepHeld:
            return msgJson.ToObject<StepHeldMessage>();

          case MessageType.StepHoldReleased:
            return msgJson.ToObject<StepHoldReleasedMessage>();

          case MessageType.StepReassigned:
            return msgJson.ToObject<StepReassignedMessage>();

          // Job-level types and Unknown reach this case.
          default:
            Logger.Log(() => $"Failure parsing step message, invalid step message type: messageType={type}, msgJson={msgJson}");
            return null;
        }

      }
      catch (Exception ex)
      {
        Logger.Log(() => $"Failure parsing step message: messageType={type}, msgJson={msgJson}, error={ex.Message}");
        return null;
      }
    }

    /// <summary>
    /// Probes fields in a fixed order and the first match wins, so order decides ties. For example,
    /// a body with both "locationMap" and "prompt" becomes DefineLocation, not UpdateJobProperties.
    /// A body with none of the probed fields becomes UnknownStepInfoRequiredMessage. This method
    /// never returns an exception to its caller.
    /// </summary>
    private StepInfoRequiredMessage GetStepInfoRequiredMessage(MessageType type, JToken msgJson, long timestamp)
    {
      string jobId = null;
      string stepId = null;
      StepInfoRequiredMessage stepInfoRequiredMessage = null;
      try
      {
        // The ids are read before any branch so that the catch block can tag its placeholder with
        // them; if reading them throws, they stay null.
        jobId = msgJson.Value<string>("jobId");
        stepId = msgJson.Value<string>("stepId");

        // Any one of the three fields is enough to select the open-project-items class.
        if (msgJson[OpenProProjectItemsStepInfoRequiredMessage.FIELD_OPEN_PRO_ITEMS] != null ||
           (msgJson[OpenProProjectItemsStepInfoRequiredMessage.FIELD_IMPORT_PORTAL_ITEMS] != null) ||
           (msgJson[OpenProProjectItemsStepInfoRequiredMessage.FIELD_PROJECT_INFO] != null))
        {
          stepInfoRequiredMessage = msgJson.ToObject<OpenProProjectItemsStepInfoRequiredMessage>();
        }
        else if (msgJson[DefineLocationStepInfoRequiredMessage.FIELD_LOCATION_MAP] != null)
        {
          stepInfoRequiredMessage = msgJson.ToObject<DefineLocationStepInfoRequiredMessage>();
        }
        else if (msgJson[QuestionStepInfoRequiredMessage.FIELD_QUESTION] != null)
        {
          stepInfoRequiredMessage = msgJson.ToObject<QuestionStepInfoRequiredMessage>();
        }
        else if (msgJson["prompt"] != null)
        {
          // Going through text with DateParseHandling.None keeps date-like strings as plain
          // strings instead of converting them to dates; the GP and Pro GP branches do the same.
          stepInfoRequiredMessage = Newtonsoft.Json.JsonConvert.DeserializeObject<UpdateJobPropertiesStepInfoRequiredMessage>(
          msgJson.ToString(), new Newtonsoft.Json.JsonSerializerSettings() { DateParseHandling = Newtonsoft.Json.DateParseHandling.None });
        }
        else if (msgJson["visibleParameters"] != null)
        {
          stepInfoRequiredMessage = Newtonsoft.Json.JsonConvert.DeserializeObject<ExecuteGPStepInfoRequiredMessage>(
          msgJson.ToString(), new Newtonsoft.Json.JsonSerializerSettings() { DateParseHandling = Newtonsoft.Json.DateParseHandling.None });
        }
        else if (msgJson["appUrl"] != null)
        {
          stepInfoRequiredMessage = msgJson.ToObject<OpenAppStepInfoRequiredMessage>();
        }
        else if ((msgJson[AddAttachmentStepInfoRequiredMessage.FIELD_ACCEPT_LINKED] != null) ||
           (msgJson[AddAttachmentStepInfoRequiredMessage.FIELD_ACCEPT_EMBEDDED] != null))
        {
          stepInfoRequiredMessage = msgJson.ToObject<AddAttachmentStepInfoRequiredMessage>();
        }
        else if (msgJson["toolboxType"] != null)
        {
          // The "toolboxType" branch is tested before the advanced-assignment fields, so a body
          // carrying both becomes a Pro GP message.
          stepInfoRequiredMessage = Newtonsoft.Json.JsonConvert.DeserializeObject<ProGPStepInfoRequiredMessage>(msgJson.ToString(), new Newtonsoft.Json.JsonSerializerSettings() { DateParseHandling = Newtonsoft.Json.DateParseHandling.None });
        }
        else if ((msgJson[AdvancedAssignmentStepInfoRequiredMessage.FIELD_ASSIGNMENT_METHOD] != null) ||
           (msgJson[AdvancedAssignmentStepInfoRequiredMessage.FIELD_USER_DEFINED_ASSIGNMENT_OPTIONS] != null))
        {
          stepInfoRequiredMessage = msgJson.ToObject<AdvancedAssignmentStepInfoRequiredMessage>();
        }
        else if (msgJson["surveyId"] != null)
        {
          stepInfoRequiredMessage = msgJson.ToObject<Survey123StepInfoRequiredMessage>();
        }
        else if (msgJson[ManualStepInfoRequiredMessage.FIELD_USER_PROMPT] != null)
        {
          // "userPrompt" is probed last because several earlier classes also carry a user prompt;
          // it selects the manual class only when nothing else matched.
          stepInfoRequiredMessage = msgJson.ToObject<ManualStepInfoRequiredMessage>();
        }
        else
        {
          // Unknown type message...
          stepInfoRequiredMessage = msgJson.ToObject<UnknownStepInfoRequiredMessage>();
        }
      }
      catch (Exception ex)
      {
        Logger.Log(() => $"Error parsing StepInfoRequiredMessage for job={jobId}, stepId={stepId}: error={ex.Message}", LogLevel.Info);
        Logger.Log(() => $"Error parsing StepInfoRequiredMessage for job={jobId}, stepId={stepId}: msgJson={msgJson.ToString()}");
        // On failure the result is the base class marked IsInvalid, so consumers can tell a broken
        // request from an empty one; the error goes to the Info log level and the full JSON to the
        // default level.
        stepInfoRequiredMessage = new StepInfoRequiredMessage() { JobId = jobId, StepId = stepId, IsInvalid = true };
      }

      return stepInfoRequiredMessage;
    }

    /// <summary>
    /// A null from GetStepMessage is still wrapped and raised. Exceptions thrown while building or
    /// raising the event are logged and swallowed.
    /// </summary>
    private void PublishStepMessage(MessageType type, JToken msgJson, long timestamp)
    {
      try
      {
        // Unlike a null result from parsing, a missing body means no event is raised at all.
        if (msgJson == null)
        {
          Logger.Log(() => $"No contents for message type {type}");
          return;
        }
        JobMessageEvent.Publish(JobMessageEventArgs.Create<JobMessage>(GetStepMessage(type, msgJson, timestamp), timestamp));
      }
      catch (Exception ex)
      {
        Logger.Log(() => $"Failure publishing step message: messageType={type}, msgJson={msgJson}, error={ex.Message}");
      }
    }
  }
}
