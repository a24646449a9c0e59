/*
 * Holds the outcome of a geoprocessing run. That outcome is parameter tuples (name, datatype,
 * value, input flag), environment tuples, a return value, the raw result XML, an error code and a
 * lazily built message list. _update_fromXML fills or patches this state from an XML root and
 * hands message parsing to prune_messages. prune_messages defers reading until Messages is first
 * used and can load an offloaded file named from path_id. The extension class finds the matching
 * history item by path_id, refreshes project items from output values and derives the message file
 * name. _lock guards the message list while it is built or appended to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.GeoProcessing;
using System.IO;

namespace ArcGIS.Desktop.GeoProcessing
{
	internal sealed class gpResultImpl: IGPResult {
		/// <summary>
		/// Item4 is true for inputs, meaning params whose output attribute is not "true"; Values
		/// and ValueTypes expose only the outputs.
		/// </summary>
		internal List<Tuple<string, string, string, bool /*inp*/ >> _values;
		internal List<Tuple<string, string, string /*, bool inp*/ >> _envs;
		private Lazy<List<IGPMessage>> _msg;
		internal string _returnValue;
		internal string _return_xml;
		internal string path_id;

		IReadOnlyList<string> IGPResult.Values => (this._values != null) ? this._values.Where(it => !it.Item4).Select(it => it.Item3).ToList() : null;
		IReadOnlyList<string> IGPResult.ValueTypes => (this._values != null) ? this._values.Where(it => !it.Item4).Select(it => it.Item2).ToList() : null;

		/// <summary>
		/// Starts at int.MaxValue, which is nonzero, so IsFailed is true until a real code arrives;
		/// 0 means success and 1 means canceled.
		/// </summary>
		internal int _error_code = int.MaxValue;

		int IGPResult.ErrorCode => this._error_code;
		bool IGPResult.IsFailed => this._error_code != 0;
		bool IGPResult.IsCanceled => this._error_code == 1;

		internal readonly Object _lock = new Object();
		IEnumerable<IGPMessage> IGPResult.Messages => (this._msg != null) ? this._msg.Value : Enumerable.Empty<IGPMessage>();
		bool   IGPResult.HasWarnings {
			get {
				lock (this._lock) {
					return this._msg?.Value?.Any(it => it.Type == GPMessageType.Warning) ?? false;
				}
			}
		}
		/// <summary>
		/// Relies on the enum order: every message type ranked above Warning counts as an error.
		/// </summary>
		IEnumerable<IGPMessage> IGPResult.ErrorMessages => (this._msg != null) ? this._msg.Value.Where(it => it.Type > GPMessageType.Warning) : Enumerable.Empty<IGPMessage>();

		IEnumerable<Tuple<string, string /*contract*/, string /*value*/, bool /*inp*/ >> IGPResult.Parameters => this._values as IEnumerable<Tuple<string, string /*contract*/, string /*value*/, bool /*inp*/ >>;
		IEnumerable<Tuple<string /*name*/, string /*contract*/, string /*value*/>> IGPResult.Environments => this._envs;
		string IGPResult.ReturnValue => this._returnValue;

		/// <summary>
		/// Creates an empty lazy list so addMessage can append before any XML is applied.
		/// </summary>
		internal gpResultImpl(int err = int.MaxValue) {
			this._error_code = err;
			this._msg = new Lazy<List<IGPMessage>>(() => new List<IGPMessage>());
		}
		/// <summary>
		/// Leaves _msg null, so Messages and ErrorMessages yield empty sequences until
		/// prune_messages assigns a loader.
		/// </summary>
		internal gpResultImpl(string id) { path_id = id; }

		internal void prune_messages(XElement root) {
			// The captured root is read only on first access. When the messages node carries
			// offload="true", its content is loaded from the history messages folder instead. A
			// failed load gives an empty list.
			this._msg = new Lazy<List<IGPMessage>>(() => {
				lock (this._lock) {
					var nd = root?.Element("messages");
					if (nd == null) { return new List<IGPMessage>(); }
					if (nd.Attribute("offload")?.Value == "true") {
						try {
							nd = XElement.Load(Path.Combine(toolHistoryData.messages_folder(), this.message_filename(full_path: true)));
						}
						catch {
							nd = null;
						}
					}
					var msgs = nd?.Elements("msg");
					if (msgs == null) { return new List<IGPMessage>(); }
					return msgs.Select(it => (IGPMessage)new execute_helper.tool_message(it)).ToList();
				}
			});
		}

		internal static int _update_fromXML(gpResultImpl/*?*/ result, XElement root) {
			if (result == null) return 0;
			try {
				// A "tool" element marks a full result document; without it, the root is only a
				// status update for the XML stored earlier.
				bool bLoaded = (root.Element("tool") != null);
				var errCode = result._error_code;
				// An err_code attribute takes precedence. Otherwise has_error "false" gives 0, any
				// other value gives 3, and a missing attribute keeps the current code.
				if (!Int32.TryParse(root.Attribute("err_code")?.Value, out errCode)) {
					errCode = root.Attribute("has_error").With(a => (a.Value == "false") ? 0 : 3, defval: result._error_code);
				}
				// With no tool element and no earlier XML, the root is still stored as the result.
				// A reported success becomes 3, so err_code="0" in that case yields 3.
				if ((bLoaded == false) && string.IsNullOrEmpty(result._return_xml)) {
					bLoaded = true;
					if (errCode == 0) { errCode = 3; }
				}
				result._error_code = errCode;
				if (bLoaded) {
					result._return_xml = root.ToString();
					XElement param_node = root.Element("params");
					if (param_node != null) {
                        // Each param needs name, datatype and output attributes; a missing one
                        // throws, and the catch sets the code to 3.
                        result._values = param_node.Elements("param").Select(it => new Tuple<string, string, string, bool>(it.Attribute("name").Value, it.Attribute("datatype").Value, it.Value, (it.Attribute("output").Value != "true"))).ToList();
					}
					XElement env_node = root.Element("environments");
					if (env_node != null) {
                        result._envs = env_node.Elements("param").Select(it => new Tuple<string, string, string>(it.Attribute("name").Value, it.Attribute("datatype").Value, it.Value)).ToList();
					}
					XElement ret_node = root.Element("return_value");
					if (ret_node != null) { result._returnValue = ret_node.Value; }
					result.prune_messages(root);
				}
				else {
					// Patches the stored XML rather than replacing it, writing has_error="true"
					// and the new code.
					root = XDocument.Parse(result._return_xml).Root;
					root.SetAttributeValue("has_error", "true");
					root.SetAttributeValue("err_code", errCode);
					// Rewrites the messages node only if the lazy list was already built;
					// otherwise the stored messages node stays as it was.
					if (result._msg.IsValueCreated) {
						XElement mnd = new XElement("messages"
							, result._msg.Value.Select(it => (it as execute_helper.tool_message).node)
						);
						var nd = root.Element("messages");
						if (nd != null) { nd.Remove(); }
						root.Add(mnd);
					}
					result._return_xml = root.ToString();
				}
			}
			catch {
				// Any failure while parsing or patching forces error code 3, which is also what
				// the method returns.
				result._error_code = 3;
			}
			return result._error_code;
		}
		internal static void addMessage(gpResultImpl/*?*/ result, IGPMessage msg) {
			if (result != null) {
				try {
					// Taking the lock serializes appends with the lazy loader. Failures, including
					// an unset _msg, are swallowed.
					lock (result._lock) { result._msg.Value.Add(msg); }
				}
				catch { }
			}
		}
	}

	internal static class gpResultImplEx {
        public static HistoryProjectItem queryHistoryItem(this gpResultImpl result) {
			var item = queryHistoryItem(result.path_id);
			// Returns the history item only when its history data holds this exact result
			// instance.
			return (result == item?.HistoryData?.GPResult) ? item : null;
		}
		/// <summary>
		/// Returns null when no history container exists. SingleOrDefault throws if two items share
		/// the GUID.
		/// </summary>
		public static HistoryProjectItem queryHistoryItem(string path_id) => GeoprocessingModule.GetHistoryContainer(create:false)?.SingleOrDefault(it => it.Guid == path_id);
		public static void addMessage(this gpResultImpl result, IGPMessage msg) => gpResultImpl.addMessage(result, msg);

		public static void refresh_project_by_result(this IGPResult ret) {
			// Does nothing when no project is open.
			if (ArcGIS.Desktop.Core.Project.Current == null) { return; }
			if (ret.ValueTypes != null && ret.Values != null) {
				execute_helper.refresh_project_items(ret.ValueTypes, ret.Values);
			}
		}
		public static void update_fromXML(this gpResultImpl result,string xml) {
			try {
				// Parse errors are ignored, leaving the result unchanged.
				gpResultImpl._update_fromXML(result, XDocument.Parse(xml).Root);
			}
			catch {}
		}
		public static string message_filename(this gpResultImpl result, bool full_path) {
			string path = result.path_id;

			// path_id is read as "prefix:name", and the file name is everything after the first
			// colon. For example, "a:b.xml" gives "b.xml", while a missing colon or one at index 0
			// gives an empty string.
			int pos = path.IndexOf(':');
			if (pos < 1) { return string.Empty; }
			string fn = path.Substring(pos + 1);
			if (full_path) {
				return Path.Combine(toolHistoryData.messages_folder(), fn);
			}
			return fn;
		}

	}
}
