/*
 * Turns a geoprocessing tool's history record into displayable content. In WPF it builds a flow
 * document holding a two-column table of parameters and environments plus styled message
 * paragraphs. For the Chromium view it provides an object that a bundled HTML page queries for
 * messages. Convert rebuilds the document only when its refresh key changes, and it stores that
 * key in the document's Tag. Messages are appended in steps: the first Section's integer Tag
 * counts how many are already rendered, so each later call adds only new ones. File-type values
 * become hyperlinks once their paragraph loads and a background check finds the file.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing;
using CefSharp;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// A multi-value converter for binding; ConvertBack is not supported, and most of the work is
	/// in static helpers shared with the other builders.
	/// </summary>
	internal class log_converter : IMultiValueConverter
	{
		/// <summary>
		/// A translucent copy of the document foreground that shades alternating rows. It is made
		/// once by whichever builder runs first and frozen so every document can share it, which
		/// means later documents keep the first document's colour.
		/// </summary>
		static Brush _bg0 = null;
		#region messages

		/// <summary>
		/// Bound by error hyperlinks; the command parameter is the numeric error code, and the
		/// command can always execute.
		/// </summary>
		internal static System.Windows.Input.ICommand on_launch_error_help = new
			  RelayCommand(launch_error_help, ()=>true, false, false);

		/// <summary>
		/// Matches tokens such as "WARNING 000123:": a severity word, whitespace, exactly six
		/// digits, an optional space and a colon. Group 1 is the severity and group 2 the digits.
		/// </summary>
		private static readonly Regex rgx = new Regex(@"(ERROR|WARNING)\s+(\d{6})\s?:");
		private static void launch_error_help(object code)
		{
			// Left-pads the code with zeros to six digits, so code 42 opens topic "000042", the
			// same form the regex finds in message text.
			FrameworkApplication.ShowHelpTopic(code.ToString().PadLeft(6,'0'));
		}

		private static void copy_messages(object data)
		{
			var thd = data as toolHistoryData;
			if (thd?.Messages != null)
			{
				var clp = new StringBuilder();
				foreach( var m in thd.Messages)
				{
					clp.Append(m.Text);
					clp.AppendLine();
				}
				Clipboard.SetDataObject(clp.ToString());
			}
		}

		/// <summary>
		/// Hands the path to the shell so its associated application opens it. The returned process
		/// is disposed at once because nothing waits on it. Any failure is shown in a message box
		/// with the exception text.
		/// </summary>
		private static void system_open_file(object data)
		{
			try
			{
				ProcessStartInfo psi = new ProcessStartInfo((string)data);
				psi.UseShellExecute = true;
				using (var p = Process.Start(psi)) { }
			}
			catch (Exception ex)
			{
				DialogManager.ShowMessageBox(ex.Message, ex.Source, MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Returns null for blank text, and for messages below Warning unless process_all is set;
		/// append_messages filters these nulls out.
		/// </summary>
		private static Paragraph msg_format(IGPMessage msg, bool process_all = false)
		{
			string s = msg.Text.Trim();
			if (String.IsNullOrEmpty(s))
				return null;

			var msg_type = msg.Type;
			if (GPMessageType.Warning <= msg_type)
			{// we are only going to bother assigning styles to warnings and errors
				// Collapses the first "::" and the first ": :" to a single colon so the code is
				// followed by a plain colon; "ERROR 000123 :: text" becomes "ERROR 000123 : text".
				int idx = s.IndexOf("::");
				if (idx >= 0)
					s = s.Remove(idx, 1);
				idx = s.IndexOf(": :");
				if (idx >= 0)
					s = s.Remove(idx + 1, 2);

				var matches = rgx.Matches(s);
				if (1 <= matches.Count)
				{
					var style = MessageFormatter.type2style(msg_type);
					var p = new Paragraph() { Style = style };
					// pos marks the end of the previous match; the text between matches becomes
					// plain runs, and each match becomes an icon plus a bold help link.
					int pos = 0;
					foreach (Match match in matches)
					{
						p.Inlines.Add(new Run(s.Substring(pos, match.Index - pos)));
						pos = match.Index + match.Length;

						int code;
						// When the six digits fail to parse or are 0 or 1, the message's own
						// ErrorCode is used for the help topic instead.
						if (!int.TryParse(match.Groups[2].Value, out code) || 1 >= code)
							code = msg.ErrorCode;

						// The icon is picked by the first letter of the severity: 'E' gives the
						// error image, anything else the warning image.
						p.Inlines.Add(MessageFormatter.make_image(match.Groups[1].Value[0] == 'E'));

						var h = new Hyperlink()
						{
							FontWeight = FontWeights.Bold,
							ToolTip = new ToolTip() { Content = GpResources.converter_click_help },
							Command = on_launch_error_help,
							CommandParameter = code,
							Style = style
						};
						h.Inlines.Add(match.Groups[0].Value);
						p.Inlines.Add(h);
					}
					// Adds the text after the last match; for "ERROR 000123: bad input" the run "
					// bad input" follows the link.
					if (0 < pos && pos < s.Length)
						p.Inlines.Add(new Run(s.Substring(pos)));
					return p;
				}
				// Warnings and errors without a coded token fall back to the generic formatter.
				return MessageFormatter.msg_format(msg_type, s);
			}
			if (process_all)
				return MessageFormatter.msg_format(msg_type, s);
			return null;
		}

		/// <summary>
		/// Uses a snapshot of the messages and, through the Section tag, renders only those not yet
		/// shown.
		/// </summary>
		internal static void DoConvertMessages(FlowDocument fd, toolHistoryData historyData)
		{
			append_messages(fd, historyData.MessagesSafe());
		}

		#endregion messages

		#region html messages
		/// <summary>
		/// The browser's parent element keeps a DetailMessages in its Tag to track which record it
		/// shows. If the record is the same and the processed count differs from the message count,
		/// the page runs showMessages(). A different record resets the count and reloads the page.
		/// On the first call nothing is refreshed, because the page loads only after the browser
		/// initializes.
		/// </summary>
		internal static void DoConvertDetailsAsync(ChromiumWebBrowser web, toolHistoryData historyData)
		{
			if (web.IsDisposed)
				return;
			web.Visibility = Visibility.Visible;
			if (web.MenuHandler == null)
				web.MenuHandler = new MessagesMenuHandler();

			bool doRefresh = false;
			bool doLogAppend = false;
			DetailMessages scriptDetails;
			var parent = web.Parent as FrameworkElement;
			if (parent.Tag is DetailMessages)
			{
				scriptDetails = parent.Tag as DetailMessages;
				toolHistoryData prev = null;
				if (scriptDetails._thd.TryGetTarget(out prev) && prev == historyData)
				{
					// Appending is needed only when the number of processed messages no longer
					// equals the current message count.
					doLogAppend = scriptDetails._procssed != historyData.MessagesCountSafe();
				}
				else
				{
					scriptDetails._procssed = 0;
					// new message history to display
					scriptDetails._thd.SetTarget(historyData);
					doRefresh = true;
				}
			}
			else
			{
				scriptDetails = new DetailMessages();
				scriptDetails._thd.SetTarget(historyData);
				parent.Tag = scriptDetails;
			}
			try
			{
				if (web.IsBrowserInitialized)
				{
					if (doRefresh)
						web.Reload();
					else if (doLogAppend)
						web.ExecuteScriptAsync("showMessages()");
				}
				else
				{
					// Script calls and page loads need an initialized browser, so registration and
					// loading wait for the handler.
					web.IsBrowserInitializedChanged += OnIsBrowserInitializedChanged;
				}
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("GeoProcessing.GPMessages.Converter" + ex.Message);
			}
		}

		/// <summary>
		/// Sweeps the module-wide list of browser references. Dead references are dropped; live
		/// browsers whose DataContext is null are disposed, with errors ignored, and dropped;
		/// browsers still bound to data stay in the list.
		/// </summary>
		private static void dispose_cef_controls()
		{
			GeoprocessingModule._cef_controls.RemoveAll
			((it) => {
				if (it.TryGetTarget(out IDisposable c))
				{
					if ((c as ChromiumWebBrowser)?.DataContext != null)
					{// still visible
						return false;
					}
					try
					{
						c.Dispose();
					}
					catch { }
				}
				return true;
			});
		}
		/// <summary>
		/// Unsubscribes itself, so the setup runs once per control. It sweeps stale browsers and
		/// records this one. For a secondary window it hooks Closed so that window's browsers get
		/// disposed. Then it exposes the DetailMessages to script as "messagesAsync" and loads the
		/// bundled index.html from the install path.
		/// </summary>
		private static void OnIsBrowserInitializedChanged(object sender, DependencyPropertyChangedEventArgs arg)
		{
			try
			{
				var ctrl = sender as ChromiumWebBrowser;
				if (ctrl.IsBrowserInitialized)
				{
					dispose_cef_controls();
					// SingleOrDefault throws if the control is listed twice; checking before Add
					// keeps it to one entry.
					if (GeoprocessingModule._cef_controls.SingleOrDefault
						 (it => it.TryGetTarget(out IDisposable d) && d == ctrl) == null)
						GeoprocessingModule._cef_controls.Add(new WeakReference<IDisposable>(ctrl));

					var window = Window.GetWindow(ctrl);
					if (window != null && Application.Current.MainWindow != window)
					{
						// Declared first as null so the lambda can refer to itself and unsubscribe
						// once the window closes.
						EventHandler onclosed = null;
						onclosed =
						  (s, e) =>
						  {
							  if (!(s is Window w))
								  return;
							  try
							  {
								  w.Closed -= onclosed;
								  // Clearing the window's DataContext makes browsers that inherit
								  // it report null, so the sweep below disposes them.
								  w.DataContext = null;
								  dispose_cef_controls();
							  }
							  catch
							  { }
						  };
						window.Closed += onclosed;
					}
					ctrl.IsBrowserInitializedChanged -= OnIsBrowserInitializedChanged;
					var scriptDetails = (ctrl.Parent as FrameworkElement).Tag as DetailMessages;
					// Registered as an asynchronous binding, so the page's calls to getCount,
					// getMessage and the other methods return promises instead of blocking.
					ctrl.JavascriptObjectRepository.Register("messagesAsync", scriptDetails, true, null);
					ctrl.Load(Path.Combine(SysToolsUtil.InstallPath, @"Resources\GPMessages\index.html"));
				}
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("GeoProcessing.GPMessages.Converter" + ex.Message);
			}
		}

		/// <summary>
		/// Returns a PNG stream of a named bitmap resource, or null when the resource is missing or
		/// encoding fails; the caller owns the stream.
		/// </summary>
		private static System.IO.Stream StreamFromBitmapResource(string resource_name)
		{
			try
			{
				// load the qualifying icon for the clipboard format
				var bmp_source = Application.Current.MainWindow.TryFindResource(resource_name) as System.Windows.Media.Imaging.BitmapSource;
				if (bmp_source == null)
					return (null);

				// save the bitmap to a memory stream in PNG format (only format which retains transparency)
				var mem_stream = new MemoryStream();
				var png_encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
				png_encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bmp_source));
				png_encoder.Save(mem_stream);
				// Rewinds so readers start at the PNG header rather than at the end of the written
				// data.
				mem_stream.Position = 0;
				return mem_stream;
			}
			catch
			{ }
			return null;
		}
		#endregion

		#region tool parameters
		/// <summary>
		/// Makes sure a first Section exists for messages. When build_envs is set, it finds or
		/// creates the table tagged "envs" and refills its rows from EnvList.
		/// </summary>
		public static void DoConvertEnvironments(FlowDocument flowDocument, toolHistoryData data, bool build_envs)
		{
			if (flowDocument.Blocks.Count == 0)
				flowDocument.Blocks.Add(new Section() { Tag = 0 });


			if (_bg0 == null)
			{
				_bg0 = flowDocument.Foreground.Clone();
				_bg0.Opacity = 0.1;
				_bg0.Freeze();
			}

			if (build_envs)
			{
				// At most one "envs" table is expected; an existing one has its rows cleared, so
				// repeated calls don't duplicate entries.
				var table = flowDocument.Blocks.SingleOrDefault
				(it => it is Table && "envs" == (it as Table).Tag as string) as Table;
				if (table == null)
				{
					table = new Table() { Margin = new Thickness(0.0), Tag = "envs" };

					// Names take 35% of the width and values 65%, using star sizing.
					table.Columns.Add(new TableColumn() { Width = new GridLength(0.35, GridUnitType.Star) });
					table.Columns.Add(new TableColumn() { Width = new GridLength(0.65, GridUnitType.Star) });

					flowDocument.Blocks.Add(table);
				}
				else
				{
					table.RowGroups.Clear();
				}
				table.RowGroups.Add(new TableRowGroup());


				var envs = data.EnvList;
				if (0 < envs.Length)
				{
					foreach (var prm in envs)
					{
						var r = param_format(prm);
						// A row is shaded when the row count before adding it is even, so the
						// first, third and fifth rows are shaded.
						if (0 == table.RowGroups[0].Rows.Count() % 2)
						{
							r.Background = _bg0;
						}
						table.RowGroups[0].Rows.Add(r);
					}
				}
			}
		}
		/// <summary>
		/// Builds a two-cell row: the display name, gray when the "Esri_Gray140" brush resource
		/// exists, and a paragraph holding the value.
		/// </summary>
		private static TableRow param_format(toolHistoryData.param_info param)
		{
			var row = new TableRow();

			var brush = MessageFormatter.system_brush("Esri_Gray140");
			var name = new Run(param.displayname);
			if (brush != null)
				name.Foreground = brush;

			row.Cells.Add(new TableCell(new Paragraph(name)));
			var cell_value = new Paragraph() { Margin = new Thickness(10, 0, 0, 4) };

			var type = param.type;

			string val;
			if (type == "GPString")
			{// just the string.. no quotes.. replace other quotes with newline sequences... for messaging sake
				// Escaped two-character "\n" sequences become real newlines, so "a\\nb" displays
				// on two lines.
				val = param.value.Replace("\\n", "\n");
			}
			else
			{// no quotes strings for display.. searching issues are with python script and sql
				val = param.value;
			}
			// "#" marks an unset value and is shown as empty text.
			if (val == "#")
			{// force null
				val = string.Empty;
			}
			cell_value.Inlines.Add(new Run(val));
			bool check_file = false;
			// When subDType is present, only its first semicolon-separated entry decides whether
			// the value may hold file paths; type is used only without it.
			if (param != null && !string.IsNullOrEmpty(param.subDType))
			{//maybe be more interogative here, but this used to be the case: type  == "GPFeatureLayer" || type == "GPLayer" 
				check_file = _check_file_types.Contains(param.subDType.Split(new[] { ';' })[0]);
			}
			else
			{
				check_file = _check_file_types.Contains(type);
			}
			// Tagging the paragraph with the type and waiting for Loaded delays file probing until
			// the paragraph enters the visual tree. update_content later reads the tag to spot
			// value tables.
			if (check_file && !string.IsNullOrEmpty(type))
			{
				cell_value.Tag = type;
				cell_value.Loaded += P_Loaded;
			}
			row.Cells.Add(new TableCell(cell_value));

			return row;
		}

		/// <summary>
		/// Parameter data types whose values are probed for existing files.
		/// </summary>
		private static readonly HashSet<string> _check_file_types = new HashSet<string>()
		{
		   "DEFile","DERasterDataset","DEShapeFile",
		   "DEFeatureDataset",
		   "GPDataFile"
		};
		/// <summary>
		/// Matches a space only when an even number of single quotes follows it, meaning the space
		/// lies outside quoted text; in "'C:\a b.txt' 5" only the space before 5 matches.
		/// </summary>
		private static readonly Regex regex_parts = new Regex(@" (?=(?:(?:[^']*'){2})*[^']*$)");
		/// <summary>
		/// Unsubscribes before rebuilding, so a paragraph that loads again is not processed twice.
		/// </summary>
		private static void P_Loaded(object sender, RoutedEventArgs e)
		{
			var p = sender as Paragraph;
			if (p != null)
			{
				try
				{
					p.Loaded -= P_Loaded;
					update_content(p);
				}
				catch { }
			}
		}

		/// <summary>
		/// Splits the first run's text on ';' and strips quotes from each entry. Entries naming an
		/// existing file outside a ".gdb\" path become hyperlinks, each after the first on a new
		/// line. Other entries stay text, rejoined with ';'. The paragraph's inlines are replaced
		/// only if something was built.
		/// </summary>
		private static async void update_content(Paragraph p)
		{
			var type = p.Tag as string;
			if (string.IsNullOrEmpty(type))
				return;
			var content = new List<Inline>();
			var joined = (p.Inlines.First() as Run)?.Text;
			bool column_split = type == "GPValueTable";
			foreach (var itm in joined.Split(new[] { ';' }))
			{
				string val, tail = null;
				if (column_split)
				{
					// For value tables, the first column outside quotes is the candidate path, and
					// the rest of the entry, with its leading space, is kept as the tail.
					var arg = regex_parts.Split(itm).First();
					val = arg != "#" ? arg.Trim('\'') : string.Empty;
					tail = itm.Substring(arg.Length); // preserve spaces
				}
				else
				{
					val = itm.Trim('\'');
				}
				bool is_link = false;
				// Empty values and paths containing ".gdb\" are not probed on disk.
				if (!string.IsNullOrEmpty(val) && val.IndexOf(".gdb\\") < 0)
				{
					{
						// File.Exists runs on a worker thread so slow or network paths don't stall
						// the UI; the await resumes on the UI thread, where the inlines are built.
						await Task.Run(() =>
						{
							try
							{
								var folder = Path.GetDirectoryName(val);
								is_link = File.Exists(val);
							}
							catch 
							{ 
								is_link = false; 
							}
						});
						
						if (is_link)
						{// make a link..to open the file
							var h = new Hyperlink();
							h.Command = new RelayCommand(system_open_file, () => true, false, false); ;
							h.CommandParameter = val;
							var tip = new ToolTip();
							tip.Content = GpResources.converter_click_openfile;
							h.ToolTip = tip;
							h.BaselineAlignment = BaselineAlignment.Center;
							h.Inlines.Add(new Run(val));
							if (1 <= content.Count())
							{
								content.Add(new LineBreak()); // line break before all paths after the frist
							}
							content.Add(h);
						}
						else
						{// just a regular string
							// Non-file entries keep their original text; a ';' separator is added
							// before every entry after the first.
							content.Add(new Run((1 <= content.Count() ? ";" : string.Empty) + itm));
						}
					}
				}
				else
				{// must be a null value or a gdb path
					content.Add(new Run((1 <= content.Count() ? ";" : string.Empty) + itm));
				}
				if (!string.IsNullOrEmpty(tail))
				{// the 'tail' of the splited path, starts with the white space
					content.Add(new LineBreak());
					content.Add(new Run(tail));
				}
				tail = null;
			}
			if (0 == content.Count())
				return;
			p.Inlines.Clear();
			p.Inlines.AddRange(content);

		}

		/// <summary>
		/// Returns two rows that span both columns: a separator line, then a title paragraph in the
		/// H3 style.
		/// </summary>
		private static TableRow[] make_header(string text)
		{
			var rows = new[] { new TableRow(), new TableRow() };
			var separator = new BlockUIContainer(new Separator())
			{
				Margin = new Thickness(0, 2, 0, 0),
				Padding = new Thickness(0)
			};
			rows[0].Cells.Add(new TableCell(separator) { ColumnSpan = 2 });
			var title = new Paragraph(new Run(text))
			{
				Margin = new Thickness(0, 0, 0, 4),
				Style = _h3.Value
			};
			rows[1].Cells.Add(new TableCell(title) { ColumnSpan = 2 });
			return rows;
		}

		/// <summary>
		/// Resolved from the main window's resources on first use and then cached; if the resource
		/// is missing, a plain bold style is used.
		/// </summary>
		private static Lazy<Style> _h3 = new Lazy<Style>(() =>
		{
			var style = Application.Current.MainWindow.TryFindResource("H3TextBlock") as Style;
			if (style == null)
			{
				style = new Style(typeof(TextElement));
				style.Setters.Add(new Setter(TextElement.FontWeightProperty, FontWeights.Bold));
			}
			return style;
		});

		#endregion tool parameters

		/// <summary>
		/// value[0] is the target FlowDocument and value[1] the history record. parameter holds
		/// '|'-separated tokens "all", "params", "messages" and "python_snippet"; any other token
		/// means messages. The return value is the refresh key.
		/// </summary>
		public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{

			var flowDocument = value[0] as FlowDocument;
			var data = value[1] as toolHistoryData;
			if (data == null || flowDocument == null)
				return null;

			if (_bg0 == null)
			{
				_bg0 = flowDocument.Foreground.Clone();
				_bg0.Opacity = 0.1;
				_bg0.Freeze();
			}

			bool use_params = false, use_messages = false, use_header = false, build_snippet = false;

			foreach (var tk in (parameter as string).Split('|'))
			{
				switch (tk)
				{
					case "all":
						use_messages = use_params = use_header = true;
						break;
					case "params":
						use_params = true;
						break;
					case "messages":
						use_messages = true;
						break;
					case "python_snippet":
						build_snippet = true;
						break;
					default:
						use_messages = true;
						break;
				}
			}
			// The key joins the record id with params_refresh when parameters are shown and with
			// False otherwise; record 7 with parameters gives "7:True" or "7:False".
			var use_refresh = string.Format("{0}:{1}",
				data.id,
				use_params ? data.params_refresh : false);
			var last_ref = flowDocument.Tag as string;
			var prepend = false;
			// A changed key clears the document and starts a fresh Section whose tag 0 means no
			// messages are rendered yet; an unchanged key only appends new messages.
			if ( last_ref != use_refresh)
			{
				prepend = true;
				flowDocument.Blocks.Clear();
				flowDocument.Blocks.Add(new Section() { Tag = 0 });
			}

			// The parameter table goes into the first Section, ahead of the message paragraphs
			// that append_messages adds to the same Section.
			if (use_params && null != flowDocument.Blocks.FirstBlock && prepend)
			{
				var section = flowDocument.Blocks.FirstBlock as Section;

				var table = new Table() { Margin = new Thickness(0.0) };

				table.Columns.Add(new TableColumn() { Width = new GridLength(0.35, GridUnitType.Star) });
				table.Columns.Add(new TableColumn() { Width = new GridLength(0.65, GridUnitType.Star) });

				table.RowGroups.Add(new TableRowGroup());


				var parameters = data.ParamList;
				if (0 < parameters.Length)
				{
					// The parameter header appears only for "all"; because each header adds two
					// rows, the shading pattern of the rows after it is unchanged.
					if (use_header)
					{
						Array.ForEach(
							make_header(GpResources.toolDialog_ParametersTab),
							r => table.RowGroups[0].Rows.Add(r));

					}
					foreach (var prm in parameters)
					{
						var r = param_format(prm);
						if (0 == table.RowGroups[0].Rows.Count() % 2)
						{
							r.Background = _bg0;
						}
						table.RowGroups[0].Rows.Add(r);
					}
				}
				// Whenever parameters are shown, environments follow under their own header.
				if (data.EnvList.Count() > 0)
				{
					Array.ForEach(
						make_header(GpResources.toolHistory_Environments),
						r => table.RowGroups[0].Rows.Add(r));
					foreach (var prm in data.EnvList)
					{
						var r = param_format(prm);
						if (0 == table.RowGroups[0].Rows.Count() % 2)
						{
							r.Background = _bg0;
						}
						table.RowGroups[0].Rows.Add(r);
					}
				}
				if (use_header)
				{
					var heading = make_header(GpResources.toolHistory_Messages);
					table.RowGroups[0].Rows.Add(heading[0]);
					var r = heading[1];
					r.Cells[0].ColumnSpan = 1; // width for the message paragraphs to take its width from the original grid
					table.RowGroups[0].Rows.Add(r);
				}
				section.Blocks.Add(table);
			}
			// The snippet is added only on a rebuild, after the table, and styled like a progress
			// message.
			if (build_snippet && prepend)
			{
				var snippet = toolHistoryDataExt.build_snippet(data, false, false);
				if (!string.IsNullOrEmpty(snippet))
                {
					var snip = new Paragraph(new Run(snippet))
					{
						Style = MessageFormatter.type2style(GPMessageType.Progress)
					};
					(flowDocument.Blocks.FirstBlock as Section).Blocks.Add(snip);
				}
			}


			// Messages are appended on every call, rebuild or not, and the Section tag keeps them
			// from repeating.
			if (use_messages)
			{
				append_messages(flowDocument, data.MessagesSafe());
			}
			return use_refresh;
		}
		/// <summary>
		/// Works like DoConvertEnvironments but fills a table tagged "params" from ParamList.
		/// </summary>
		public static void DoConvert(FlowDocument flowDocument, toolHistoryData data,bool build_params)
		{
			if (flowDocument.Blocks.Count == 0)
				flowDocument.Blocks.Add(new Section() { Tag = 0 });


			if (_bg0 == null)
			{
				_bg0 = flowDocument.Foreground.Clone();
				_bg0.Opacity = 0.1;
				_bg0.Freeze();
			}

			if (build_params)
			{
				var table = flowDocument.Blocks.SingleOrDefault
				(it => it is Table && "params" == (it as Table).Tag as string) as Table;
				if (table == null)
				{
					table = new Table() { Margin = new Thickness(0.0), Tag = "params" };

					table.Columns.Add(new TableColumn() { Width = new GridLength(0.35, GridUnitType.Star) });
					table.Columns.Add(new TableColumn() { Width = new GridLength(0.65, GridUnitType.Star) });

					flowDocument.Blocks.Add(table);
				}
				else
				{
					table.RowGroups.Clear();
				}
				table.RowGroups.Add(new TableRowGroup());


				var parameters = data.ParamList;
				if (0 < parameters.Length)
				{
					foreach (var prm in parameters)
					{
						var r = param_format(prm);
						if (0 == table.RowGroups[0].Rows.Count() % 2)
						{
							r.Background = _bg0;
						}
						table.RowGroups[0].Rows.Add(r);
					}
				}
			}
		}

		/// <summary>
		/// Shapes a message for the page. Progress messages give null, and progress labels and
		/// positions give their raw text. A "json:" prefix means the remaining text is deserialized
		/// into plain objects. Other messages become an object with Type, Text and ErrorCode. Blank
		/// text, or any failure, yields null.
		/// </summary>
		private static object msg_format_web(IGPMessage msg)
		{
			try
			{
				if (msg.Type == GPMessageType.Progress)
					return null;
				else if (msg.Type == GPMessageType.ProgressLabel ||
						 msg.Type == GPMessageType.ProgressPos)
					return msg.Text;

				else if (msg.Text.StartsWith("json:"))
					return new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<object>(msg.Text.Substring(5));
				else
				{
					var s = msg.Text.Trim();
					if (String.IsNullOrEmpty(s))
						return null;
					return new
					{
						Type = msg.Type,
						Text = s,
						ErrorCode = msg.ErrorCode,
					};
				}
			}
			catch
			{ }
			return null;
		}

		/// <summary>
		/// The first Section's integer Tag is the number of messages already handled; only later
		/// messages are formatted and added, and the Tag is then set to the total. A non-Section
		/// first block or a non-integer tag adds nothing.
		/// </summary>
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
					var tag = section.Tag;
					if (tag is int)
					{
						var start = (int)tag;
						// When the count has not grown, nothing is added.
						if (start < messages.Count())
						{
							List<IGPMessage> niu;
							try
							{
								niu = messages.Skip(start).ToList();
							}
							catch
							{
								return;
							}

							try
							{// unitary message appended
								int new_count = start + niu.Count();
								// Trimming never happens below 100 total messages and always
								// happens above 5000. In between, it happens only when the first
								// new_count messages hold more than 7 MiB of text (7,340,032
								// characters); 200 existing plus 50 new trims only past that size.
								if ((new Func<bool>(() =>
								{
									if (new_count < 100)
										return false;
									if (new_count > 5000)
										return true;
									if (messages.Take(new_count)
											 .Sum(it => it.Text.Length) > 7 * 1024 * 1024)
										return true;
									return false;
								}))()) // LOTSA CHARACTERS!: 
								{
									// Removes as many blocks from the front of the Section as
									// there are incoming messages, then forces a collection so the
									// removed content is reclaimed.
									for (var i = niu.Count(); i > 0; i--)
										section.Blocks.Remove(section.Blocks.FirstBlock);
									GC.Collect();
								}
							}
							catch { }

							// Null paragraphs from blank or filtered messages are skipped, but the
							// Tag still counts them, so they are not visited again.
							section.Blocks.AddRange(niu
								.Select(msg => msg_format(msg, process_all))
								.Where(run => run != null));

							section.Tag = messages.Count();
						}
					}
				}
				catch (Exception)
				{
				}
				return;
			}
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The object the page script calls. It holds the record through a weak reference, so the
		/// browser binding doesn't keep the record alive. The page reads getCount and then fetches
		/// messages by index.
		/// </summary>
		internal class DetailMessages
		{
			private int _state;
			private List<IGPMessage> _filtered;
			public int _procssed;
			/// <summary>
			/// JavaScript numbers arrive as double, and the index is truncated. It reads the
			/// filtered list when a filter is active; an out-of-range index returns null through
			/// the catch.
			/// </summary>
			public object getMessage(double idx)
			{
				try
				{
					toolHistoryData h = null;
					if (_thd.TryGetTarget(out h))
					{
						if (_filtered != null)
							return msg_format_web(_filtered[(int)idx]);
						else
							return msg_format_web(h.MessageSafe((int)idx));
					}
				}
				catch { }
				return null;
			}
			/// <summary>
			/// Folds the omitted types with seed 487 and multiplier 31, then adds count*31+count;
			/// types [2] with count 10 give 487*31+2+310+10 = 15419, and overflow wraps.
			/// </summary>
			private static int computeHashCode(IEnumerable<int> sequence, int count)
			{
				return
				   sequence
					  .Aggregate(487, (current, item) =>
						 (current * 31) + item.GetHashCode())
					+ (count * 31) + count.GetHashCode();
			}
			/// <summary>
			/// With omitted types, it rebuilds the list without those types and returns that list's
			/// size; otherwise it clears the filter and returns the full count. It returns 0 when
			/// the record has been collected or on any error.
			/// </summary>
			public int getCount()
			{
				try
				{
					toolHistoryData h = null;
					if (_thd.TryGetTarget(out h))
					{
						int count = h.MessagesCountSafe();
						var hascode = (h.omit_MessageTypes?.Count() > 0) ?
							computeHashCode(h.omit_MessageTypes.Cast<int>(), count) : 0;
						if (hascode != 0)
						{
							if (hascode != _state)
							{
								_filtered = h.MessagesSafe().Where( i =>
								{
									return !h.omit_MessageTypes.Contains(i.Type);
								}).ToList();
							}
							count = _filtered.Count();
						}
						else
						{
							_state = 0;
							_filtered = null;
						}

						return count;
					}
				}
				catch { }
				return 0;
			}
			public string getTheme()
			{
				return theme.Value;
			}
			/// <summary>
			/// Evaluated once, so the page keeps the theme that was active at first use.
			/// </summary>
			static Lazy<string> theme = new Lazy<string>(()=>
			    FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "dark" : "light");
			/// <summary>
			/// Placeholder texts for the page: one for no details to display and one for loading.
			/// </summary>
			public string[] getDefaultText()
			{
				return new string[]{ GpResources.no_details_display, GpResources.MBLoading };
			}
			public void launchHelp(string str)
			{
				launch_error_help(str);
			}

			/// <summary>
			/// Starts empty and is set by DoConvertDetailsAsync; the weak reference lets the
			/// history record be collected while a page still holds this object.
			/// </summary>
			public WeakReference<toolHistoryData> _thd = new WeakReference<toolHistoryData>(null);
		}
	}
}
