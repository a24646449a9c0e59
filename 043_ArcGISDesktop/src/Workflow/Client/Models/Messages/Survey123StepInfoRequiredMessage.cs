using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models.Messages
{
  /// <summary>
  /// Represents the message to send to the Workflow Manager Client plugin.
  /// </summary>
  public class Survey123StepInfoRequiredMessage : StepInfoRequiredMessage
  {
    #region Constants
    // For JSON purposes
    internal const string FIELD_SURVEY_ID = "surveyId";
    #endregion

    #region Constructors
    /// <summary>
    /// Constructs a new instance of the <see cref="Survey123StepInfoRequiredMessage"/> class.
    /// </summary>
    internal Survey123StepInfoRequiredMessage() { }
    #endregion

    #region Properties
    /// <summary>
    /// The portal type.
    /// </summary>
    [JsonProperty]
    public PortalType PortalType { get; internal set; }
    /// <summary>
    /// The base URL of the portal.
    /// </summary>
    [JsonProperty]
    public string PortalUrl { get; internal set; }
    /// <summary>
    /// The ID of the parent job.
    /// </summary>
    [JsonProperty]
    public string GlobalId { get; internal set; }
    /// <summary>
    /// The name of the job.
    /// </summary>
    [JsonProperty]
    public string Name { get; internal set; }
    /// <summary>
    /// The ID of the Survey123 survey.
    /// </summary>
    [JsonProperty]
    public string SurveyId { get; internal set; }
    /// <summary>
    /// The survey mode.
    /// </summary>
    [JsonProperty]
    public SurveyMode SurveyMode { get; internal set; }
    #endregion

    #region Internal Properties
    /// <summary>
    /// The [JsonProperty] attribute makes Newtonsoft.Json include this internal property when
    /// serializing and deserializing, even though it is not public.
    /// </summary>
    [JsonProperty]
    internal string SurveyRecordType { get; set; }
    /// <summary>
    /// RelationshipType and SurveyRecordType sit together here as internal-use values, but only
    /// RelationshipType can be read outside the assembly.
    /// </summary>
    [JsonProperty]
    public RelationshipType RelationshipType { get; internal set; }
    #endregion
  }
}
