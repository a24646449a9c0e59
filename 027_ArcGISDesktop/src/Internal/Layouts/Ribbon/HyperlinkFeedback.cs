/*
 * Shows a hyperlink tooltip for a named layout element and reacts to clicks on it: Ctrl+click
 * opens the link's address through the shell, and a left click with the select tool selects the
 * element. SetContext must run first, because every other method finds the element again from the
 * stored container name, element name and URL. Activate creates the tooltip and the double-click
 * timer, and OnMouseDown needs that timer. A double click puts the element into inline text
 * editing with the link's text selected.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using static ArcGIS.Desktop.Internal.Layouts.Utilities.HyperlinkUtil;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using View = ArcGIS.Desktop.Internal.Mapping.View;
using LayoutOverlay = ArcGIS.Desktop.Internal.Layouts.Utilities.LayoutOverlay;
using DialogManager = ArcGIS.Desktop.Internal.Framework.DialogManager;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;
using VerticalAlignment = System.Windows.VerticalAlignment;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using ArcGIS.Desktop.Internal.Layouts.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class HyperlinkFeedback : IViewerFeedback
	{
		/// <summary>
		/// Container name, element name and URL recorded by SetContext; each later lookup starts
		/// from them.
		/// </summary>
		protected string _container;
		protected string _elementName;
		protected string _url;
		/// <summary>
		/// Static, so the tooltip is shared by every instance, and Deactivate on any instance
		/// clears it for all of them.
		/// </summary>
		protected static TextBlock _tippyText;
		protected static ToolTip _tippy;
		private const long DOUBLE_CLICK_INTERVAL = 2000000L; // 0.2 second
		private bool doubleClickStarted = false;
		private DispatcherTimer doubleClickTimer = null;
		/// <summary>
		/// Stores the context only; the layout lookup and the tool check here do not change any
		/// state.
		/// </summary>
		public void SetContext(string container, string element, string url)
		{
			this._container = container;
			this._elementName = element;
			this._url = url;
			IElementContainer elementSource = LayoutsModule.FindElementContainer(this._container);
			Layout layout = elementSource as Layout;
			if (layout != null)
			{
				bool isSelectTool = FrameworkApplication.CurrentTool == "esri_layouts_selectByRectangleTool";
			}
		}
		public Cursor Cursor
		{
			// Recomputed on every read, so the cursor becomes a hand as soon as either Ctrl key is
			// held, which shows that a click will follow the link.
			get
			{
				if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
					return this._hotCursor;
				else 
					return this._defaultCursor;
			}
			set { this._cursor = value; }
		}

		/// <summary>
		/// Returns early without a layout view, leaving the tooltip unbuilt and the timer
		/// uncreated.
		/// </summary>
		public virtual void Activate()
		{
			View activeView = this.GetActiveView();
			if (activeView == null)
				return;
			_tippyText = new TextBlock()
			{
				Background = Brushes.Transparent,
				TextAlignment = TextAlignment.Left,
				HorizontalAlignment = HorizontalAlignment.Left,
				VerticalAlignment = VerticalAlignment.Bottom,
				TextWrapping = TextWrapping.Wrap
			};
			// The tooltip text is the URL on its own line, followed by the bold follow-link hint.
			_tippyText.Inlines.Add(this._url + "\n");
			InlineCollection inlines = _tippyText.Inlines;
			Run followLinkTip = new Run(Resources.FollowLinkTip);
			followLinkTip.FontWeight = FontWeights.Bold;
			inlines.Add(followLinkTip);
			_tippy = new ToolTip();
			_tippy.Content = _tippyText;
			_tippy.Visibility = Visibility.Visible;
			_tippy.Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse;
			double x = activeView.CursorX;
			double y = activeView.CursorY;
			double worldX = 0.0;
			double worldY = 0.0;
			activeView.ClientToWorld((int)x, (int)y, ref worldX, ref worldY);
			_tippyText.MinHeight = 30;
			_tippyText.MinWidth = 20;
			_tippyText.MaxWidth = 400;
			_tippyText.Visibility = Visibility.Visible;
			_tippy.MinHeight = 30;
			_tippyText.MinWidth = 20;
			_tippy.Visibility = Visibility.Visible;
			// The tooltip opens only when there is a URL to show.
			_tippy.IsOpen = !string.IsNullOrEmpty(this._url);
			// The timer is built once per instance, so activating again does not add a second Tick
			// handler.
			if (doubleClickTimer == null)
			{
				this.doubleClickTimer = new DispatcherTimer();
				// TimeSpan ticks are 100 ns each, so 2,000,000 ticks gives 0.2 seconds for the
				// second click to arrive.
				this.doubleClickTimer.Interval = new System.TimeSpan(DOUBLE_CLICK_INTERVAL);
				this.doubleClickTimer.Tick += new System.EventHandler(doubleClickTimer_Tick);
			}

		}

		/// <summary>
		/// Called on each mouse down, not on mouse up. The first press starts the timer, and a
		/// second press before it ticks counts as a double click. Example: presses 0.1 s apart call
		/// OnMouseDoubleClick, while presses 0.3 s apart are two single clicks.
		/// </summary>
		protected virtual void mouseUpReaction(object sender, MouseButtonEventArgs e)
		{
			if (doubleClickStarted)
			{
				doubleClickStarted = false;
				this.OnMouseDoubleClick(sender, e);
			}
			else
			{
				doubleClickStarted = true;
				doubleClickTimer.Start();
			}
		}

		/// <summary>
		/// Ends the double-click window, so the next press starts a new one.
		/// </summary>
		private void doubleClickTimer_Tick(object sender, System.EventArgs e)
		{
			doubleClickStarted = false;
			doubleClickTimer.Stop();
		}

		/// <summary>
		/// Closes and hides the tooltip before dropping the references, because clearing the field
		/// alone would leave it open on screen.
		/// </summary>
		public virtual void Deactivate()
		{
			_tippyText = null;
			if (_tippy != null)
			{
				_tippy.IsOpen = false;
				_tippy.Visibility = Visibility.Hidden;
			}
			_tippy = null;

		}

		public void OnKeyDown(char key, IntPtr lParam)
		{
		}

		public void OnMouseMove(MouseEventArgs e)
		{
		}

		/// <summary>
		/// The definition is read on the QueuedTask twice, once for a plain text graphic and once
		/// for a paragraph text graphic, and whichever matches supplies the text. Every link span
		/// whose address equals the stored URL is selected in the inline editor, and inline editing
		/// is switched on first when needed.
		/// </summary>
		protected virtual async void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			IElementContainer container = LayoutsModule.FindElementContainer(this._container);
			IElement elem = container == null ? null : container.FindElement(this._elementName, true);
			if (elem != null)
			{
				CIMTextGraphic curGraphic = await QueuedTask.Run(() =>
				{
					CIMGraphicElement graphicElem = elem.GetDefinition() as CIMGraphicElement;
					if (graphicElem == null)
						return null;
					return graphicElem.Graphic as CIMTextGraphic;
				});
				CIMParagraphTextGraphic curpgraphXText = await QueuedTask.Run(() =>
				{
					CIMGraphicElement graphicElem = elem.GetDefinition() as CIMGraphicElement;
					if (graphicElem == null)
						return null;
					return graphicElem.Graphic as CIMParagraphTextGraphic;
				});
				if (curGraphic == null && curpgraphXText == null)
					return;
				// When both casts succeed, the plain text graphic is used.
				string text = curGraphic != null ? curGraphic.Text : curpgraphXText?.Text;
				ElementText elboText = new ElementText(text);
				ElementText displayText = new ElementText(elboText.TaggedText);
				foreach (HyperlinkSpan link in elboText.Links)
				{
					if (link.Address == this._url)
					{
						if (!LayoutsModule.IsInlineEditing)
							LayoutsModule.ActivateInlineEditTool(true);
						LayoutsModule.ActiveElementView.SetEditSketchTextSelection(link.DisplayStartPos, link.DisplayEndPos);
					}
				}
			}
		}

		/// <summary>
		/// Skipped in test mode so that no modal dialog blocks a run. The tooltip is hidden while
		/// the message box is up and its visibility is restored afterwards.
		/// </summary>
		protected static void ShowHLinkError(string msg, string path)
		{
			if (Internal.Framework.FrameworkApplication.TestMode)
				return;
			var visibility = _tippy.Visibility;
			_tippy.Visibility = Visibility.Hidden;
			var formatString = Resources.FailedToOpenHLinkFmt;
			var _msg = string.Format(formatString, path, msg);
			// The resource holds the literal characters backslash-n-backslash-r. They become a
			// line break when there is no detail message and are removed when there is one.
			if (string.IsNullOrEmpty(msg))
				_msg = _msg.Replace("\\n\\r", Environment.NewLine);
			else
				_msg = _msg.Replace("\\n\\r", "");
			// A relative or malformed path does not parse and is treated as unsafe.
			// The dialog appends why the link was refused: either a file extension not in the
			// supported list, or a scheme not in the supported list.
			if (!Uri.TryCreate(path, UriKind.Absolute, out Uri uri) || !TableHyperlinkHelper.IsSafeUri(uri, true))
			{
				// The path is parsed again here because the reasons can be appended only for an
				// address that parses.
				if (Uri.TryCreate(path, UriKind.Absolute, out Uri uri2))
				{
					if (!TableHyperlinkHelper.IsSafeUri(uri2, true))
					{
						if (uri2.IsFile)
						{
							string fileExt = System.IO.Path.GetExtension(path).ToLower();
							if (!TableHyperlinkHelper.SupportedExtentions.Contains(fileExt))
							{
								_msg += Environment.NewLine;
								_msg += Properties.Resources.FileTypeNotAllowed;
							}
						}
						else
						{
							if (!TableHyperlinkHelper.SupportedSchemes.Contains(uri2.Scheme))
							{
								_msg += Environment.NewLine;
								_msg += Properties.Resources.SchemeNotAllowed;
							}
						}
					}
				}
			}

			var caption = Properties.Resources.Error;
			DialogManager.ShowMessageBox(_msg, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
			if (_tippy != null)
				_tippy.Visibility = visibility;
		}

		/// <summary>
		/// Works like ShowHLinkError, but the detail is the exception's message, or empty when no
		/// exception is given.
		/// </summary>
		protected static void ShowExceptionError(Exception ex, string path)
		{
			if (Internal.Framework.FrameworkApplication.TestMode)
				return;
			var visibility = _tippy.Visibility;
			_tippy.Visibility = Visibility.Hidden;
			var msg = (ex != null) ? ex.Message : string.Empty;
			var formatString = Resources.FailedToOpenHLinkFmt;
			var _msg = string.Format(formatString, path, msg);
			_msg = _msg.Replace("\\n\\r", Environment.NewLine);
			var caption = Properties.Resources.Error;
			DialogManager.ShowMessageBox(_msg, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
			if (_tippy != null)
				_tippy.Visibility = visibility;
		}

		protected virtual bool IsSelectTool
		{
			get { return (FrameworkApplication.ActiveTool as LayoutSelectTool) != null; }
		}

		protected virtual View GetActiveView() { return LayoutsModule.ActiveLayoutView; }
		/// <summary>
		/// Runs the double-click tracking first, then handles either Ctrl+click link opening or a
		/// plain left-click selection.
		/// </summary>
		public virtual async void OnMouseDown(ViewerMouseButtonEventArgs e)
		{
			mouseUpReaction(this, e.MouseButtonEventArgs);
			if ((Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) && (!string.IsNullOrEmpty(this._url)))
			{
				// Any inline edit in progress is finished before the link opens, so the external
				// program does not take focus from an edit that is still open.
				if ((LayoutsModule.InlineEditElement != null))
				{
					if (LayoutsModule.IsInlineEditing)
						LayoutsModule.ActivateInlineEditTool(false);
					LayoutsModule.ActiveElementView.FinishEditSketchElement();

					View activeView = LayoutsModule.ActiveElementView;
					IElementContainer container = LayoutsModule.FindElementContainer(this._container);
				}
				int tax_mark = 0;
				Exception ex = null;
				try
				{
					string address = this._url;
					if (address.ToLower().StartsWith("file:///"))
						address = address.Remove(0, 8);
					if (address.ToLower().StartsWith("www."))
						address = "https://" + this._url;
					Uri uri;
					// If parsing fails, uri stays null and is passed to IsSafeUri as null.
					Uri.TryCreate(address, UriKind.Absolute, out uri);
					// The original URL, not the rewritten address, is shown in the refusal
					// message.
					if (!TableHyperlinkHelper.IsSafeUri(uri, true))
					{
						ShowHLinkError("", this._url);
						return;
					}
					// UseShellExecute hands the address to the shell, which opens it with the
					// program registered for that file type or scheme.
					System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = address, UseShellExecute = true, WorkingDirectory = System.Environment.CurrentDirectory });
				}
				catch (Exception exception)
				{
					ex = exception;
					tax_mark = 1;
				}

				// The error dialog is shown outside the catch block and is queued on the UI
				// dispatcher.
				if (tax_mark == 1)
				{
					await Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
					{
						ShowExceptionError(ex, this._url);
						}
					), DispatcherPriority.Normal);
				}
			}
			else if ((e.MouseButtonEventArgs.ClickCount >= 1) && (e.MouseButtonEventArgs.ChangedButton == MouseButton.Left) && (this.IsSelectTool))
			{
				View activeView1 = LayoutsModule.ActiveElementView;
				IElementContainer container1 = LayoutsModule.FindElementContainer(this._container);
				if (container1 == null)
					return;
				IElement elem1 = container1.FindElement(this._elementName, true);
				// A HashSet, so an element that is already selected is not listed twice.
				var names = new System.Collections.Generic.HashSet<string>();
				// With Shift held, the current selection is kept and the clicked element is added.
				// Without Shift, only the clicked element ends up selected.
				if (Keyboard.IsKeyDown(Key.LeftShift) ||  Keyboard.IsKeyDown(Key.RightShift))
				{
				 
					var selected = activeView1.ElementContainer.GetSelectedElements();
					if (selected != null)
					{
						foreach (var elem in selected)
							names.Add(elem.Name);
					}
				}
				names.Add(this._elementName);
				var arrNames = new string[names.Count];
				names.CopyTo(arrNames);

				activeView1.ElementContainer.SelectElements(arrNames, true, true);
				// A click count above one also goes to the double-click handling.
				if (e.MouseButtonEventArgs.ClickCount > 1)
					OnMouseDoubleClick(this,e.MouseButtonEventArgs);
			}
		}


		private LayoutOverlay _layoutOverlay = new LayoutOverlay();
		private Cursor _defaultCursor = Cursors.Arrow;
		private System.Windows.Input.Cursor _hotCursor = Cursors.Hand;
		private Cursor _cursor = Cursors.Arrow;
		private static long _lastClick = System.DateTime.Now.Ticks;
	}
}
