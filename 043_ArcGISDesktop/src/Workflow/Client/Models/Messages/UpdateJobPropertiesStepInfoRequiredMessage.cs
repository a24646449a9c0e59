using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models.Messages
{
  /// <summary>
  /// Represents the message to send to the Workflow Manager Client plugin.
  /// </summary>
  public class UpdateJobPropertiesStepInfoRequiredMessage : StepInfoRequiredMessage
  {
    #region Constants
    // For JSON purposes
    internal const string FIELD_PROMPT = "prompt";
    /// <summary>
    /// The JSON key names are camel case while the properties are Pascal case. Newtonsoft.Json
    /// matches names case-insensitively when reading, so "properties" still binds to Properties.
    /// </summary>
    internal const string FIELD_PROPERTIES = "properties";
    #endregion

    #region Constructors
    /// <summary>
    /// Constructs a new instance of the <see cref="UpdateJobPropertiesStepInfoRequiredMessage"/> class.
    /// </summary>
    internal UpdateJobPropertiesStepInfoRequiredMessage() { }
    #endregion

    #region Properties

    /// <summary>
    /// The Id of the parent job template.
    /// </summary>
    [JsonProperty]
    public string JobTemplateId { get; internal set; }

    /// <summary>
    /// The prompt to show on the displayed form.
    /// </summary>
    [JsonProperty]
    public string Prompt { get; internal set; }

    /// <summary>
    /// The information about the properties that need to be updated.
    /// </summary>
    [JsonProperty]
    public UpdateJobPropertyDetails[] Properties { get; internal set; }

    /// <summary>
    /// The user's prompt to show on the displayed form.
    /// </summary>
    [JsonProperty]
    public string UserPrompt { get; internal set; }

    /// <summary>
    /// The step mode.
    /// </summary>
    [JsonProperty]
    public StepMode StepMode { get; internal set; }

    #endregion
  }
}
