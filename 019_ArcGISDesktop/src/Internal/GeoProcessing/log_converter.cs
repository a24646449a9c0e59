/*
 * Turns a geoprocessing tool history record into WPF flow content. The multi-value converter fills
 * a FlowDocument with a two-column parameter and environment table, an optional Python snippet and
 * formatted messages, while static helpers rebuild only the parameter or environment table, or
 * append messages. The Tag of the document's first Section holds how many messages are already
 * rendered, so repeated calls format only the new ones. Error and warning codes become help
 * hyperlinks, and values naming existing files or folders become open links once their paragraph
 * loads. A separate WebView2 path hands a JSMessagesInterop to a script page and keeps weak
 * references to browsers so they can be disposed when their windows close.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
	internal class log_converter : IMultiValueConverter
	{
		/// <summary>
		/// Group 1 is the message kind and group 2 a six-digit code; for example "WARNING 123456 :"
		/// matches with groups "WARNING" and "123456", the space before the colon being optional.
		/// </summary>
		static readonly Regex rgx = new Regex(@"(ERROR|WARNING)\s+(\d{6})\s?:");

		/// <summary>
		/// Shared by every error hyperlink built in msg_format; it can always execute and receives
		/// the integer code as its parameter.
		/// </summary>
		internal static ICommand on_launch_error_help = new RelayCommand((code) => log_converter.launch_error_help(code), () => true);

		internal static void launch_error_help(object code)
		{
			// Pads the code to six digits, so an int code of 12 opens topic "000012".
			FrameworkApplication.ShowHelpTopic(code.ToString().PadLeft(6, '0'));
		}

		static private void copy_messages(object data)
		{
			// Anything that is not a toolHistoryData with a result and messages leaves the
			// clipboard untouched.
			toolHistoryData inf = data as toolHistoryData;
			if (inf?.GPResult?.Messages != null)
			{
				var sb = new StringBuilder();
				foreach (IGPMessage msg in inf.GPResult.Messages)
				{
					sb.Append(msg.Text);
					sb.AppendLine();
				}
				Clipboard.SetDataObject(sb.ToString());
			}
		}

		static private void system_open_file(object data)
		{
			try
			{
				// A cast failure or a missing path throws inside the try and ends in the message
				// box below. Shell execution lets the system open the file or folder with its
				// associated handler; the process handle is disposed at once, without waiting.
				ProcessStartInfo si = new ProcessStartInfo((string)data);
				si.UseShellExecute = true;
				using (Process p = Process.Start(si))
				{
				}
			}
			catch (Exception exc)
			{
				DialogManager.ShowMessageBox(exc.Message, exc.Source, MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Returns null for blank text, and for messages below warning level unless process_all is
		/// set, so callers must filter nulls.
		/// </summary>
		static private Paragraph msg_format(IGPMessage msg, bool process_all = false)
		{
			string msg_txt = msg.Text.Trim();
			if (string.IsNullOrEmpty(msg_txt))
				return null;
			if (msg.Type >= GPMessageType.GPMessageTypeWarning)
			{
				// Collapses a doubled colon, so "ERROR 123456:: text" becomes "ERROR 123456: text"
				// and the regex can match.
				var ind = msg_txt.IndexOf("::");
				if (ind >= 0)
					msg_txt = msg_txt.Remove(ind, 1);
				ind = msg_txt.IndexOf(": :");
				// Removes the space and second colon, turning "A: : B" into "A: B".
				if (ind >= 0)
					msg_txt = msg_txt.Remove(ind + 1, 2);
				var mtch = rgx.Matches(msg_txt);
				if (mtch.Count >= 1)
				{
					var style = MessageFormatter.type2style(msg.Type);
					var py = new Paragraph() { Style = style };
					// pos marks the end of the previous match; the text between matches is added
					// as plain runs.
					int pos = 0;
					foreach (Match m in mtch)
					{
						py.Inlines.Add(new Run(msg_txt.Substring(pos, m.Index - pos)));
						pos = m.Index + m.Length;
						int errc = 0;
						// A code of 0 or 1 falls back to the message's own ErrorCode.
						if (!int.TryParse(m.Groups[2].Value, out errc) || errc <= 1)
							errc = msg.ErrorCode;
						// The first letter of the matched kind picks the image: 'E' for error,
						// otherwise warning.
						py.Inlines.Add(MessageFormatter.make_image(m.Groups[1].Value[0] == 'E'));
						var hl = new Hyperlink() { FontWeight = System.Windows.FontWeights.Bold, ToolTip = new ToolTip() { Content = LocalResources.GpResources.converter_click_help }, Command = on_launch_error_help, CommandParameter = errc, Style = style };
						hl.Inlines.Add(m.Groups[0].Value);
						py.Inlines.Add(hl);
					}
					// Adds the text after the last match only if some remains.
					if (pos > 0 && pos < msg_txt.Length)
						py.Inlines.Add(new Run(msg_txt.Substring(pos)));
					return py;
				}
				// Warnings and errors without a recognisable code use the generic formatter.
				return MessageFormatter.msg_format(msg.Type, msg_txt);
			}
			if (process_all)
				return MessageFormatter.msg_format(msg.Type, msg_txt);
			return null;
		}

		/// <summary>
		/// The parent element's Tag caches the interop. For the same data object, the page is told
		/// to refresh only when the message count changed. For new data, a new interop replaces the
		/// "binding" host object and the page reloads. A browser with no Source is initialised
		/// first. The method is async void, so failures are only traced.
		/// </summary>
		internal static async void append_web_messages<T>(WebViewBrowser web, T data, Func<T, JSMessagesInterop> createInterop)
		{
			if (web.Disposed)
			{
				dispose_web_controls();
				return;
			}

			web.Visibility = Visibility.Visible;

			bool addInterop = false;
			bool refreshInterop = false;
			if (!(web.Parent is FrameworkElement elm))
				return;

			JSMessagesInterop interop = elm.Tag as JSMessagesInterop;
			if (interop != null)
			{
				// Reference comparison, so equal but distinct data objects still count as new
				// data.
				if (interop.data == (object)data)
				{
					var count = interop.getCount();
					refreshInterop = interop.processed != count;
					interop.processed = count;
				}
				else
				{
					interop = createInterop(data);
					elm.Tag = interop;
					try
					{
						web.CoreWebView2.RemoveHostObjectFromScript("binding");
						web.CoreWebView2.AddHostObjectToScript("binding", interop);
						addInterop = true;
					}
					catch
					{
						// If rebinding throws, addInterop stays false and no reload happens.
						refreshInterop = false;
					}
				}
			}
			else
			{
				interop = createInterop(data);
				elm.Tag = interop;
			}

			try
			{
				if (web.Source != null)
				{
					if (addInterop)
						web.Reload();
					else if (refreshInterop)
						await web.ExecuteScriptAsync("showMessages()");
				}
				else
				{
					// set backgroundcolor for html
					if (MessageFormatter.system_brush("Esri_White") is SolidColorBrush background)
						web.DefaultBackgroundColor = System.Drawing.Color.FromArgb(background.Color.A, background.Color.R, background.Color.G, background.Color.B);

					// Awaited before WebView2Initialize, which uses CoreWebView2 settings and host
					// objects.
					await web.InitializeAsync();
					WebView2Initialize(web);
				}
			}
			catch (Exception exc)
			{
				Trace.WriteLine($"GeoProcessing.GPMessages.Converter" + exc.Message);
			}
		}

		private static void dispose_web_controls()
		{
			// Drops dead references, keeps live controls that are FrameworkElements with a
			// DataContext, and disposes then drops all others, ignoring dispose errors.
			GeoprocessingModule._web_controls.RemoveAll(it =>
			{
				if (it.TryGetTarget(out var ctrl))
				{
					// don't dispose if the parent has data context
					var elm = ctrl as FrameworkElement;
					if (elm is not null && elm.DataContext is not null)
					{
						return false;
					}
					try
					{
						ctrl.Dispose();
					}
					catch
					{
					}
				}

				return true;
			});
		}

		private static void OnClosed(object s, EventArgs e)
		{
			try
			{
				if (s is Window win)
				{
					win.Closed -= OnClosed;
					// Controls that inherit the window's DataContext then see null, so the
					// following pass can dispose them.
					win.DataContext = null;
				}
				dispose_web_controls();
			}
			catch
			{
			}
		}

		private static void OnWebMessageReceived(object s, CoreWebView2WebMessageReceivedEventArgs e)
		{
			try
			{
				if (s is WebViewBrowser browser)
				{
					// The page posts "contextmenu" because default WebView2 menus are disabled
					// below. The parent's menu is taken from the interop when the browser has
					// none; errors, such as a missing parent, are ignored.
					if (e.TryGetWebMessageAsString() == @"contextmenu")
					{
						// find parent and get context menu
						var parent = browser.Parent as FrameworkElement;
						if (browser.ContextMenu == null)
						{
							if (parent.Tag is JSMessagesInterop interop)
							{
								parent.ContextMenu = interop.context_menu;
							}
						}
						if (parent.ContextMenu != null)
						{
							parent.ContextMenu.IsOpen = true;
						}
					}
				}
			}
			catch { }
		}

		private static void WebView2Initialize(WebViewBrowser ctrl)
		{
			try
			{
				if (ctrl is null)
					return;

				// set backgroundcolor for html
				if (MessageFormatter.system_brush("Esri_White") is SolidColorBrush background)
					ctrl.DefaultBackgroundColor = System.Drawing.Color.FromArgb(background.Color.A, background.Color.R, background.Color.G, background.Color.B);

				// remove old controls
				dispose_web_controls();
				// The reference check keeps each control in the list at most once, which also
				// keeps SingleOrDefault from finding duplicates.
				var weakctrl = GeoprocessingModule._web_controls.SingleOrDefault(it => it.TryGetTarget(out var target) && object.ReferenceEquals(target, ctrl)); // try find the weakreference
				if (weakctrl == null) // add not found one
					GeoprocessingModule._web_controls.Add(new WeakReference<IDisposable>((IDisposable)ctrl));

				ctrl.CoreWebView2.WindowCloseRequested += (s, e) =>
				{
					dispose_web_controls();
				};
				var win = Window.GetWindow(ctrl);
				// Only secondary windows get the Closed handler; the main window is excluded.
				if (win != null && object.ReferenceEquals(Application.Current.MainWindow, win) is false)
				{
					win.Closed += OnClosed;
				}
				ctrl.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
				// Scripts can reach the "binding" host object registered below only while this
				// setting is enabled.
				ctrl.CoreWebView2.Settings.AreHostObjectsAllowed = true;
				ctrl.CoreWebView2.Settings.IsStatusBarEnabled = false;

				var parent = ctrl.Parent as FrameworkElement;
				var interop = parent.Tag as JSMessagesInterop;

				ctrl.CoreWebView2.AddHostObjectToScript("binding", interop);

				ctrl.WebMessageReceived += OnWebMessageReceived;

				// Source is set last, so navigation starts only after settings, the host object
				// and the message handler are in place.
				ctrl.Source = new Uri(System.IO.Path.Combine(ArcGIS.Desktop.GeoProcessing.SysToolsUtil.InstallPath, @"Resources\GPMessages\index.html"));
			}
			catch (Exception exc)
			{
				Trace.WriteLine($"GeoProcessing.GPMessages.Converter" + exc.Message);
			}
		}

		public static void DoConvertEnvironments(FlowDocument flowDocument, toolHistoryData data, bool build_envs)
		{
			// An empty document gets a Section tagged 0, the rendered-message count that
			// append_messages expects.
			if (flowDocument.Blocks.Count == 0)
				flowDocument.Blocks.Add(new Section() { Tag = 0 });

			// _bg0 is one static brush, 10% of the first document's foreground, frozen so every
			// row of every document can share it.
			if (_bg0 == null)
			{
				_bg0 = flowDocument.Foreground.Clone();
				_bg0.Opacity = 0.1;
				_bg0.Freeze();
			}

			if (build_envs)
			{
				// Reuses the table tagged "envs" and clears its rows, so repeated calls rebuild it
				// rather than add a second one.
				Table tblenvs = (flowDocument.Blocks.FirstBlock as Section).Blocks.OfType<Table>().SingleOrDefault(it => "envs".Equals(it.Tag as string));
				if (tblenvs == null)
				{
					tblenvs = new Table() { Margin = new Thickness(0) };
					tblenvs.Tag = "envs";
					tblenvs.Columns.Add(new TableColumn() { Width = new GridLength(.35, GridUnitType.Star) });
					tblenvs.Columns.Add(new TableColumn() { Width = new GridLength(.65, GridUnitType.Star) });
					(flowDocument.Blocks.FirstBlock as Section).Blocks.Add(tblenvs);
				}
				else
				{
					tblenvs.RowGroups.Clear();
				}
				tblenvs.RowGroups.Add(new TableRowGroup());
				var envlist = data.EnvList;
				if (envlist.Length != 0)
				{
					foreach (var env in envlist)
					{
						TableRow row = param_format(env);
						// Shades rows whose index before adding is even, so the first, third and
						// later rows are shaded.
						if (tblenvs.RowGroups[0].Rows.Count() % 2 == 0)
							row.Background = _bg0;
						tblenvs.RowGroups[0].Rows.Add(row);
					}
				}
			}
		}

		/// <summary>
		/// Data types whose values may be file system paths and get link checking in
		/// update_content.
		/// </summary>
		private static readonly HashSet<string> _check_file_types = new HashSet<string>(new string[]{ 
			"DEFile", "DERasterDataset", "DEShapeFile", "DEFeatureDataset", "GPDataFile", "DEFolder"});
		/// <summary>
		/// Splits on spaces followed by an even number of single quotes, meaning spaces outside
		/// quoted text; "'C:\My Data\a.shp' 10" splits into "'C:\My Data\a.shp'" and "10".
		/// </summary>
		private static readonly Regex regex_parts = new Regex(" (?=(?:(?:[^']*'){2})*[^']*$)");

		private static TableRow param_format(toolHistoryData.param_info param)
		{
			TableRow retval = new TableRow();

			var blue_gray = MessageFormatter.system_brush("Esri_Gray140");

			var name_run = new Run(param?.displayname ?? string.Empty);
			if (blue_gray != null)
				name_run.Foreground = blue_gray;
			retval.Cells.Add(new TableCell(new Paragraph(name_run)));
			string val;
			switch (param?.type)
			{
				case "GPString":
					// String values hold escaped "\n" sequences, which become real line breaks
					// here.
					val = param?.value.Replace("\\n", "\n");
					break;
				case "GPStringHidden":
				case "GPEncryptedString":  
					val = "*****";
					break;
				default:
					val = param?.value;
					break;
			}
			// "#" marks an unset value and shows as empty.
			if ((val) is "#" or null)
				val = string.Empty;
			var elm = new Paragraph(new Run(val)) { Margin = new Thickness(10, 0, 0, 4) };
			bool b = false; 
			// When a sub data type list exists, only its first ';' entry decides whether paths are
			// checked.
			if (string.IsNullOrEmpty(param?.subDType) is false)
				b = _check_file_types.Contains(param.subDType.Split(';')[0]);
			else
				b = _check_file_types.Contains(param?.type);
			if (b && !string.IsNullOrEmpty(param?.type))
			{
				elm.Tag = param.type;
				// Path checks are deferred until the paragraph is shown, since they touch the file
				// system.
				elm.Loaded += P_Loaded;
			}
			retval.Cells.Add(new TableCell(elm));

			return retval;
		}

		/// <summary>
		/// replace paths with links
		/// </summary>
		private static void P_Loaded(object sender, RoutedEventArgs e)
		{
			if (sender is Paragraph p)
			{
				try
				{
					// Unsubscribing first makes the conversion run at most once per paragraph,
					// even if it loads again.
					p.Loaded -= P_Loaded;
					update_content(p);
				}
				catch
				{
				}
			}
		}

		private sealed class path_info
		{
			public string val;
			public bool is_link;
			public string tt_text;

			/// <summary>
			/// Runs on a worker thread. Folders are checked before files, and any file system
			/// exception leaves the value as plain text.
			/// </summary>
			internal void check_path()
			{
				try
				{
					if (System.IO.Directory.Exists(val))
					{
						is_link = true;
						tt_text = LocalResources.GpResources.searchDialogOpenTool;
					}
					else
					{
						is_link = System.IO.File.Exists(val);
						tt_text = LocalResources.GpResources.converter_click_openfile;
					}
				}
				catch
				{
					is_link = false;
				}
			}
		}

		/// <summary>
		/// Each ';'-separated part is one value. For a value table, only the first field outside
		/// quotes is checked as a path, and the rest of the part becomes a suffix on the next line.
		/// Parts after the first are preceded by a line break. The await resumes on the UI thread,
		/// so the inline edits below run there.
		/// </summary>
		private static async void update_content(Paragraph p)
		{
			string tag = p.Tag as string;
			if (string.IsNullOrEmpty(tag))
				return;
			var hlinks = new List<Inline>();
			var txt = (p.Inlines.First() as Run)?.Text;
			var hasHeader = tag == "GPValueTable";

			var parts = txt.Split(';');
			for (int ind = 0; ind < parts.Length; ind++)
			{
				var part = parts[ind];
				path_info infx = new path_info { val = null, is_link = false, tt_text = null };
				string suffix = null;
				if (hasHeader)
				{
					var subparts = regex_parts.Split(part).First();
					// A "#" first field means an empty entry, so no path check is done.
					infx.val = subparts == "#" ? string.Empty : subparts.Trim('\'');
					suffix = part.Substring(subparts.Length);
				}
				else
				{
					infx.val = part.Trim('\'');
				}
				// Paths inside a file geodatabase (".gdb\") are skipped, since they are not plain
				// files or folders.
				if (string.IsNullOrEmpty(infx.val) is false && infx.val.IndexOf(".gdb\\") < 0)
					await Task.Run(infx.check_path);
				if (infx.is_link)
				{
					Hyperlink link = new Hyperlink() { Command = new RelayCommand(system_open_file, () => true), CommandParameter = infx.val };
					if (string.IsNullOrEmpty(infx.tt_text) is false)
						link.ToolTip = new ToolTip() { Content = infx.tt_text };
					link.BaselineAlignment = BaselineAlignment.Superscript;
					link.Inlines.Add(new Run(infx.val));
					if (hlinks.Count() >= 1)
						hlinks.Add(new LineBreak());
					hlinks.Add(link);
				}
				else
				{
					if (hlinks.Count() >= 1)
						hlinks.Add(new LineBreak());
					hlinks.Add(new Run(part));
				}
				if (string.IsNullOrEmpty(suffix) is false)
				{
					hlinks.Add(new LineBreak());
					hlinks.Add(new Run(suffix));
				}
			}
			if (hlinks.Count() != 0)
			{
				p.Inlines.Clear();
				p.Inlines.AddRange(hlinks);
			}
		}

		/// <summary>
		/// Resolved on the first header built, which needs the main window; falls back to a plain
		/// bold style when the resource is missing.
		/// </summary>
		private static Lazy<Style> _h3 = new Lazy<Style>(() =>
		{
			var s = Application.Current.MainWindow.TryFindResource("H3TextBlock") as Style;
			if (s == null)
			{
				s = new Style(typeof(TextElement));
				s.Setters.Add(new Setter(TextElement.FontWeightProperty, FontWeights.Bold));
			}
			return s;
		});

		private static TableRow[] make_header(string text)
		{
			// Returns a separator row and a title row, each spanning both table columns.
			TableRow[] rows = new TableRow[2] { new TableRow(), new TableRow() };
			rows[0].Cells.Add(new TableCell(new BlockUIContainer(new Separator()) { Margin = new Thickness(0, 2, 0, 0), Padding = new Thickness(0) }) { ColumnSpan = 2 });
			rows[1].Cells.Add(new TableCell(new Paragraph(new Run(text)) { Margin = new Thickness(0, 0, 0, 4), Style = _h3.Value }) { ColumnSpan = 2 });
			return rows;
		}

		private static Brush _bg0 = null;
		/// <summary>
		/// value[0] must be the FlowDocument and value[1] the toolHistoryData, or null is returned.
		/// </summary>
		public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var flowDocument = value[0] as FlowDocument;
			var data = value[1] as toolHistoryData;

			if (data == null || flowDocument == null)
				return null;

			// setup alternate Tablerow bg color
			if (_bg0 == null)
			{
				_bg0 = flowDocument.Foreground.Clone();
				_bg0.Opacity = 0.1;
				_bg0.Freeze();
			}

			bool build_params = false;
			bool build_messages = false;
			bool build_envs = false;
			bool show_snippet = false;

			// Tokens are '|'-separated; unknown tokens enable messages, and "all" enables
			// messages, environments and parameters but not the snippet.
			var instr = (parameter as string).Split('|');
			foreach (var str in instr)
			{
				switch (str)
				{
					case "python_snippet": show_snippet = true; break;
					case "params": build_params = true; break;
					case "messages": build_messages = true; break;
					case "all": build_messages = build_envs = build_params = true; break;
					default: build_messages = true; break;
				}
			}

			// The key is id plus refresh state: id 7 with "params" and params_refresh true gives
			// "7:True", and without "params" gives "7:False".
			string tag = $"{data.id}:{(build_params ? data.params_refresh : false)}";
			var doc_hash = flowDocument.Tag as string; // remember doc_hash to skip updates if document hasn't changed
			bool needUpdate = false;
			// A changed key clears the document and resets the message count to 0, so every
			// message is rendered again below.
			if (doc_hash != tag)
			{
				needUpdate = true;
				flowDocument.Blocks.Clear();
				flowDocument.Blocks.Add(new Section() { Tag = 0 });
			}
			if (build_params && flowDocument.Blocks.FirstBlock != null && needUpdate)
			{
				// add parameter table
				Section blk = flowDocument.Blocks.FirstBlock as Section;
				Table tabl = new Table() { Margin = new Thickness(0) };
				tabl.Columns.Add(new TableColumn() { Width = new GridLength(.35, GridUnitType.Star) });
				tabl.Columns.Add(new TableColumn() { Width = new GridLength(.65, GridUnitType.Star) });
				tabl.RowGroups.Add(new TableRowGroup());

				var paramlist = data.ParamList;
				if (paramlist.Length != 0)
				{
					// The parameters header only appears when environments are built too;
					// environment rows are added whenever the list is non-empty.
					if (build_envs)
						Array.ForEach(make_header(LocalResources.GpResources.toolDialog_ParametersTab), r => tabl.RowGroups[0].Rows.Add(r));

					foreach (var param in paramlist)
					{
						TableRow row = param_format(param);
						if (tabl.RowGroups[0].Rows.Count() % 2 == 0)
							row.Background = _bg0;
						tabl.RowGroups[0].Rows.Add(row);
					}
				}
				if (data.EnvList.Count() > 0)
				{
					Array.ForEach(make_header(LocalResources.GpResources.toolHistory_Environments), r => tabl.RowGroups[0].Rows.Add(r));

					foreach (var param in data.EnvList)
					{
						TableRow row = param_format(param);
						if (tabl.RowGroups[0].Rows.Count() % 2 == 0)
							row.Background = _bg0;
						tabl.RowGroups[0].Rows.Add(row);
					}
				}
				if (build_envs)
				{
					var hdr = make_header(LocalResources.GpResources.toolHistory_Messages);
					tabl.RowGroups[0].Rows.Add(hdr[0]);
					var hdr2 = hdr[1];
					// The messages title occupies only the first column.
					hdr2.Cells[0].ColumnSpan = 1;
					tabl.RowGroups[0].Rows.Add(hdr2);
				}
				blk.Blocks.Add(tabl);
			}

			if (show_snippet && needUpdate)
			{
				var snippet = data.build_snippet(false, false);
				if (!string.IsNullOrEmpty(snippet))
				{
					var p = new Paragraph(new Run(snippet)) { Style = MessageFormatter.type2style(GPMessageType.GPMessageTypeDefinition) };
					(flowDocument.Blocks.FirstBlock as Section).Blocks.Add(p);
				}
			}

			// Runs on every call, even without a rebuild; append_messages adds only messages not
			// yet rendered. The returned key has the same form as the Tag compared above.
			if (build_messages)
				log_converter.append_messages(flowDocument, data.MessagesSafe());
			return tag;
		}

		/// <summary>
		/// Same reuse-and-clear pattern as DoConvertEnvironments, applied to the table tagged
		/// "params".
		/// </summary>
		public static void DoConvert(FlowDocument flowDocument, toolHistoryData data, bool build_params)
		{
			if (flowDocument.Blocks.Count == 0)
			{
				flowDocument.Blocks.Add(new Section() { Tag = 0 });
			}

			if (_bg0 == null)
			{
				_bg0 = flowDocument.Foreground.Clone();
				_bg0.Opacity = 0.1;
				_bg0.Freeze();
			}

			if (build_params)
			{
				Table tabl = (flowDocument.Blocks.FirstBlock as Section).Blocks.OfType<Table>().SingleOrDefault(it => "params".Equals(it.Tag as string));
				if (tabl == null)
				{
					tabl = new Table() { Margin = new Thickness(0) };
					tabl.Tag = "params";
					tabl.Columns.Add(new TableColumn() { Width = new GridLength(.35, GridUnitType.Star) });
					tabl.Columns.Add(new TableColumn() { Width = new GridLength(.65, GridUnitType.Star) });
					(flowDocument.Blocks.FirstBlock as Section).Blocks.Add(tabl);
				}
				else
				{
					tabl.RowGroups.Clear();
				}
				tabl.RowGroups.Add(new TableRowGroup());

				var paramlist = data.ParamList;
				if (paramlist.Length != 0)
				{
					foreach (var param in paramlist)
					{
						TableRow row = param_format(param);
						if (tabl.RowGroups[0].Rows.Count() % 2 == 0)
							row.Background = _bg0;
						tabl.RowGroups[0].Rows.Add(row);
					}
				}
			}
		}

		internal static void append_messages(FlowDocument flowDocument, IReadOnlyList<IGPMessage> messages, bool process_all = false)
		{
			var block = flowDocument.Blocks.FirstBlock;
			if (block == null)
			{
				flowDocument.Blocks.Add(new Section() { Tag = 0 });
				block = flowDocument.Blocks.FirstBlock;
			}
			if (block is Section section)
			{
				try
				{
					// Nothing happens unless the Tag holds an int count smaller than the number of
					// messages.
					if (section.Tag is int count && count < messages.Count)
					{
						List<IGPMessage> start;
						try
						{
							// A collection that changes during enumeration makes this throw; the
							// call then returns with the count unchanged.
							start = messages.Skip(count).ToList();
						}
						catch
						{
							// probably just cleared out. skip this
							return;
						}

						try
						{
							// remove old message stuff if needed
							int new_count = count + start.Count;
							// Trims once at least 100 messages are rendered and either more than
							// 5000 exist or their text exceeds 7 MiB. For example, count 5000 plus
							// 10 new gives 5010, so the 10 oldest blocks are removed first.
							if (new_count >= 100 &&
								(new_count > 5000 || messages.Take(new_count).Sum(it => it.Text.Length) > 1024 * 1024 * 7))
							{
								for (int rcnt = start.Count; rcnt > 0; rcnt--)
									section.Blocks.Remove(section.Blocks.FirstBlock);
								System.GC.Collect();
							}
						}
						catch { }

						section.Blocks.AddRange(start.Select(msg => msg_format(msg, process_all)).Where(run => run != null));
						// Records the total number of messages, not blocks, since null results
						// from msg_format are dropped.
						section.Tag = messages.Count;
					}
				}
				catch (Exception)
				{
					return;
				}
			}
		}

		/// <summary>
		/// Conversion is one way only.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{ throw new NotSupportedException(); }
	}
}
