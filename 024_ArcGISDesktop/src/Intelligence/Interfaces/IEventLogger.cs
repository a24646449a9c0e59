using System;
using System.Runtime.CompilerServices;

using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace ArcGIS.Desktop.Intelligence.Interfaces
{
	/// <summary>
	/// Interface for: <seealso cref="Models.ProDiagnosticsEventLogger"/>, the logger that the modules hand to their services.
	/// </summary>
	internal interface IEventLogger
	{
		void EventLogWrite(EventLog.EventType eventType, string message, bool flush = false,
			[CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0);

		void EventLogException(Exception exception,
			[CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0,
			bool flush = false);
	}
}
