/*
 * Event arguments for web socket events: one holds a received text message, the other holds the
 * exception that was reported.
 */
using System;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Events
{
	internal class WebSocketMessageReceivedEventArgs : EventArgs
	{
		public WebSocketMessageReceivedEventArgs(string message)
		{
			Message = message;
		}
		
		public string Message { get; }
	}

	internal class WebSocketErrorEventArgs : EventArgs
	{
		public WebSocketErrorEventArgs(Exception ex)
		{
			Exception = ex;
		}
		
		public Exception Exception { get; }
	}
}
