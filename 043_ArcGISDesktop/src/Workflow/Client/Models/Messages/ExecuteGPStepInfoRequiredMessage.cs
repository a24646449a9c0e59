using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models.Messages
{
  /// <summary>
  /// Represents the message to send to the Workflow Manager Client add-in.
  /// </summary>
  public class ExecuteGPStepInfoRequiredMessage : StepInfoRequiredMessage
  {
    #region Constants
    // For JSON purposes
    internal const string FIELD_VISIBLE_PARAMS = "visibleParameters";
    #endregion

    #region Constructors
    /// <summary>
    /// Constructs a new instance of the <see cref="ExecuteGPStepInfoRequiredMessage"/> class.
    /// </summary>
    internal ExecuteGPStepInfoRequiredMessage() { }
    #endregion

    #region Properties

    /// <summary>
    /// The visible parameters of the geoprocessing tool.
    /// </summary>
    [JsonProperty]
    public PropertyDetails[] VisibleParameters { get; internal set; }

    /// <summary>
    /// The user's prompt to show on the displayed form.
    /// </summary>
    [JsonProperty]
    public string UserPrompt { get; internal set; }
    #endregion
  }
}
