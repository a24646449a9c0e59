using System.Linq;

namespace ArcGIS.Desktop.Internal.Core.Assistant
{
	/// <summary>
	/// Track request contexts from the client. Will be used to build the input to the AI model.
	/// </summary>
	public abstract class AIRequestContext
	{
		/// <summary>
		/// If the attempt to get the context from the client fails, populate the error with the reason.<br />
		/// This message will become part of the request to the AI model, so it should be worded in a way that helps the AI model understand how to respond.
		/// </summary>
		public string ErrorMessage { get; set; }
	}
}
