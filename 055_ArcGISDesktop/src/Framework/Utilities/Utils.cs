using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;


namespace ArcGIS.Desktop.Framework.Utilities
{
	/// <summary>
	/// Class for notifying subscribers of broadcast events
	/// </summary>
	/// <example>
	/// <code title="Example Code">
	/// <![CDATA[
	/// void Init()
	/// {
	///   Task.Factory.StartNew(() =>
	///   {
	///      Broadcast.Subscribe(customChannel, OnMessage);
	///   });
	/// }
	/// void Publish()
	/// {
	///   Broadcast.Publish(customChannel, 100, "Hello");
	/// }
	/// void OnMessage(int msgID, string message)
	/// {
	///   Debug.WriteLine($"ID: {msgID}, Message: {message}");
	/// }
	/// ]]>
	/// </code>
	/// </example>
	///
	public static class Broadcast
	{
		static ulong _counter = 0;
		static object _lock = new object();
		/// <summary>
		/// Created by the static initializer, so the native subscription is registered the first
		/// time Broadcast is used. Holding it in a static field keeps the callback object reachable
		/// for as long as the native side can call it.
		/// </summary>
		static CallbackSync _sync = new CallbackSync();
		static Dictionary<ulong, CallbackEntry> _entries = new Dictionary<ulong, CallbackEntry>();

		/// <summary>
		/// Add a subscriber to broadcast messages on the specified channel.
		/// </summary>
		/// <param name="channel">Broadcast channel, may be <see cref="Guid.Empty"/> to subscribe to all channels.</param>
		/// <param name="action">Callback action to call with the message when received.</param>
		/// <returns>A cookie to later use to unsubscribe</returns>
		/// <remarks>
		/// It is recommended that subscribers perform their work on a background thread as to avoid
		/// blocking the processing of any of the other subscribers.
		/// </remarks>
		/// <example>
		/// <code title="Example Code">
		/// <![CDATA[
		/// void Init()
		/// {
		///   Task.Factory.StartNew(() =>
		///   {
		///      Broadcast.Subscribe(customChannel, OnMessage);
		///   });
		/// }
		/// void OnMessage(int msgID, string message)
		/// {
		///   Debug.WriteLine(message);
		/// }
		/// ]]>
		/// </code>
		/// </example>
		public static ulong Subscribe(Guid channel, Action<int, string> action)
		{
			var entry = new CallbackEntry(channel, action);
			ulong id = 0;
			lock (_lock)
			{
				// Pre-increment makes the first cookie 1, so 0 never identifies a subscriber.
				// Subscribing the same action twice yields two cookies, and the action is then
				// called twice per message.
				id = ++_counter;
				_entries.Add(id, entry);
			}
			return id;
		}

		/// <summary>
		/// Remove a subscriber
		/// </summary>
		/// <param name="cookie">Identifying cookie returned from <see cref="Subscribe(Guid, Action{int, string})"/></param>
		public static void Unsubscribe(ulong cookie)
		{
			lock (_lock)
			{
				// An unknown or already removed cookie is ignored.
				if (_entries.ContainsKey(cookie))
					_entries.Remove(cookie);
			}
		}

		/// <summary>
		/// Publish a message on the specified channel to subscribers
		/// </summary>
		/// <param name="channel">Identifier for the channel to broadcast on. The <see cref="Guid.Empty"/> channel is reserved to subscribe to all channels</param>
		/// <param name="messageID">Numeric identifier for the message</param>
		/// <param name="message">Message payload</param>
		/// <returns>True if successfully published</returns>
		/// <remarks>
		/// A good place to publish messages is when receiving window events
		/// <example>
		/// <code title="Example Usage">
		/// <![CDATA[
		/// public class CustomDockpane : DockPane, IMessageFilter
		/// {
		///   bool _published = false;
		///   const int DOCKPANE_READY = 100;
		///   readonly Guid CUSTOM_DOCKPANE_CHANNEL = new Guid("9a96583a-c9e8-4832-a850-0579f81b2e65");
		///   public bool PreFilterMessage(ref Message m)
		///   {
		///     if (!_published)
		///     {
		///       // For receivers in different threads, publish the message only after the dockpane has been
		///       // fully created and visible (see Show()). A good place to do this is in the WndProc handler which
		///       // indicates the window has become visible.
		///       switch(m.Msg)
		///       {
		///       case UnsafeNative.WM_ACTIVATE:
		///         {
		///           var wp     = m.WParam.ToInt32();
		///           var reason = wp & 0xFFFF;
		///           
		///           if (reason == WA_ACTIVE || reason == WA_CLICKACTIVE)
		///           {
		///             _published = true;
		///             Broadcast.Publish(CUSTOM_DOCKPANE_CHANNEL, DOCKPANE_READY, "");
		///           }
		///         }
		///         break;
		///       }
		///     }
		///     return false;
		///   }
		/// }
		/// ]]>
		/// </code>
		/// </example>
		/// </remarks>
		public static bool Publish(Guid channel, int messageID, string message)
		{
			return Broadcast_Publish(channel, messageID, message);
		}
		// Main receiver of broadcast events
		private static void OnMessage(Guid channel, int messageID, string message)
		{
			Dictionary<ulong, CallbackEntry> entries = null;
			lock (_lock)
			{
				// Create local copy so we don't hold the lock while calling the subscriber callbacks
				entries = new Dictionary<ulong, CallbackEntry>(_entries);
			}

			// Callbacks run one after another on the thread that delivered the message. A slow
			// subscriber delays every later one, and an exception thrown by a callback stops
			// delivery to the remaining entries.
			foreach (var e in entries)
			{
				// If specified subscriber wants only communication on specific channel, filter out the non channel messages
				if (e.Value._channel == channel || e.Value._channel == Guid.Empty)
					e.Value._action(messageID, message);
			}
		}

		// Internal IBroadcasterCallback implementer
		private class CallbackSync : IBroadcasterCallback
		{
			private ulong _cookie = 0;

			[DllImport("DADFLib.dll", EntryPoint = "Broadcast_Unsubscribe")]
			internal static extern void Broadcast_Unsubscribe(ulong cookie);

			public CallbackSync()
			{
				_cookie = Broadcast.Broadcast_Subscribe(this);
			}

			public void OnMessage(Guid channel, int msgID, string message)
			{
				Broadcast.OnMessage(channel, msgID, message);
			}

			public void Unsubscribe()
			{
				Broadcast_Unsubscribe(this._cookie);
			}
		}

		internal static void Shutdown()
		{
			lock (_lock)
			{
				_entries.Clear();
				// Managed entries are cleared and the single native subscription is released under
				// the same lock. A later Subscribe still adds an entry, but nothing delivers
				// messages to it.
				_sync.Unsubscribe();
			}
		}


		[DllImport("DADFLib.dll", EntryPoint = "Broadcast_Subscribe")]
		internal static extern ulong Broadcast_Subscribe(IBroadcasterCallback handler);
		/// <summary>
		/// U1 reads the native result as a one-byte bool. The message crosses as a BSTR.
		/// </summary>
		[DllImport("DADFLib.dll", EntryPoint = "Broadcast_Publish")]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool Broadcast_Publish(Guid channel, int msgID, [MarshalAs(UnmanagedType.BStr)] string message);
		[DllImport("DADFLib.dll", EntryPoint = "Broadcast_GetCount")]
		internal static extern int Broadcast_GetCount();

		// Defines a single callback registration. Private helper class.
		private struct CallbackEntry
		{
			public Guid _channel;
			public Action<int, string> _action;

			public CallbackEntry(Guid channel, Action<int, string> action)
			{
				_channel = channel;
				_action = action;
			}
		}
	};

	/// <summary>
	/// Utilities for recording/reading metrics and diagnostic messages/scenarios
	/// </summary>
	public static class EventLog
	{
		/// <summary>
		/// Values are cast to int or passed directly to the native log, so renumbering or
		/// reordering them changes which level is recorded and compared.
		/// </summary>
		public enum EventType
		{
			Error = 0,
			Warning,
			Information,
			Debug,
			// The finer levels and kinds of entry that the parts log.
			Trace,
			Verbose,
			Performance,
			Critical,
			Exception,
			PlugInMessage,
			Insight,
			External,
			Monitoring,
			TimingPerformance,
			// The other names of the levels above.
			ERROR = Error,
			DEBUG = Debug,
			Info = Information
		}

		[DllImport("DADFLib.dll", EntryPoint = "EventLogEnable")]
		static extern bool EventLogEnable();

		[DllImport("DADFLib.dll", EntryPoint = "EventLogDisable")]
		static extern bool EventLogDisable();

		[DllImport("DADFLib.dll", EntryPoint = "EventLogIsEnabled")]
		static extern bool EventLogIsEnabled();

		[DllImport("DADFLib.dll", EntryPoint = "EventLogWrite")]
		static extern bool EventLogWrite(int eventType, [MarshalAs(UnmanagedType.LPWStr)] string entry, bool flush);

		[DllImport("DADFLib.dll", EntryPoint = "EventLogWriteEx")]
		static extern bool EventLogWriteEx(int eventType, [MarshalAs(UnmanagedType.LPWStr)] string entry, [MarshalAs(UnmanagedType.LPWStr)] string func, [MarshalAs(UnmanagedType.LPWStr)] string code, uint elapsed, bool flush);

		[DllImport("DADFLib.dll", EntryPoint = "EventLogWriteAttributes")]
		static extern bool EventLogWriteAttributes(int eventType, [MarshalAs(UnmanagedType.SafeArray)] string[,] attributes, [MarshalAs(UnmanagedType.LPWStr)] string func, [MarshalAs(UnmanagedType.LPWStr)] string code, uint elapsed, bool flush);

		[DllImport("DADFLib.dll", EntryPoint = "EventLogIncrementCounter")]
		static extern void EventLogIncrementCounter([MarshalAs(UnmanagedType.LPWStr)] string counterName);

		[DllImport("DADFLib.dll", EntryPoint = "EventLogGetCounterValue")]
		static extern ulong EventLogGetCounterValue([MarshalAs(UnmanagedType.LPWStr)] string counterName);

		[DllImport("DADFLib.dll", EntryPoint = "EventLogSetCounterValue")]
		static extern ulong EventLogSetCounterValue([MarshalAs(UnmanagedType.LPWStr)] string counterName, ulong value);

		[DllImport("DADFLib.dll", EntryPoint = "EventLogGetCounterNames")]
		static extern void EventLogGetCounterNames([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] counterNames);

		[DllImport("DADFLib.dll", EntryPoint = "EventLogGetLogLevel")]
		internal static extern EventType EventLogGetLogLevel();

		[DllImport("DADFLib.dll", EntryPoint = "EventLogSetLogLevel")]
		internal static extern void EventLogSetLogLevel(EventType level);

		/// <summary>
		/// One-byte bool return, as in Broadcast_Publish. The other bool imports here use the
		/// default four-byte marshalling.
		/// </summary>
		[DllImport("DADFLib.dll", EntryPoint = "EventLogShouldLog")]
		[return: MarshalAs(UnmanagedType.U1)]
		static extern bool EventLogShouldLog(EventType level);

		internal static void Enable(bool enable)
		{
			// The native success result is discarded in both branches.
			if (enable)
				EventLogEnable();
			else
				EventLogDisable();
		}

		/// <summary>
		/// Check if event logging is enabled
		/// </summary>
		/// <returns>True if event logging is enabled, false if disabled</returns>
		/// <remarks>
		/// Use this method to quickly check if event logging is enabled before writing new events to the log
		/// </remarks>
		/// <example>
		/// <code title="Example Code">
		/// <![CDATA[
		/// if (EventLog.IsEnabled)
		///   EventLog.Write(EventLog.EventType.Information, "A really expensive string must be built before writing a message. A guard like this helps optimize this case.");
		/// ]]>
		/// </code>
		/// </example>
		public static bool IsEnabled
		{
			get
			{
				return EventLogIsEnabled();
			}
		}

		/// <summary>
		/// Quick check if event log entries of this type will be recorded.
		/// </summary>
		/// <param name="type">Type of event to check</param>
		/// <returns>True if event entries of this type will be logged</returns>
		/// <remarks>
		/// Use this method to quickly check if event logging is enabled before writing new events to the log.
		/// This is equivalent to call <code>EventLog.ShouldLog(type) &amp;&amp; EventLog.IsEnabled</code>
		/// </remarks>
		/// <example>
		/// <code title="Example Code">
		/// <![CDATA[
		/// if (EventLog.ShouldLog(EventLog.EventType.Information))
		///   EventLog.Write(EventLog.EventType.Information, "A really expensive string must be built before writing a message. A guard like this helps optimize this case.");
		/// ]]>
		/// </code>
		/// </example>
		public static bool ShouldLog(EventType type)
		{
			return EventLogShouldLog(type);
		}

		/// <summary>
		/// Write an entry to the event log
		/// </summary>
		/// <param name="type">Event classification</param>
		/// <param name="entry">Detailed event description</param>
		/// <param name="flush">If true, the event is written to the underlying stream immediately.</param>
		///	<remarks>
		///	If the log is not enabled, no events are written
		///	</remarks>
		///	<example>
		///	<code title="Example Code">
		/// <![CDATA[
		/// var name = "John Doe";
		/// EventLog.Write(EventLog.EventType.Information, $"User signed in: {name}");
		/// ]]>
		/// </code>
		///	</example>
		/// <seealso cref="Enable(bool)"/>
		/// <seealso cref="IsEnabled"/>
		public static void Write(EventType type, string entry, bool flush = false)
		{
			EventLogWrite((int)type, entry, flush);
		}

		/// <summary>
		/// Write an entry to the event log
		/// </summary>
		/// <param name="type">Event classification</param>
		/// <param name="entry">Detailed event description</param>
		/// <param name="elapsed">Elapsed time (ms spent processing the event)</param>
		/// <param name="flush">If true, the event is written to the underlying stream immediately.</param>
		public static void Write(EventType type, string entry, uint elapsed, bool flush = false)
		{
			// Null func and code are passed when the caller supplies only an elapsed time.
			EventLogWriteEx((int)type, entry, null, null, elapsed, flush);
		}

		/// <summary>
		/// Write an entry to the event log
		/// </summary>
		/// <param name="type">Event classification</param>
		/// <param name="entry">Detailed event description</param>
		/// <param name="elapsed">Elapsed time (ms spent processing the event)</param>
		/// <param name="flush">If true, the event is written to the underlying stream immediately.</param>
		public static void Write(EventType type, string entry, string func, string code, uint elapsed = 0, bool flush = false)
		{
			EventLogWriteEx((int)type, entry, func, code, elapsed, flush);
		}

		/// <summary>
		/// As above, for callers that say whether the log view highlights the entry; the native log
		/// keeps no highlighting, so the entry is written the same way either way.
		/// </summary>
		public static void Write(EventType type, string entry, string func, string code, bool colorizeEntry, uint elapsed = 0, bool flush = false)
		{
			EventLogWriteEx((int)type, entry, func, code, elapsed, flush);
		}

		public static void Write(EventType type, (string,string)[] customEventData, string func, string code, uint elapsed = 0, bool flush = false)
		{
			int count = customEventData.Length;
			// An empty pair list writes nothing, and the native log is never called.
			if (count == 0) return;
			// Row 0 holds the names and row 1 the values, one column per pair. For example,
			// [("a","1"),("b","2")] gives arr[0,0]="a", arr[0,1]="b", arr[1,0]="1", arr[1,1]="2".
			// The array is marshalled as a two-dimensional SAFEARRAY.
			var arr = new string[2, count];
			for (int i = 0; i < count; ++i)
			{
				arr[0, i] = customEventData[i].Item1;
				arr[1, i] = customEventData[i].Item2;
			}
			EventLogWriteAttributes((int)type, arr, func, code, elapsed, flush);
		}

		public static void Write(EventType type, (string, string)[] customEventData, uint elapsed = 0, bool flush = false)
		{
			int count = customEventData.Length;
			// Same layout as the overload above, but without func and code.
			if (count == 0) return;
			var arr = new string[2, count];
			for (int i = 0; i < count; ++i)
			{
				arr[0, i] = customEventData[i].Item1;
				arr[1, i] = customEventData[i].Item2;
			}
			EventLogWriteAttributes((int)type, arr, null, null, elapsed, flush);
		}
		/// <summary>
		/// Increment the specified counter (adds a single count)
		/// </summary>
		/// <param name="counterName">Name of counter</param>
		/// <example>
		/// <code title="Example Code">
		/// <![CDATA[
		/// EventLog.IncrementCounter("foo");
		/// ]]>
		/// </code>
		/// </example>
		public static void IncrementCounter(string counterName)
		{
			EventLogIncrementCounter(counterName);
		}

		/// <summary>
		/// Set the value of the counter
		/// </summary>
		/// <param name="counterName">Name of counter</param>
		/// <param name="value">Counter value to set</param>
		/// <example>
		/// <code title="Example Code">
		/// <![CDATA[
		/// EventLog.SetCounterValue("foo", 10);
		/// ]]>
		/// </code>
		/// </example>
		public static void SetCounterValue(string counterName, ulong value)
		{
			// The value returned by the native call is discarded.
			EventLogSetCounterValue(counterName, value);
		}

		/// <summary>
		/// Get the counter value
		/// </summary>
		/// <param name="counterName">Name of counter</param>
		/// <returns>Current counter value</returns>
		/// <example>
		/// <code title="Example Code">
		/// <![CDATA[
		/// EventLog.IncrementCounter("foo");
		/// EventLog.IncrementCounter("foo");
		/// var count = EventLog.GetCounterValue("foo");
		/// Debug.Assert(count == 2);
		/// ]]>
		/// </code>
		/// </example>
		public static ulong GetCounterValue(string counterName)
		{
			return EventLogGetCounterValue(counterName);
		}

		/// <summary>
		/// Get names of all counters in use.
		/// </summary>
		/// <example>
		/// <code title="Example Code">
		/// <![CDATA[
		/// EventLog.IncrementCounter("foo");
		/// EventLog.IncrementCounter("bar");
		/// EventLog.IncrementCounter("foo");
		/// EventLog.IncrementCounter("foo");
		/// EventLog.IncrementCounter("bar");
		/// var names = EventLog.GetCounterNames();
		/// Debug.Assert((new HashSet{"foo", "bar"}).SetEquals(names));
		/// ]]>
		/// </code>
		/// </example>
		public static string[] GetCounterNames()
		{
			// The SAFEARRAY of BSTRs is converted to a managed string array by the marshaller.
			EventLogGetCounterNames(out var names);
			return names;
		}
	}

	/// <summary>
	/// Wraps a named property set in UIFrameworkUtil.dll that other applications can also read and
	/// post to. Values are strings only.
	/// </summary>
	internal class InterApplicationPropertySet
	{

		string _setName = "";

		internal InterApplicationPropertySet(string setName)
		{
			this._setName = setName;
			// The registration result is ignored, so the object is usable even when registration
			// fails.
			RegisterPropset(setName);
		}

		/// <summary>
		/// CharSet.Unicode passes all string arguments as UTF-16.
		/// </summary>
		[DllImport("UIFrameworkUtil.dll", CharSet = CharSet.Unicode)]
		internal static extern bool RegisterPropset(string setName);

		[DllImport("UIFrameworkUtil.dll", CharSet = CharSet.Unicode)]
		internal static extern void UnregisterPropset(string setName);

		[DllImport("UIFrameworkUtil.dll", CharSet = CharSet.Unicode)]
		internal static extern bool PostPropsetProperty(string setName, string prop, string value);

		/// <summary>
		/// The returned BSTR is converted to a managed string and released by the marshaller.
		/// </summary>
		[DllImport("UIFrameworkUtil.dll", CharSet = CharSet.Unicode)]
		[return: MarshalAs(UnmanagedType.BStr)]
		internal static extern string GetPropsetProperty(string setName, string prop);

		/// <summary>
		/// Post a string property in the set
		/// </summary>
		/// <param name="prop">Property to set</param>
		/// <param name="value">Value to set</param>
		internal void PostProperty(string prop, string value)
		{
			// A null or empty set name makes posting a no-op. This includes every call made after
			// DeleteSet.
			if (!string.IsNullOrEmpty(_setName))
				PostPropsetProperty(_setName, prop, value);
		}

		/// <summary>
		/// Get a stringproperty from the property set.
		/// </summary>
		/// <param name="prop">The property to query the value of</param>
		/// <returns>The property value</returns>
		internal string GetPropertyValue(string prop)
		{
			if (!string.IsNullOrEmpty(_setName))
			{
				return GetPropsetProperty(_setName, prop);
			}
			// An empty string is returned when there is no set name, not null.
			return "";
		}

		/// <summary>
		/// Delete this inter-process communication set.
		/// </summary>
		internal void DeleteSet()
		{
			UnregisterPropset(_setName);
			// Clearing the name turns later PostProperty and GetPropertyValue calls into no-ops.
			_setName = "";
		}
	}





	#region Reflection

	internal static class ReflectionHelper
	{
		/// <summary>
		/// NonPublic lets these lookups reach private members. Only instance members are searched.
		/// </summary>
		const BindingFlags MethodBindingFlags = BindingFlags.NonPublic
												  | BindingFlags.Public
												  | BindingFlags.Instance
												  | BindingFlags.FlattenHierarchy
												  | BindingFlags.NonPublic
												  | BindingFlags.InvokeMethod;

		public static void SetField(this object target, string property, object value)
		{
			Field(target, property)?.SetValue(target, value);
		}

		public static object GetField(this object target, string name)
		{
			var info = Field(target, name);
			// Null when no field with that name exists on the runtime type.
			return info?.GetValue(target);
		}

		/// <summary>
		/// Looks up the field on the runtime type of target. Private fields declared only on a base
		/// type are not returned by this lookup.
		/// </summary>
		private static FieldInfo Field(object target, string name)
		{
			var type = target.GetType();
			return type?.GetField(name, BindingFlags.NonPublic
																		  | BindingFlags.Public
																		  | BindingFlags.Instance
																		  | BindingFlags.FlattenHierarchy
																		  | BindingFlags.GetField);
		}

		public static object GetProperty(this object target, string name)
		{
			// Null when no property with that name exists. An indexer cannot be read this way,
			// because no index arguments are passed.
			return Property(target, name)?.GetValue(target);
		}

		private static PropertyInfo Property(object target, string name)
		{
			return target.GetType()?.GetProperty(name, BindingFlags.NonPublic
																					  | BindingFlags.Public
																					  | BindingFlags.Instance
																					  | BindingFlags.FlattenHierarchy
																					  | BindingFlags.GetProperty);
		}

		public static void SetProperty(this object target, string property, object value)
		{
			// A missing property is ignored silently.
			Property(target, property)?.SetValue(target, value);
		}

		private static MethodInfo Method(object target, string name, Type[] types)
		{
			// Only a method whose parameter types match exactly is found. Assignable types do not
			// match.
			return target?.GetType().GetMethod(name, MethodBindingFlags,
																	   null, CallingConventions.Any, types, null);
		}

		public static MethodInfo Method(object target, string name)
		{
			var methods = target.GetType().GetMethods(MethodBindingFlags);

			// Ignores parameters and returns the first overload with the name. GetMethods does not
			// guarantee an order, so with overloads the choice is not fixed.
			return methods?.FirstOrDefault(i => i.Name.Equals(name, StringComparison.Ordinal));
		}

		public static object Call(this object target, string methodName, params object[] paramenters)
		{
			// Parameter types come from the runtime type of each argument. For example, passing a
			// string selects an overload taking string, not one taking object. A null argument is
			// matched as object. Null is returned, and nothing is invoked, when no method matches.
			return Method(target, methodName, paramenters.Select(i => i?.GetType() ?? typeof(object)).ToArray())
				?.Invoke(target, paramenters);
		}
	}
	#endregion
}
