using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models.Messages
{
  /// <summary>
  /// Represents the message to send to the Workflow Manager Client plugin.
  /// </summary>
  public class OpenAppStepInfoRequiredMessage : StepInfoRequiredMessage
  {
    #region Constants
    // For JSON purposes
    internal const string FIELD_APP_URL = "appUrl";
    #endregion


    #region Constructors

    /// <summary>
    /// Constructs a new instance of the <see cref="OpenAppStepInfoRequiredMessage"/> class.
    /// </summary>
    internal OpenAppStepInfoRequiredMessage() { }

    #endregion

    #region Properties

    /// <summary>
    /// The URL of the web app to open.
    /// </summary>
    [JsonProperty]
    public string AppUrl { get; internal set; }

    #endregion
  }
}
