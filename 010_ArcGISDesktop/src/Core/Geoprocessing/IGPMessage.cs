using System;

namespace ArcGIS.Desktop.Core.Geoprocessing
{
	/// <summary>
	/// Represents a message generated during the tool execution
	/// </summary>
	public interface IGPMessage
	{
		/// <summary>
		/// The message type
		/// </summary>
		GPMessageType Type { get; }

		/// <summary>
		/// The message text
		/// </summary>
		string Text { get; }


		/// <summary>
		/// The error code associated with the message
		/// </summary>
		int ErrorCode { get; }
	}
}
