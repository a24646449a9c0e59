/*
 * Logging contract for messages tagged with an EventLog event type, and for exceptions. When
 * callers omit callerMemberName, CallerMemberName fills in the calling member's name.
 */
using ArcGIS.Desktop.Framework.Utilities;
using System;
using System.Runtime.CompilerServices;
using EventType = ArcGIS.Desktop.Framework.Utilities.EventLog.EventType;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
	internal interface IEventLogger
	{
		// ReSharper disable once UnusedMember.Global
		void EventLogWrite(EventType eventType, string message, bool flush = false, [CallerMemberName] string callerMemberName = "");

		void EventLogException(Exception exception, [CallerMemberName] string callerMemberName = "");
	}
}
