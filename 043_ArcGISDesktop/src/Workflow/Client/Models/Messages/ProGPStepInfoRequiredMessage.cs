using System.Collections.Generic;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models.Messages
{
  /// <summary>
  /// Represents the message to send to the Workflow Manager Client add-in.
  /// </summary>
  public class ProGPStepInfoRequiredMessage : StepInfoRequiredMessage
  {
		#region Constants
		// For JSON purposes
		internal const string FIELD_TOOLBOX_TYPE = "toolboxType";
		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new instance of the <see cref="ProGPStepInfoRequiredMessage"/> class.
		/// </summary>
		internal ProGPStepInfoRequiredMessage() { }

		#endregion

		#region Properties

		/// <summary>
		/// The user's prompt to show on the displayed form.
		/// </summary>
		[JsonProperty]
		public string UserPrompt { get; internal set; }

    /// <summary>
    /// The type of the toolbox needed fed in for a Pro GP Step execution.
    /// </summary>
    [JsonProperty]
    public ProToolboxType ToolboxType { get; internal set; }

    /// <summary>
    /// The toolbox that contains the tool that needs to be executed.
    /// </summary>
    [JsonProperty]
    public string Toolbox { get; internal set; }

    /// <summary>
    /// The name of the tool in the toolbox that is executed on Finish button click.
    /// </summary>
    [JsonProperty]
    public string ToolName { get; internal set; }

    /// <summary>
    /// The visibility of the GP Form dialog.
    /// </summary>
    [JsonProperty]
    public bool Visible { get; internal set; }

    /// <summary>
    /// The switch to attach GP execution report or not.
    /// </summary>
    [JsonProperty]
    public bool IsGPLogAttached { get; internal set; }

    /// <summary>
    /// The folder path where the GP execution report will be saved.
    /// </summary>
    [JsonProperty]
    public string GPLogAttachmentFolder { get; internal set; }

    /// <summary>
    /// The collection of the name, value pairs for the attributes of the tool we are running.
    /// </summary>
    [JsonProperty]
    public System.Collections.Generic.List<NameValuePair> Parameters { get; internal set; }
    #endregion
  }
}
