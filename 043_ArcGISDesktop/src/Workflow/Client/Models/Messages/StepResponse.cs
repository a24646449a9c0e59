using System.Linq;

namespace ArcGIS.Desktop.Workflow.Client.Models.Messages
{
  /// <summary>
  /// Represents a response from a step.
  /// </summary>
  public class StepResponse
  {
    /// <summary>
    /// The type of step response message.
    /// </summary>
    public string MsgType
    {
      // MsgType has no setter, so every StepResponse reports "StepInformation" whatever the
      // subtype of Message. Deserialization cannot change it, but serialization still writes it.
      get
      {
        // Receivers may key on this exact string, so changing it changes how every step response
        // is routed.
        return "StepInformation";
      }
    }

    /// <summary>
    /// The step response message.
    /// </summary>
    public StepInfoResponseMessage Message { get; set; }
  }

  /// <summary>
  /// Represents a response message.
  /// </summary>
  public class StepInfoResponseMessage
  {
    /// <summary>
    /// The ID of the job associated with this message.
    /// </summary>
    public string JobId { get; set; }
    
    /// <summary>
    /// For internal use only.
    /// </summary>
    public string StepId { get; set; }
  }

  /// <summary>
  /// Represents a response message for an OpenProProjectItemsStepInfoRequiredMessage.
  /// </summary>
  public class OpenProProjectItemsStepInfoResponseMessage : StepInfoResponseMessage
  {
    /// <summary>
    /// True or false.
    /// </summary>
    public bool ProMappingResponse { get; set; }

    /// <summary>
    /// Optional comments.
    /// </summary>
    public string Comment { get; set; }
  }
  /// <summary>
  /// Represents a response message for a DefineLocationStepInfoRequiredMessage.
  /// </summary>
  public class DefineLocationStepInfoResponseMessage : StepInfoResponseMessage
  {
    /// <summary>
    /// <c>true</c> if the user failed to define a location.
    /// </summary>
    public bool Failed { get; set; }

    /// <summary>
    /// The POINT SRID-WKT value that describes the location.
    /// </summary>
    /// <remarks>For example: 4326-POINT(-122 33)</remarks>
    public string Location { get; set; }
  }

  /// <summary>
  /// Represents a response message for a QuestionStepInfoRequiredMessage.
  /// </summary>
  public class QuestionStepInfoResponseMessage : StepInfoResponseMessage
  {
    /// <summary>
    /// Right now 1 == yes and 0 == no.
    /// </summary>
    public int QuestionResponse { get; set; }

    /// <summary>
    /// Optional comments.
    /// </summary>
    public string Comment { get; set; }
  }
  /// <summary>
  /// Represents a response message for an AdvancedAssignmentStepInfoRequiredMessage.
  /// </summary>
  public class AdvancedAssignmentStepInfoResponseMessage : StepInfoResponseMessage
  {
    /// <summary>
    /// A YES or NO response.
    /// </summary>
    public string AssignmentResponse { get; set; }

    /// <summary>
    /// Optional comments.
    /// </summary>
    public string Comment { get; set; }
  }

  /// <summary>
  /// Represents a response message for an UpdatePropertiesStepInfoRequiredMessage.
  /// </summary>
  public class UpdatePropertiesStepInfoResponseMessage : StepInfoResponseMessage
  {
    /// <summary>
    /// The response for each individual property.
    /// </summary>
    /// <remarks>Assigning this with something other than the original array causes the send to fail.</remarks>
    public PropertyResponse[] PropertyResponses { get; set; }

    /// <summary>
    /// Optional comments.
    /// </summary>
    public string Comment { get; set; }
  }

  /// <summary>
  /// Represents a response message for an <see cref="OpenAppStepInfoRequiredMessage"/> instance.
  /// </summary>
  public class OpenAppStepInfoResponseMessage : StepInfoResponseMessage
  {
    /// <summary>
    /// Whether or not the user opened the web app.
    /// </summary>
    public bool OpenAppResponse { get; set; }
  }

  /// <summary>
  /// Represents a response message for a ManualStepInfoRequiredMessage.
  /// </summary>
  public class ManualStepInfoResponseMessage : StepInfoResponseMessage
  {
    /// <summary>
    /// Whether or not the user marked the task as complete.
    /// </summary>
    public bool ManualResponse { get; set; }

    /// <summary>
    /// Optional comments.
    /// </summary>
    public string Comment { get; set; }
  }

  /// <summary>
  /// Represents a response message for a Survey123StepInfoRequiredMessage.
  /// </summary>
  public class Survey123StepInfoResponseMessage : StepInfoResponseMessage
  {
    /// <summary>
    /// The response for each individual survey.
    /// </summary>
    /// <remarks>Assigning this with something other than the original array causes the send to fail.</remarks>
    public SurveyResponse[] SurveyResponses { get; set; }
  }
  /// <summary>
  /// Represents a response message for a <see cref="ProGPStepInfoRequiredMessage"/> instance.
  /// </summary>
  public class ProGPStepInfoResponseMessage : StepInfoResponseMessage
  {
    /// <summary>
    /// Whether or not the GP Handled the request or not.
    /// </summary>
    public bool ProGPHandled { get; set; }
  }
}
