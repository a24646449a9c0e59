/*
 * Provides the inline text-editing tool for layout text elements, along with keyboard formatting
 * shortcuts, spelling and hyperlink support, and a context menu. On activation it captures the
 * active element view and the selected element, switches the view into inline editing with its own
 * feedback, and subscribes to the view's sketch events. Sketch updates mirror the text selection
 * into `_linkText`. A finished sketch is turned into an update operation on a cloned CIM element.
 * Escape sets `_cancelled`, which makes the next sketch event be ignored. On deactivation the
 * prior feedback is restored and the subscriptions are removed.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Layouts.Dialogs;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class InlineEditTool : ViewerPaneToolBase
	{
		#region Private members

		protected SubscriptionToken _sketchFinishedToken;
		private const string CursorResource = @"/ArcGIS.Desktop.Resources;component/Cursors/LayoutRectangleSelectTool32.cur";
		private Mapping.View _attachedView = null;
		private Mapping.Controls.IViewerFeedback _prevFeedback = null;
		private Utilities.HyperlinkUtil.ElementText _linkText = null;
		/// <summary>
		/// Set only by `CancelAsync`. The first of `OnSketchUpdated` or `OnSketchFinished` to run
		/// afterwards clears it and returns early, so the events caused by cancelling are not
		/// applied.
		/// </summary>
		private bool _cancelled = false;
		/// <summary>
		/// Holds the misspelled word and its range found when the context menu was built; the
		/// spelling menu handlers act on this captured value.
		/// </summary>
		private SpellingError _spellingError;
		#endregion Private members

		#region Constructors
		public InlineEditTool()
		{
			// Lets the base tool request a menu through `ShowContextMenu`.
			ContextMenuEnabled = true;

			this.Cursor = new System.Windows.Input.Cursor(System.Windows.Application.GetResourceStream(new Uri(CursorResource, UriKind.Relative)).Stream);
		}
		#endregion Constructors

		public void ProcessWord(string wordBreak)
		{
		}
		/// <summary>
		/// True only when the selected element's whole chain resolves: a `TextElement`, then a
		/// graphic element, then a text graphic, then a `CIMTextSymbol`. A text whose callout is a
		/// `CIMCompositeCallout` is excluded even when the chain resolves.
		/// </summary>
		internal static bool IsEnabled
		{
			get
			{
				var cv = LayoutsModule.ActiveElementView as Mapping.View;
				var textElement = cv?.ElementContainerInternal?.SelectedElement as TextElement;
				var cge = textElement?.CIMElement as CIMGraphicElement;
				var ge = cge?.Graphic as CIMTextGraphicBase;
				var ts = ge?.Symbol?.Symbol as CIMTextSymbol;
				if (ts == null)
					return false;

				if (ts.Callout is CIMCompositeCallout)
					return false;

				return true;
			}
		}

		Element _attachedElement { get; set; }

		protected override Nullable<bool> OnActivePaneChanged(ArcGIS.Desktop.Framework.Contracts.Pane incomingPane)
		{
			// Switching panes drops this tool in favour of rectangle selection rather than
			// carrying inline editing into another pane.
			FrameworkApplication.CurrentTool = @"esri_layouts_selectByRectangleTool";

			return false;
		}

		protected override async Task OnActivateAsync(bool active)
		{
			// The view is read before awaiting the base call, so the tool attaches to the view
			// that was active when activation began.
			var cv = LayoutsModule.ActiveElementView;
			await base.OnActivateAsync(active);
			if (active)
			{
				_attachedView = cv;
				_attachedElement = cv?.ElementContainerInternal?.SelectedElement as Element;
				if (cv != null)
				{
					// Saved so deactivation can put the view's original feedback back.
					_prevFeedback = cv.Feedback;

					await cv.ActivateInlineEditingAsync(_attachedElement?.Name);
					cv.Feedback = new InlineFeedback(this);
					cv.RefreshLastTool(Properties.Settings.Default.LastToolActive ? NewElementToolBase.LastInsertTool : @"esri_layouts_selectByRectangleTool");

					var ge = _attachedElement?.CIMElement as CIMGraphicElement;
					var gr = ge?.Graphic as CIMTextGraphic;
					var pgr = ge?.Graphic as CIMParagraphTextGraphic;
					// Uses the text of a point or line text graphic if present, else paragraph
					// text; with neither, the link text is built from null.
					_linkText = new Utilities.HyperlinkUtil.ElementText(gr == null ? pgr?.Text : gr.Text);
				}
				// Sketch handlers are subscribed only after the view state above is set, because
				// both handlers read `_attachedView` and `_linkText`.
				Mapping.View.ViewSketchCompleteEvent.Subscribe(OnSketchFinished, false);
				Mapping.View.ViewSketchUpdatedEvent.Subscribe(OnSketchUpdated, false);
			}
			else
			{
				// The update handler is removed first. The completion handler stays subscribed
				// until after inline editing is switched off, so a completion raised during that
				// call is still handled.
				Mapping.View.ViewSketchUpdatedEvent.Unsubscribe(OnSketchUpdated);

				cv = _attachedView;
				if (cv != null)
				{
					await cv.ActivateInlineEditingAsync(null);
					cv.Feedback = _prevFeedback;
				}
				_attachedView = null;
				_attachedElement = null;

				Mapping.View.ViewSketchCompleteEvent.Unsubscribe(OnSketchFinished);
			}
		}

		protected override Task OnKeyDownAsync(KeyEventArgs k, Point p)
		{
			if (_attachedView != null)
			{
				// Marked handled up front and reset at the end, so only the recognised shortcuts
				// are swallowed; every other key goes to the base tool.
				k.Handled = true;
				if ((k.KeyboardDevice.Modifiers & ModifierKeys.Control) != 0 && k.Key == Key.U)
					return ToggleUnderlineAsync();
				if ((k.KeyboardDevice.Modifiers & ModifierKeys.Control) != 0 && (k.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0 && k.Key == Key.A)
					return ToggleAllCapsAsync();
				if ((k.KeyboardDevice.Modifiers & ModifierKeys.Control) != 0 && (k.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0 && k.Key == Key.K)
					return ToggleSmallCapsAsync();
				// Ctrl+Shift+Plus must be tested before the plain Ctrl+Plus check below, which
				// ignores Shift; with the order reversed, superscript would be unreachable. The
				// Ctrl+U check likewise ignores Shift.
				if ((k.KeyboardDevice.Modifiers & ModifierKeys.Control) != 0 && (k.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0 && k.Key == Key.OemPlus)
					return ToggleSuperscriptAsync();
				if ((k.KeyboardDevice.Modifiers & ModifierKeys.Control) != 0 && k.Key == Key.OemPlus)
					return ToggleSubscriptAsync();
				if (k.Key == Key.Space || k.Key == Key.Tab)
				{
					// Space and Tab end a word, so the text is rescanned for links at that point.
					Utilities.HyperlinkUtil.ScanForLinks();
					return Task.CompletedTask;
				}
				if (k.Key == Key.Escape)
					return CancelAsync();
				k.Handled = false;
			}
			return base.OnKeyDownAsync(k, p);
		}
		protected void OnSketchUpdated(Mapping.View.ViewSketchUpdatedEventArgs e)
		{
			if (_cancelled)
			{
				_cancelled = false;
				return;
			}
			// Undo, redo and partial steps return before the selection sync. A successful edit
			// publishes a property change and then still syncs the selection. Other change types
			// only sync.
			switch (e.SketchOperationStackChangeType)
			{
				// End of ops, ignore these
				case SketchOperationStackChangeType.DoPartial:
				case SketchOperationStackChangeType.RedoSucceeded:
				case SketchOperationStackChangeType.UndoSucceeded:
					return;
				// Change immediate operations, forward these to property sheet
				case SketchOperationStackChangeType.DoSucceeded:
					// The publish is scheduled on the UI thread so the property sheet reflects the
					// edit.
					Mapping.Utilities.NonAwaitScheduleUIThread(() => 
					{ 
						ElementEvent.Publish(new ElementEventArgs(ElementEventHint.PropertyChanged, _attachedView?.ElementContainer)); 
					}, DispatcherPriority.Normal, true);
					break;
			}
			int start = 0, end = 0;
			e.View.QueryEditSketchTextSelection(ref start, ref end);
			// Only a non-empty forward range is kept. For example, start 3 and end 7 becomes
			// selection (3,7) and is written back, while a bare caret with start equal to end is
			// skipped.
			if (start >= 0 && end >= 0 && end > start)
			{
				_linkText.Selection = new Tuple<int, int>(start, end);
				e.View.SetEditSketchTextSelection(_linkText.Selection.Item1, _linkText.Selection.Item2);
			}
		}

		protected async void OnSketchFinished(Mapping.View.ViewSketchCompleteEventArgs e)
		{
			if (_cancelled)
			{
				_cancelled = false;
				return;
			}

			var element = e?.View?.ElementContainer?.FindElement(e.ElementName, true) as Element;
			if (element == null)
				return;

			// When the sketch reports its text as empty, nothing is written back to the element.
			var isEmpty = e.Attributes.ContainsKey(@"IsEmpty") && e.Attributes.GetValue(@"IsEmpty") as string == @"true";
			if (isEmpty)
				return;

			await QueuedTask.Run(() =>
			{
				// The edit is applied to a clone, and the live element changes only when the
				// operation runs through the view's operation manager.
				var cimElementClone = CIMObject.Clone(element.CIMElement) as CIMElement;
				var ge = cimElementClone as CIMGraphicElement;
				var tgb = ge?.Graphic as CIMTextGraphicBase;

				if (tgb != null)
				{
					// Copies the text and formatting carried in the sketch attributes onto the
					// cloned text graphic.
					LayoutUtil.ParseText(tgb, e.Attributes);
				}

				// Report views need the report-specific update operation; every other view uses
				// the generic element update.
				if (e.View is ReportViewInternal)
				{
					// update reports
					var op = new ReportUpdateElementsOperation(e.View.ElementContainer as Layout,
						new string[] { element.Name },
						new CIMElement[] { cimElementClone },
						Resources.OperationUpdateTexts, true);
					e.View.ElementContainerInternal.OperationManager?.DoAsync(op);
				}
				else
				{
					// update regular layouts
					var op = new UpdateElementsOperation(e.View.ElementContainer,
						new string[] { element.Name },
						new CIMElement[] { cimElementClone },
						Resources.OperationUpdateTexts, true, true);
					e.View.ElementContainerInternal.OperationManager?.DoAsync(op);
				}
			});
		}

		/// <summary>
		/// Raising the flag before cancelling ensures the sketch events that cancelling triggers
		/// are skipped rather than committed.
		/// </summary>
		private Task CancelAsync()
		{
			_cancelled = true;
			LayoutsModule.CancelSketching();
			return Task.FromResult(0);
		}

		/// <summary>
		/// Reads the current boolean value of the property on the edit sketch, inverts it, and
		/// writes it back between the begin and set calls. The view is captured on the calling
		/// thread before the queued work runs.
		/// </summary>
		static Task ToggleTextProperty(SketchProperty prop)
		{
			var cv = LayoutsModule.ActiveElementView;

			return QueuedTask.Run(() =>
			{
				Nullable<bool> s = cv.GetEditSketchProperty(prop) as Nullable<bool>;
				s = !s.Value;
				cv.BeginEditSketchProperty(prop);
				cv.SetEditSketchProperty(prop, s, true);
			});
		}

		internal static Task ToggleUnderlineAsync()
		{
			return ToggleTextProperty(SketchProperty.Underline);
		}
		internal static Task ToggleAllCapsAsync()
		{
			return ToggleTextProperty(SketchProperty.AllCaps);
		}
		internal static Task ToggleSmallCapsAsync()
		{
			return ToggleTextProperty(SketchProperty.SmallCaps);
		}
		internal static Task ToggleSuperscriptAsync()
		{
			return ToggleTextProperty(SketchProperty.Superscript);
		}
		internal static Task ToggleSubscriptAsync()
		{
			return ToggleTextProperty(SketchProperty.Subscript);
		}

		internal void AddHyperlink()
		{
			if (LayoutsModule.ActiveLayoutView == null)
				return;

			var cv = LayoutsModule.ActiveElementView as Mapping.View;
			// Requires the view to already be in text editing, because the selection and insertion
			// below act on the live edit sketch.
			if (!cv.IsTextEditingActive)
				return;

			int start = 0, end = 0;
			var selection = cv.QueryEditSketchTextSelection(ref start, ref end);

			var dlg = new HyperlinkDialogViewModel();
			// The dialog opens with the currently selected sketch text as the display text.
			dlg.DisplayText = selection;
			DialogManager.ShowDialog(dlg, (Application.Current.MainWindow as FrameworkElement).DataContext as ArcGIS.Desktop.Framework.Contracts.ViewModelBase);

			if (dlg.DialogResult.GetValueOrDefault())
			{
				var sketchstring = "";

				// With no address, only the display text is inserted; with an address, the label
				// is wrapped by `TagLink`.
				if (string.IsNullOrEmpty(dlg.Address))
				{
					sketchstring = dlg.DisplayText;
				}
				else
				{
					var url = dlg.Address;
					var label = dlg.DisplayText;
					sketchstring = Utilities.HyperlinkUtil.TagLink(url, label);
				}

				if (LayoutsModule.InlineEditElement != null)
				{
					cv.InsertEditSketchCharacters(sketchstring);
					Utilities.HyperlinkUtil.ScanForLinks();
					// Inserting, rescanning for links and then finishing commits the text in one
					// step.
					cv.FinishEditSketchElement();
					LayoutsModule.ActiveLayoutView.IsAutoTextToolActive = true;
				}
			}
		}

		private struct SpellingError
		{
			internal int Start;
			internal int End;
			internal string Word;
		}
		ContextMenu GetContextMenu()
		{
			if (_attachedView == null)
				return null;

			var menu = new ContextMenu();
			_spellingError = new SpellingError();
			// Finds the misspelled word under the right-click point and stores its start and end
			// in the same struct for later replacement.
			_spellingError.Word = _attachedView.QueryEditSketchSpellingError(ClickLocation.X, ClickLocation.Y, ref _spellingError.Start, ref _spellingError.End);
			var isElement = FrameworkApplication.Panes.ActivePane is PresentationViewModel;

			if (!string.IsNullOrEmpty(_spellingError.Word))
			{
				string[] suggestions = SpellCheckUtil.GetSuggestions(_spellingError.Word);
				if (suggestions != null && suggestions.Any())
				{
					foreach (string suggest in suggestions)
					{
						var subMenu = new MenuItem();
						subMenu.Header = suggest;
						subMenu.FontWeight = FontWeights.Bold;
						subMenu.CommandParameter = suggest;
						// Each suggestion item carries its word in `Header`, which
						// `OnSpellingSuggestion` reads back.
						subMenu.Click += (sender, arg) => OnSpellingSuggestion(sender, arg);
						menu.Items.Add(subMenu);
					}
					menu.Items.Add(new Separator());
				}

				var addMenu = new MenuItem();
				addMenu.Header = Resources.AddToDictionary;
				addMenu.Click += (sender, arg) => OnSpellingAdd(sender, arg);
				menu.Items.Add(addMenu);

				menu.Items.Add(new Separator());
			}

			var cutMenu = new MenuItem();
			cutMenu.Header = Resources.Cut;
			cutMenu.Click += (sender, arg) => OnCut(sender, arg);
			var copyMenu = new MenuItem();
			copyMenu.Header = Resources.Copy;
			copyMenu.Click += (sender, arg) => OnCopy(sender, arg);
			var pasteMenu = new MenuItem();
			pasteMenu.Header = Resources.Paste;
			pasteMenu.Click += (sender, arg) => OnPaste(sender, arg);
			var linkMenu = new MenuItem();
			linkMenu.Header = Resources.Hyperlink;
			linkMenu.Click += (sender, arg) => OnHyperlink(sender, arg);

			menu.Items.Add(cutMenu);
			menu.Items.Add(copyMenu);
			menu.Items.Add(pasteMenu);
			// The hyperlink item is offered for presentation panes and for any pane whose active
			// view is not a map view. For example, it is hidden in a map view inside a map pane.
			if (isElement || !((FrameworkApplication.Panes?.ActivePane as ViewerPaneViewModel)?.GetActiveView() is MapViewInternal))
				menu.Items.Add(linkMenu);

			return menu;
		}

		protected override Task<bool> ShowContextMenu()
		{
			var menu = GetContextMenu();
			// Without an attached view no menu is built, and false is returned.
			if (menu == null)
				return Task.FromResult(false);
			menu.DataContext = this;
			menu.IsOpen = true;
			return Task.FromResult(true);
		}

		void OnSpellingSuggestion(object sender, RoutedEventArgs e)
		{
			var replace = (sender as MenuItem)?.Header as string;
			if (string.IsNullOrEmpty(replace))
				return;
			if (string.IsNullOrEmpty(_spellingError.Word))
				return;
			if (_attachedView == null)
				return;
			// Replaces the range recorded when the menu opened, passing the original word along
			// with the chosen suggestion.
			_attachedView.ReplaceEditSketchSpellingError(_spellingError.Start, _spellingError.End, _spellingError.Word, replace);
		}

		void OnSpellingIgnore(object sender, RoutedEventArgs e)
		{
			if (string.IsNullOrEmpty(_spellingError.Word))
				return;
			SpellCheckUtil.IgnoreAll(_spellingError.Word);
			if (_attachedView != null)
				_attachedView.RefreshEditSketchSpellingErrors();
		}

		void OnSpellingAdd(object sender, RoutedEventArgs e)
		{
			if (string.IsNullOrEmpty(_spellingError.Word))
				return;
			SpellCheckUtil.AddToDictionary(_spellingError.Word);
			if (_attachedView != null)
				_attachedView.RefreshEditSketchSpellingErrors();
		}

		async void OnCut(object sender, RoutedEventArgs args)
		{
			// Copy must finish before delete, otherwise nothing would be left to paste.
			await LayoutsModule.CopyElementsAsync();
			await LayoutsModule.DeleteElementsAsync();
		}
		async void OnCopy(object sender, RoutedEventArgs args)
		{
			await LayoutsModule.CopyElementsAsync();
		}
		async void OnPaste(object sender, RoutedEventArgs args)
		{
			if (_attachedView == null)
				return;

			await LayoutsModule.PasteElementsAsync();
		}
		void OnHyperlink(object sender, RoutedEventArgs args)
		{
			if (_attachedView == null)
				return;

			Utilities.HyperlinkUtil.ShowHyperlinkDialog();
		}
	}
}
