using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Intelligence.Interfaces;

using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace ArcGIS.Desktop.Intelligence.Models
{
	/// <summary>
	/// Log message with the Debug log files located in : C:\Users\ {UserProfile} \AppData\Roaming\ESRI\ElraVo\Logs
	/// </summary>
	internal class ProDiagnosticsEventLogger : IEventLogger
	{
		private static ProDiagnosticsEventLogger _eventLogger;
		/// <summary>
		/// Created lazily on first access without locking; the assembly details below are also read
		/// once and then cached.
		/// </summary>
		public static ProDiagnosticsEventLogger Instance => _eventLogger ??= new ProDiagnosticsEventLogger();
		private string _assemblyFullPath;
		private string _assemblyName;
		private string _assemblyFullBuildNumber;
		private int? _assemblyBuildNumber;
		private const string productName = "ArcGISAllSource";
		private string AssemblyFullPath => _assemblyFullPath ??= Assembly.GetExecutingAssembly().Location;
		private string AssemblyName => _assemblyName ??= Path.GetFileNameWithoutExtension(AssemblyFullPath);
		private string AssemblyFullBuildNumber => _assemblyFullBuildNumber ??= FileVersionInfo.GetVersionInfo(AssemblyFullPath).FileVersion;

		/// <summary>
		/// '14.0.3621' => 3621 
		/// </summary>
		public int AssemblyBuildNumber => _assemblyBuildNumber ??= int.TryParse(AssemblyFullBuildNumber.Split('.').LastOrDefault(), out var result)
			? result : 0;
		#region Event logs

		/// <summary>
		/// Log messages with the Debug log files located in : C:\Users\{UserProfile}\AppData\Roaming\ESRI\ElraVo\Logs.
		/// The developer has 2 options for setting verbose to <see langword="true"/>, the default value is set to <see langword="false"/>.
		/// <para/>
		/// 1. Setting "verbose": true in .esriAddinX file
		/// <para/>
		/// 2. Setting "enableVerboseLogging": true in the ArcGIS Pro.exe.config file 
		/// </summary>
		/// <param name="eventType"><seealso cref="EventLog.EventType"/></param>
		/// <param name="message">Message to be logged</param>
		/// <param name="flush"><see cref="bool"/> flush the messages in the logs immediately or let the log decide when its appropriate</param>
		/// <param name="callerMemberName"></param>
		/// <param name="callerFilePath"></param>
		/// <param name="callerLineNumber"></param>
		public void EventLogWrite(EventLog.EventType eventType, string message, bool flush = false,
	[CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
		{
			// Returns before building the prefix when this event type is not being logged.
			if (!EventLog.ShouldLog(eventType))
				return;
			EventLog.Write( eventType,
							GetPrefix(eventType, callerFilePath, callerLineNumber, callerMemberName) + " " + message, flush);
		}

		/// <summary>
		/// Log messages with the Debug log files located in C:\Users\{UserProfile}\AppData\Roaming\ESRI\ElraVo\Logs
		/// </summary>
		/// <param name="eventType"><seealso cref="EventLog.EventType"/></param>
		/// <param name="message">Message to be logged</param>
		/// <param name="flush"><see cref="bool"/> flush the messages in the logs immediately or let the log decide when its appropriate</param>
		/// <param name="callerMemberName"></param>
		/// <param name="callerFilePath"></param>
		/// <param name="callerLineNumber"></param>
		public void EventLogWrite(EventLog.EventType eventType, string message, uint elapsedTimeInMilliseconds,
			bool flush = false, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
		{
			if (!EventLog.ShouldLog(eventType))
				return;
			EventLog.Write(eventType, GetPrefix(eventType, callerFilePath, callerLineNumber, callerMemberName) + " " + message, elapsedTimeInMilliseconds, flush);
		}

		/// <summary>
		/// Event Log with additional performance metrics collected.
		/// </summary>
		/// <param name="eventType"></param>
		/// <param name="message"></param>
		/// <param name="func"></param>
		/// <param name="code"></param>
		/// <param name="elapsedTimeInMilliseconds"></param>
		/// <param name="flush"></param>
		/// <param name="callerMemberName"></param>
		/// <param name="callerFilePath"></param>
		/// <param name="callerLineNumber"></param>
		public void EventLogWrite(EventLog.EventType eventType, string message, string func, string code, uint elapsedTimeInMilliseconds,
	bool flush = false, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
		{
			if (!EventLog.ShouldLog(eventType))
				return;
			// Here the caller member name appears twice: once inside the prefix and once before
			// the message.
			EventLog.Write(eventType, $"{GetPrefix(eventType, callerFilePath, callerLineNumber, callerMemberName)} {callerMemberName}: {message}", func, code, elapsedTimeInMilliseconds, flush);
		}

		/// <summary>
		/// Log messages that can be captured in the logs for debugging with <seealso cref="EventLog.EventType.Debug"/>.
		/// Logged to the same logs as <seealso cref="EventLogWrite"/>. 
		/// <para/>
		/// Log files located in : C:\Users\{UserProfile}\AppData\Roaming\ESRI\ElraVo\Logs.
		/// </summary>
		/// <param name="exception">Exception Message will be automatically be parsed. Include custom messages wih <seealso cref="EventLogWrite(EventLog.EventType, string, bool, string, string, int)"/></param>
		/// <param name="callerMemberName"></param>
		/// <param name="callerFilePath"></param>
		/// <param name="callerLineNumber"></param>
		/// <param name="flush"></param>
		public void EventLogException(Exception exception,
			[CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0,
			bool flush = false)
		{
			// Only the exception message is written, always at Debug level, so the stack trace is
			// not logged.
			EventLogWrite(EventLog.EventType.Debug, exception.Message, flush: flush, callerMemberName: callerMemberName, callerFilePath: callerFilePath, callerLineNumber: callerLineNumber);
		}

		/// <summary>
		/// Sometimes it is hard to find the assembly that logged the message. So, this prefix is set to 
		/// make finding the source file easier.
		/// </summary>
		/// <param name="eventType"><seealso cref="EventLog.EventType.Debug"/> and <seealso cref="EventLog.EventType.Error"/>
		/// include the caller file path and line number.
		/// </param>
		/// <param name="callerFilePath"></param>
		/// <param name="callerLineNumber"></param>
		/// <param name="callerMemberName"></param>
		/// <returns>Fully qualified path with caller file path, line number, and the method that called the logger</returns>
		private string GetPrefix(EventLog.EventType eventType, string callerFilePath, int callerLineNumber, string callerMemberName) => eventType is EventLog.EventType.Debug or EventLog.EventType.Error
			? $"{productName}:{callerFilePath}:{callerLineNumber}:{callerMemberName}:"
			: $"{productName}:{callerMemberName}:";

		#endregion
	}
}
