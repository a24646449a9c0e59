namespace ArcGIS.Desktop.Internal.Core.Assistant
{
	/// <summary>
	/// An object to track the interactions between the user and the AI Assistant.
	/// </summary>
	public class AIConversationItem
	{
		/// <summary>
		/// What the user asked.
		/// </summary>
		public string Request { get; set; }

		/// <summary>
		/// How the AI assistant replied.
		/// </summary>
		public string Response { get; set; }
	}
}
