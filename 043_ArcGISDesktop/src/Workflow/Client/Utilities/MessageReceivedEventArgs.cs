using System;

namespace ArcGIS.Desktop.Workflow.Client.Utilities
{
	/// <summary>
	/// Event arguments for when the client receives a message.
	/// </summary>
	internal class MessageReceivedEventArgs : EventArgs
	{
		/// <summary>
		/// Carries the UTF-8 decoded payload of one streaming message.
		/// </summary>
		public MessageReceivedEventArgs(string message)
		{
			Message = message;
		}

		public string Message { get; }
	}

	/// <summary>
	/// Event arguments for when the client has an error.
	/// </summary>
	internal class ErrorEventArgs : EventArgs
	{
		/// <summary>
		/// Raised from a failed connection, where the exception carries no message.
		/// </summary>
		public ErrorEventArgs(Exception ex)
		{
			Exception = ex;
		}

		public Exception Exception { get; }
	}
}
