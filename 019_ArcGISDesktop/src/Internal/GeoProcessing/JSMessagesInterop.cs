/*
 * Exposes geoprocessing messages through COM-visible objects that report a message count, return
 * each message as JSON by index, and supply a small settings array and a Copy All context menu.
 * Each subclass holds its source only through a weak reference, so once that source is collected
 * every call falls back to 0, null or no action. Errors are swallowed throughout and turn into
 * those same empty results. A separate helper rebuilds typed objects from NRBF binary payloads by
 * reading their fields by name.
 */
using System;
using System.Collections.Generic;
using System.Formats.Nrbf;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
	public static class MBExtensions
	{
		/// <summary>
		/// Midpoint of the rectangle: for Rect(10, 20, 100, 40) the result is (60, 40).
		/// </summary>
		public static Point Center(this Rect rect)
		{
			return new Point(rect.Left + rect.Width / 2.0, rect.Top + rect.Height / 2.0);
		}
	}

	internal class NRBFDeserializer
	{
		/// <summary>
		/// Decodes the base64 text and delegates to the stream overload; malformed base64 or any
		/// later failure yields (null, false).
		/// </summary>
		public static ValueTuple<object, bool> Deserialize(string base64, Type t)
		{
			try
			{
				return NRBFDeserializer.Deserialize(new MemoryStream(Convert.FromBase64String(base64), false), t);
			}
			catch (Exception)
			{
			}
			return new ValueTuple<object, bool>(null, false);
		}

		public static ValueTuple<object, bool> Deserialize(Stream strm, Type t)
		{
			try
			{
				// Streams without an NRBF payload header return (null, false) without decoding,
				// and the flag is true only when the whole object graph was rebuilt.
				if (NrbfDecoder.StartsWithPayloadHeader(strm))
				{
					return new ValueTuple<object, bool>(NRBFDeserializer.ReconstructInstance(NrbfDecoder.DecodeClassRecord(strm, null, false), t), true);
				}
			}
			catch (Exception)
			{
			}
			return new ValueTuple<object, bool>(null, false);
		}

		/// <summary>
		/// Requires a parameterless constructor on the target type and visits every public and
		/// non-public instance field, reading the record member that has exactly the field's name,
		/// so a member missing from the record throws and the caller reports failure for the whole
		/// payload.
		/// </summary>
		private static object ReconstructInstance(ClassRecord record, Type targetType)
		{
			object instance = Activator.CreateInstance(targetType);
			foreach (FieldInfo fieldInfo in targetType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				string name = fieldInfo.Name;
				Type fieldType = fieldInfo.FieldType;
				object value;
				// Non-primitive structs and classes other than string or arrays recurse into the
				// nested class record stored under the same member name.
				if (fieldType != null && ((fieldType.IsValueType && !fieldType.IsPrimitive) || (fieldType.IsClass && fieldType != typeof(string) && !fieldType.IsArray)))
				{
					value = NRBFDeserializer.ReconstructInstance(record.GetClassRecord(name), fieldType);
				}
				else
				{
					object simpleValue;
					if (fieldType == null || !fieldType.IsClass || !(fieldType == typeof(string)))
					{
						// Array fields and other non-primitive types that reach this point are
						// assigned null.
						if (fieldType == null || !fieldType.IsPrimitive)
						{
							simpleValue = null;
						}
						else
						{
							Type type = fieldType;
							object primitiveValue;
							// Among primitives only int, double, bool and byte are read; others
							// such as long or float are assigned null.
							if (type == typeof(int))
							{
								primitiveValue = record.GetInt32(name);
							}
							else if (type == typeof(string))
							{
								primitiveValue = record.GetString(name);
							}
							else if (type == typeof(byte[]))
							{
								primitiveValue = ((SZArrayRecord<byte>)record.GetArrayRecord(name)).GetArray(true);
							}
							else if (type == typeof(double))
							{
								primitiveValue = record.GetDouble(name);
							}
							else if (type == typeof(bool))
							{
								primitiveValue = record.GetBoolean(name);
							}
							else if (type == typeof(byte))
							{
								primitiveValue = record.GetByte(name);
							}
							else
							{
								primitiveValue = null;
							}
							simpleValue = primitiveValue;
						}
					}
					else
					{
						simpleValue = record.GetString(name);
					}
					value = simpleValue;
				}
				fieldInfo.SetValue(instance, value);
			}
			return instance;
		}
	}

	[ComVisible(true)]
	public abstract class JSMessagesInterop
	{
		/// <summary>
		/// Returns null for blank text, for Definition messages when skip_definition is set, and
		/// when the message cannot be read or serialized; otherwise JSON built from the IGPMessage
		/// members.
		/// </summary>
		protected static string msg_format_web(IGPMessage msg, bool skip_definition = true)
		{
			try
			{
				if (msg.Type == GPMessageType.Definition && skip_definition)
				{
					return null;
				}
				if (string.IsNullOrEmpty(msg.Text.Trim()))
				{
					return null;
				}
				return JsonSerializer.Serialize<IGPMessage>(msg, (JsonSerializerOptions)null);
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Evaluated once on first use, so a theme change later in the process is not reflected in
		/// any settings array.
		/// </summary>
		protected static Lazy<string> theme = new Lazy<string>(delegate ()
		{
			return (FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark) ? "dark" : "light";
		});

		/// <summary>
		/// Values for the third settings slot; the subclasses write these same literals directly.
		/// </summary>
		protected const string autoscroll_on = "autoscroll-on";

		protected const string autoscroll_off = "";

		/// <summary>
		/// The index arrives as a double and is truncated to int before use.
		/// </summary>
		public abstract string getMessage(double idx);

		public abstract int getCount();

		public void launchHelp(string str)
		{
			log_converter.launch_error_help(str);
		}

		/// <summary>
		/// Both subclasses fill five positional slots in the same order: theme, no-details text,
		/// autoscroll flag, help text and flow direction.
		/// </summary>
		public abstract string[] settings { get; }

		internal abstract object data { get; }

		internal int processed { get; set; }

		internal abstract ContextMenu context_menu { get; }
	}

	[ComVisible(true)]
	public class InteropToolHistoryData : JSMessagesInterop
	{
		/// <summary>
		/// Weak, so this object never keeps the tool history alive.
		/// </summary>
		private WeakReference<toolHistoryData> _thd;

		/// <summary>
		/// Compared with the filter key in getCount and reset to 0 when no message types are
		/// omitted.
		/// </summary>
		private int _state;

		private string[] _settings;

		/// <summary>
		/// When non-null, getMessage indexes this list instead of the full history, so indices
		/// match only the count returned by the latest getCount.
		/// </summary>
		private List<IGPMessage> _filtered;

		internal InteropToolHistoryData(toolHistoryData th)
		{
			this._thd = new WeakReference<toolHistoryData>(th);
			// Captured once at construction, so the autoscroll flag reflects whether the tool was
			// running at that moment.
			this._settings = new string[]
			{
				JSMessagesInterop.theme.Value,
				GpResources.no_details_display,
				th.Progress.IsRunning ? "autoscroll-on" : "",
				GpResources.converter_click_help,
				(FrameworkApplication.FlowDirection == FlowDirection.RightToLeft) ? "rtl" : "auto"
			};
		}

		public override string[] settings
		{
			get
			{
				return this._settings;
			}
		}

		internal override object data
		{
			get
			{
				try
				{
					toolHistoryData result;
					if (this._thd.TryGetTarget(out result))
					{
						return result;
					}
				}
				catch
				{
				}
				return null;
			}
		}

		public override string getMessage(double idx)
		{
			try
			{
				toolHistoryData toolHistoryData = this.data as toolHistoryData;
				if (toolHistoryData != null)
				{
					return JSMessagesInterop.msg_format_web((this._filtered != null) ? this._filtered[(int)idx] : toolHistoryDataExt.MessageSafe(toolHistoryData, (int)idx), true);
				}
			}
			catch
			{
			}
			return null;
		}

		public override int getCount()
		{
			// Folds the omitted types and the message count into one key: for omitted types [2]
			// and count 5, 487*31+2 = 15099, plus 5*31 and 5 gives 15259.
			int computeHashCode(IEnumerable<int> sequence, int count)
			{
				return sequence.Aggregate(487, (int current, int item) => current * 31 + item.GetHashCode()) + count * 31 + count.GetHashCode();
			}
			try
			{
				toolHistoryData toolHistoryData = this.data as toolHistoryData;
				if (toolHistoryData != null)
				{
					int messageCount = toolHistoryDataExt.MessagesCountSafe(toolHistoryData);
					int omittedTypeCount;
					if (toolHistoryData.omit_MessageTypes == null)
					{
						omittedTypeCount = 0;
					}
					else
					{
						omittedTypeCount = toolHistoryData.omit_MessageTypes.Count<GPMessageType>();
					}
					// A key of 0 means no message types are omitted and the unfiltered history is
					// used.
					int filterKey = (omittedTypeCount > 0) ? computeHashCode(toolHistoryData.omit_MessageTypes.Cast<int>(), messageCount) : 0;
					if (filterKey != 0)
					{
						if (filterKey != this._state)
						{
							// Rebuilds the filtered list from the current messages, dropping every
							// omitted type, and the returned count becomes that list's size.
							this._filtered = (from i in toolHistoryDataExt.MessagesSafe(toolHistoryData)
							where !toolHistoryData.omit_MessageTypes.Contains(i.Type)
							select i).ToList<IGPMessage>();
						}
						messageCount = this._filtered.Count<IGPMessage>();
					}
					else
					{
						// Clears filtering so that getMessage reads straight from the history
						// again.
						this._state = 0;
						this._filtered = null;
					}
					return messageCount;
				}
			}
			catch
			{
			}
			return 0;
		}

		internal override ContextMenu context_menu
		{
			get
			{
				// Builds a new menu on every access with one Copy All item whose command parameter
				// is this object.
				ContextMenu contextMenu = new ContextMenu();
				ItemCollection items = contextMenu.Items;
				MenuItem menuItem = new MenuItem();
				menuItem.Header = GpResources.toolHistory_CopyAll;
				menuItem.Command = InteropToolHistoryData.CopyAllCommand;
				menuItem.CommandParameter = this;
				items.Add(menuItem);
				return contextMenu;
			}
		}

		private static ICommand CopyAllCommand
		{
			get
			{
				return new RelayCommand(delegate (object o)
				{
					try
					{
						InteropToolHistoryData interopToolHistoryData = o as InteropToolHistoryData;
						if (interopToolHistoryData != null)
						{
							toolHistoryData toolHistoryData = interopToolHistoryData.data as toolHistoryData;
							if (toolHistoryData != null)
							{
								// Copies message texts joined by newlines, leaving out Definition,
								// Start and Stop messages; the omit filter is not applied here.
								Clipboard.SetText(string.Join("\n", from it in toolHistoryDataExt.MessagesSafe(toolHistoryData)
								where it.Type != GPMessageType.Definition && it.Type != GPMessageType.Stop && it.Type != GPMessageType.Start
								select it.Text));
							}
						}
					}
					catch
					{
					}
				}, () => true, true, true);
			}
		}
	}

	[ComVisible(true)]
	public class InteropGPMessage : JSMessagesInterop
	{
		/// <summary>
		/// Holds the list weakly, so the caller must keep it alive for as long as this object
		/// should return messages.
		/// </summary>
		internal InteropGPMessage(IReadOnlyList<IGPMessage> m)
		{
			this._msgs = new WeakReference<IReadOnlyList<IGPMessage>>(m);
		}

		internal override object data
		{
			get
			{
				try
				{
					IReadOnlyList<IGPMessage> result;
					if (this._msgs.TryGetTarget(out result))
					{
						return result;
					}
				}
				catch
				{
				}
				return null;
			}
		}

		public override string[] settings
		{
			get
			{
				// Built on each call; autoscroll is always on and the no-details and help slots
				// are empty.
				return new string[]
				{
					JSMessagesInterop.theme.Value,
					string.Empty,
					"autoscroll-on",
					string.Empty,
					(FrameworkApplication.FlowDirection == FlowDirection.RightToLeft) ? "rtl" : "auto"
				};
			}
		}

		public override int getCount()
		{
			try
			{
				IReadOnlyList<IGPMessage> readOnlyList = this.data as IReadOnlyList<IGPMessage>;
				if (readOnlyList != null)
				{
					return readOnlyList.Count<IGPMessage>();
				}
			}
			catch
			{
			}
			return 0;
		}

		public override string getMessage(double idx)
		{
			try
			{
				IReadOnlyList<IGPMessage> readOnlyList = this.data as IReadOnlyList<IGPMessage>;
				if (readOnlyList != null)
				{
					// Passes false so Definition messages are serialized too; only blank messages
					// come back as null.
					return JSMessagesInterop.msg_format_web(readOnlyList[(int)idx], false);
				}
			}
			catch
			{
			}
			return null;
		}

		internal override ContextMenu context_menu
		{
			get
			{
				ContextMenu contextMenu = new ContextMenu();
				ItemCollection items = contextMenu.Items;
				MenuItem menuItem = new MenuItem();
				menuItem.Header = GpResources.toolHistory_CopyAll;
				menuItem.Command = InteropGPMessage.CopyAllCommand;
				menuItem.CommandParameter = this;
				items.Add(menuItem);
				return contextMenu;
			}
		}

		private static ICommand CopyAllCommand
		{
			get
			{
				return new RelayCommand(delegate (object o)
				{
					try
					{
						InteropGPMessage interopGPMessage = o as InteropGPMessage;
						if (interopGPMessage != null)
						{
							IReadOnlyList<IGPMessage> readOnlyList = interopGPMessage.data as IReadOnlyList<IGPMessage>;
							if (readOnlyList != null)
							{
								// Copies every message text in list order with no type filtering.
								Clipboard.SetText(string.Join("\n", from it in readOnlyList
								select it.Text));
							}
						}
					}
					catch
					{
					}
				}, () => true, true, true);
			}
		}

		private WeakReference<IReadOnlyList<IGPMessage>> _msgs;
	}
}
