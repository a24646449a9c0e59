/*
 * Edits text that mixes plain runs with embedded dynamic-text tags, converting between a token
 * string and a rich document in both directions. InText is parsed into one Paragraph, where each
 * "<dyn" segment becomes an InlineUIContainer whose ContentPresenter keeps the raw token in
 * ContentSource and shows a caption. Edits, tag deletions and dialog results go through
 * DelayedCommit, which serializes the document back into OutText and runs ApplyCommand. _updating
 * blocks that write-back while the control rebuilds its own content, and _editing stops a commit
 * on focus loss while a tag dialog is open. Copy, cut and paste are rebound so that clipboard text
 * carries the token strings and not the captions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Dialogs;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Reports.Dialogs;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Reports;
using Button = System.Windows.Controls.Button;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
	/// <summary>
	/// Dynamic text control   =)
	/// </summary>
	public partial class DynamicTextControl : RichTextBox
	{
		#region Dependency Properties

		/// <summary>
		/// The in text property
		/// </summary>
		public static DependencyProperty InTextProperty =
			DependencyProperty.Register(
				nameof(InText), typeof(string), typeof(DynamicTextControl),
				new FrameworkPropertyMetadata(null, OnInTextChanged));

		/// <summary>
		/// The apply command property
		/// </summary>
		public static readonly DependencyProperty ApplyCommandProperty =
			DependencyProperty.Register(
				nameof(ApplyCommand), typeof(ICommand), typeof(DynamicTextControl));

		/// <summary>
		/// The out text property
		/// </summary>
		public static DependencyProperty OutTextProperty =
			DependencyProperty.Register(
				nameof(OutText), typeof(string), typeof(DynamicTextControl));

		/// <summary>
		/// The dynamic tool tip property
		/// </summary>
		public static DependencyProperty DynamicToolTipProperty =
			DependencyProperty.Register(
				nameof(DynamicToolTip), typeof(string), typeof(DynamicTextControl));

		#endregion Dependency Properties

		#region Fields

		/// <summary>
		/// Set once Loaded has run; until then OnInTextChanged ignores changes, and ControlLoaded
		/// does the first build from InText.
		/// </summary>
		private bool _isLoaded;
		/// <summary>
		/// Lazily read from the control's resources by TagTemplate; it stays null if the resource
		/// is missing or is not a DataTemplate.
		/// </summary>
		private DataTemplate _tagTemplate;
		/// <summary>
		/// Shared by every DelayedCommit call, so text edits, tag deletes and dialog results all go
		/// through the one instance.
		/// </summary>
		private DelayedExecute _delayedCommit = new DelayedExecute();
		/// <summary>
		/// True only while a tag dialog is open, so OnLostKeyboardFocus does not commit when the
		/// dialog takes focus.
		/// </summary>
		private bool _editing;
		/// <summary>
		/// True while InTextToTags swaps the document, so the TextChanged it raises does not
		/// trigger a commit, and a re-entrant InTextToTags returns early.
		/// </summary>
		private bool _updating;

		#endregion Fields

		/// <summary>
		/// Initializes a new instance of the <see cref="DynamicTextControl"/> class.
		/// </summary>
		public DynamicTextControl()
		{
			// IsDocumentEnabled lets the buttons inside the embedded tag containers take input
			// instead of being inert document content.
			InitializeComponent();

			IsDocumentEnabled = true;

			Loaded += ControlLoaded;
			TextChanged += ControlTextChanged;

			// lets us copy/cut and paste in with the tags intact
			CommandManager.RegisterClassCommandBinding(typeof(DynamicTextControl), new CommandBinding(ApplicationCommands.Cut, OnCut));
			// These bindings replace the default clipboard handling, so a copy puts each tag's
			// token text on the clipboard rather than its caption.
			CommandManager.RegisterClassCommandBinding(typeof(DynamicTextControl), new CommandBinding(ApplicationCommands.Copy, OnCopy));
			CommandManager.RegisterClassCommandBinding(typeof(DynamicTextControl), new CommandBinding(ApplicationCommands.Paste, OnPaste, OnCanPaste));
		}

		private void ControlLoaded(object sender, RoutedEventArgs e)
		{
			// Unhooked on first load, so a later reload neither rebuilds from InText nor sets
			// these options again.
			Loaded -= ControlLoaded;
			// The RichTextBox's own undo is off; Ctrl+Z/Ctrl+Y are sent to the layout's operation
			// manager in OnPreviewKeyUp.
			IsUndoEnabled = false;

			// show the text highlight when the control is not active
			IsInactiveSelectionHighlightEnabled = true;

			// set the input text as the content
			if (!string.IsNullOrEmpty(InText))
				InTextToTags();

			_isLoaded = true;
		}

		private void ControlTextChanged(object sender, TextChangedEventArgs e)
		{
			DelayedCommit();
		}

		private void DelayedCommit()
		{
			if (_updating)
				return;

			// Commit is not run here; it and 1200 are handed to the shared _delayedCommit helper,
			// so a burst of keystrokes is not committed one key at a time.
			_delayedCommit.Execute(1200, Commit);
		}

		private void Commit(object obj = null)
		{
			// Publishes the serialized document first, so that ApplyCommand sees the new OutText.
			OutText = TagsToText();
			// ensure there now is a tab associated with this
			ApplyCommand?.Execute(this);
		}

		#region Tool Tip

		protected override void OnPreviewMouseMove(MouseEventArgs e)
		{
			// toolTip of a dynamic text box
			string tag = "";
			// The tag template's ContentPresenter is the event source when hovering a tag;
			// anywhere else the tooltip is cleared to "".
			if (e.Source is System.Windows.Controls.ContentPresenter dynText)
				tag = dynText.ContentSource;

			// Assigned only when it differs, so each mouse move does not set the property again.
			if (tag != DynamicToolTip)
				DynamicToolTip = tag;
		}

		#endregion

		protected override void OnPreviewKeyUp(KeyEventArgs e)
		{
			base.OnPreviewKeyUp(e);

			// undo / redo through the active element container
			bool ctrlDown = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
			// The key state is read on key-up, and the event is marked handled even when there is
			// nothing to undo.
			if (e.Key == Key.Z & ctrlDown)
			{
				var opManager = (LayoutsModule.ActiveElementView?.ElementContainer as IElementContainerInternal)?.OperationManager;
				if (opManager?.CanUndo == true)
					opManager.UndoAsync();
				e.Handled = true;
			}
			else if (e.Key == Key.Y & ctrlDown)
			{
				var opManager = (LayoutsModule.ActiveElementView?.ElementContainer as IElementContainerInternal)?.OperationManager;
				if (opManager?.CanRedo == true)
					opManager.RedoAsync();
				e.Handled = true;
			}

			// Tab, BackTab and the horizontal arrows are left alone because they move focus onto
			// or off a tag's button; any other key pulls focus back to the text.
			if (e.Key != Key.Tab && e.Key != Key.OemBackTab && e.Key != Key.Left && e.Key != Key.Right)
				Focus();
		}

		/// <summary>
		/// Gets or sets the in text.
		/// </summary>
		/// <value>The in text.</value>
		public string InText
		{
			get { return (string)GetValue(InTextProperty); }
			// SetCurrentValue keeps any binding on the property alive; a change raises
			// OnInTextChanged.
			set { SetCurrentValue(InTextProperty, value); }
		}

		private static void OnInTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var ctrl = sender as DynamicTextControl;
			// Changes that arrive before load are ignored here; ControlLoaded applies whatever
			// InText holds by then.
			if ((ctrl != null) && ctrl._isLoaded)
				ctrl.InTextToTags();
		}

		/// <summary>
		/// Gets or sets the apply command.
		/// </summary>
		/// <value>The apply command.</value>
		public ICommand ApplyCommand
		{
			get { return (ICommand)GetValue(ApplyCommandProperty); }
			set { SetCurrentValue(ApplyCommandProperty, value); }
		}
		/// <summary>
		/// Gets or sets the out text.
		/// </summary>
		/// <value>The out text.</value>
		public string OutText
		{
			get { return (string)GetValue(OutTextProperty); }
			set { SetCurrentValue(OutTextProperty, value); }
		}

		/// <summary>
		/// Gets or sets the dynamic tool tip.
		/// </summary>
		/// <value>The dynamic tool tip.</value>
		public string DynamicToolTip
		{
			get { return (string)GetValue(DynamicToolTipProperty); }
			set { SetCurrentValue(DynamicToolTipProperty, value); }
		}

		/// <summary>
		/// Gets the tag template.
		/// </summary>
		/// <value>The tag template.</value>
		public DataTemplate TagTemplate
		{
			get
			{
				// Looked up on first use and cached; a null lookup is retried on the next access.
				if (_tagTemplate == null)
					_tagTemplate = Resources["DynamicTagTemplate"] as DataTemplate;
				return _tagTemplate;
			}
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			if(e == null)
				return;

			// check if the source is the button on the container
			var originalUIControl = e.OriginalSource as Button;
			// When a tag's own button has focus, the keystroke belongs to that tag, not to caret
			// movement.
			if (originalUIControl?.IsFocused ?? false)
			{
				OnKeyDownTag(e.OriginalSource, e);
				return;
			}

			// handle scrolling through the tags
			if (e.Key == Key.Left || e.Key == Key.Right)
			{
				Inline elemFound = null;
				bool? right = null;
				// Scans every tag; the last one whose start or end lies in the selection wins.
				// right=true means the caret sits at a tag's start, and false means at its end.
				foreach (Block b in Document.Blocks)
				{
					if (b is Paragraph)
					{
						for (int i = 0; i < (b as Paragraph).Inlines.Count(); i++)
						{
							var inline = (b as Paragraph).Inlines.ElementAt(i);
							if (inline is InlineUIContainer)
							{
								if (Selection.Contains(inline.ContentStart))
								{
									elemFound = inline;
									right = true;
								}
								else if (Selection.Contains(inline.ContentEnd))
								{
									elemFound = inline;
									right = false;
								}
							}
						}
					}
				}
				Inline nextElem = null;
				switch (e.Key)
				{
					// Left enters a tag only when the caret is just after it, and Right only when
					// the caret is just before it; otherwise the default caret move is kept.
					case Key.Left:
						if (right == false)
							nextElem = elemFound;
						break;
					case Key.Right:
						if (right == true)
							nextElem = elemFound;
						break;
				}
				if (nextElem is InlineUIContainer)
				{
					e.Handled = true;
					SetFocus(nextElem as InlineUIContainer);
				}
			}
		}

		#region Tag Actions

		private void OnEditTag(object sender, RoutedEventArgs e)
		{
			// FindSender maps the clicked button or its context-menu item back to the tag; nothing
			// happens if no tag is found.
			FindSender(sender, out Paragraph b, out InlineUIContainer elem);
			if (b == null || elem == null)
				return;

			// _editing brackets the dialog so that focus moving to it does not commit half-edited
			// text.
			_editing = true;
			ShowDialog(elem);
			_editing = false;
		}

		private void OnKeyDownTag(object sender, KeyEventArgs e)
		{
			// check if the source is the button and take focus
			var originalUIControl = sender as Button;
			if (originalUIControl?.IsFocused ?? false)
			{
				switch (e.Key)
				{
					case Key.Left:
					case Key.Right:
					case Key.Up:
					case Key.Down:
						// Arrow keys on a focused tag hand focus back to the text box, so the
						// caret leaves the tag.
						Keyboard.Focus(this);
						return;
				}
			}

			// look for modifying keys
			if (e.Key == Key.Space || e.Key == Key.Enter)
			{
				FindSender(sender, out Paragraph b, out InlineUIContainer elem);
				if (b == null || elem == null)
					return;

				e.Handled = true;
				_editing = true;
				ShowDialog(elem);
				_editing = false;
			}
		}

		private void OnDeleteTag(object sender, RoutedEventArgs e)
		{
			e.Handled = true;

			FindSender(sender, out Paragraph b, out InlineUIContainer elem);
			if (b == null || elem == null)
				return;

			// Removing the inline alone does not update OutText, so a commit is queued explicitly.
			b.Inlines.Remove(elem);
			DelayedCommit();
		}

		private void OnCutTag(object sender, RoutedEventArgs e)
		{
			e.Handled = true;
			// Copy runs before delete, because after the delete FindSender could no longer find
			// the tag.
			OnCopyTag(sender, e);
			OnDeleteTag(sender, e);
		}

		private void OnCopyTag(object sender, RoutedEventArgs e)
		{
			e.Handled = true;

			FindSender(sender, out Paragraph b, out InlineUIContainer elem);
			if (b == null || elem == null)
				return;

			System.Windows.Clipboard.SetText(GetDynamicText(elem));
		}

		private static void OnCut(object sender, ExecutedRoutedEventArgs e)
		{
			var _this = sender as DynamicTextControl;
			if (_this == null)
				return;

			OnCopy(sender, e);
			// Clearing the selection raises TextChanged, and that queues the commit.
			_this.Selection.Text = "";
		}

		private static void OnCopy(object sender, ExecutedRoutedEventArgs e)
		{
			e.Handled = true;

			var _this = sender as DynamicTextControl;
			if (_this == null)
				return;

			// An empty selection leaves the clipboard unchanged.
			if (_this.Selection.IsEmpty == true)
				return;

			var copiedText = _this.GetSelectedText();
			if (!string.IsNullOrEmpty(copiedText))
				Clipboard.SetText(copiedText);
		}

		private static void OnPaste(object sender, ExecutedRoutedEventArgs e)
		{
			e.Handled = true;

			var control = sender as DynamicTextControl;
			if (control == null)
				return;

			#region Borrowed from Dynamic text copy/paste / SelectableRun
			if (Clipboard.ContainsData(DataFormats.UnicodeText) == false)
				return;

			int insertPos;
			int oldSize;
			bool changeBegun = false;
			try
			{
				// Offsets are recorded as symbol counts from the document start, so the caret can
				// be put back after the content is rebuilt.
				insertPos = control.CaretPosition.DocumentStart.GetOffsetToPosition(control.CaretPosition);
				oldSize = control.CaretPosition.DocumentStart.GetOffsetToPosition(control.CaretPosition.DocumentEnd);

				control.BeginChange();
				changeBegun = true;

				if (control.Selection.IsEmpty == true)
				{
					// With no selection the text goes in at the caret; otherwise it replaces the
					// selection.
					control.CaretPosition.InsertTextInRun(Clipboard.GetText(TextDataFormat.UnicodeText));
				}
				else
				{
					control.Selection.Text = Clipboard.GetText();
				}
				var text = control.TagsToText();
				// Clearing InText first makes the next assignment a real value change, so
				// OnInTextChanged re-parses even if the text matches the old value and pasted
				// "<dyn" text becomes tags.
				control.InText = "";
				control.InText = text;
				control.EndChange();
				changeBegun = false;

				ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
				{
					try
					{
						control.Focus();
						var newSize = control.CaretPosition.DocumentStart.GetOffsetToPosition(control.CaretPosition.DocumentEnd);
						// The caret moves by the growth of the document: caret 10, size 40 before
						// and 55 after gives offset 25, just after the pasted content.
						var newCaretPosition = control.CaretPosition.DocumentStart.GetPositionAtOffset(insertPos + (newSize - oldSize));
						if (newCaretPosition != null)
							control.CaretPosition = newCaretPosition;
					}
					catch (Exception) { }
				});

				// The rebuild ran with _updating set, so no commit came from TextChanged; this one
				// pushes the paste to OutText.
				control.DelayedCommit();
			}
			catch (Exception)
			{
				// Balances BeginChange if anything failed between the two calls, so the change
				// block is not left open.
				if (changeBegun)
					control.EndChange();

			}
			#endregion
		}

		private static void OnCanPaste(object sender, CanExecuteRoutedEventArgs args)
		{
			var ctrl = sender as DynamicTextControl;
			// Paste is offered only on an enabled, editable control, and only when the clipboard
			// holds Unicode text.
			args.CanExecute = ctrl?.IsEnabled == true && ctrl?.IsReadOnly == false && System.Windows.Clipboard.ContainsText(TextDataFormat.UnicodeText);
			args.Handled = true;
		}
		#endregion Tag Actions

		private void SetFocus(InlineUIContainer tag)
		{
			// The tag's template root is expected to be the button at visual child 0; other
			// content is ignored.
			if (!(tag?.Child is ContentPresenter cp))
				return;

			// get the button inside the tag and set focus
			if (VisualTreeHelper.GetChild(cp, 0) is Button button)
			{
				// select the tag too
				Selection.Select(tag.ContentStart, tag.ContentEnd);

				// Focus is set later on the UI thread, after the current key handling has
				// finished.
				ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
				{
					button.Focus();
				});
			}
		}

		private void ShowDialog(InlineUIContainer tag)
		{
			Focus();

			// select the tag
			this.Selection.Select(tag.ContentStart, tag.ContentEnd);

			#region Test dynamic Type
			// parse the tag to find the tag type
			Dictionary<string, string> props = DynamicTextUtil.ParseSingle(GetDynamicText(tag));
			// A token that parses to no properties opens no dialog, and this return also skips the
			// refocus and the commit at the end.
			if (props == null || !props.Any())
				return;

			string type = "";
			if (props.ContainsKey("type"))
				type = props["type"];
			string property = "";
			if (props.ContainsKey("property"))
				property = props["property"];

			// "type" is tested first, so a table tag goes to the table dialog whatever its
			// "property" is; the other branches match on "property", and the first match wins.
			if (type == "table")
			{
				// show the Table dynamic dlg
				var dlg = new TableTextDialogViewModel(LayoutsModule.ActiveLayoutView?.Layout, props);
				DialogManager.ShowDialog(dlg, null, (s, args) =>
				{
					// The table view model is disposed in the close callback; its DialogResult and
					// Token are still read afterwards.
					dlg.Dispose();
				});
				// handle the outcome
				if (!(dlg.DialogResult == true))
					return;

				// handle the update
				SetDynamicText(tag, dlg.Token);
			}
			else if (property == "metadata")
			{
				// get metadata from dlg
				var token = MetadataTextDialog.Show(props);
				if (!string.IsNullOrEmpty(token))
				{
					// update the tag
					SetDynamicText(tag, token);
				}
			}
			else if (property == "portal")
			{
				// get from dlg
				var token = PortalTextDialog.Show(props);
				if (!string.IsNullOrEmpty(token))
				{
					// update the tag
					SetDynamicText(tag, token);
				}
			}
			else if (property?.Contains("camera.") == true)
			{
				// get from dlg
				var token = CameraTextDialog.Show(props);
				if (!string.IsNullOrEmpty(token))
				{
					// update the tag
					SetDynamicText(tag, token);
				}
			}
			else if (property == "sr")
			{
				// get from dlg
				var token = SpatialReferenceTextDialog.Show(props);
				if (!string.IsNullOrEmpty(token))
				{
					// update the tag
					SetDynamicText(tag, token);
				}
			}
			else if (property == "pageSize")
			{
				// get from dlg
				var token = LayoutPagSizeTextDialog.Show(props);
				if (!string.IsNullOrEmpty(token))
				{
					// update the tag
					SetDynamicText(tag, token);
				}
			}
			else if (type == "report" && property != "subreport-name" && property != "related-report-name")
			{
				// With no active layout, or no report found for it, the tag is left unchanged.
				var report = LayoutsModule.ActiveLayoutView?.Layout?.FindReport();
				if (report == null)
					return;

				string result;
				// Template reports use the template dialog, except for current-page and
				// total-pages, which use the plain report dialog.
				if (report.IsTemplate && props["property"] != "current-page" && props["property"] != "total-pages")
				{
					var dlg = new ReportTemplateTextDialogViewModel(false, false, false, false);
					// intialize dlg with existing config if possible
					Util.NonAwaitCall(() => dlg.Initialize(LayoutsModule.ActiveLayoutView?.Layout, props));
					DialogManager.ShowDialog(dlg);
					if (!(dlg.DialogResult == true))
						return;

					result = dlg.Token;
					// With the field-name option chosen, the tag receives the bare field name
					// instead of the token.
					if (dlg.FieldOption == FieldOption.FieldName)
						result = dlg.FieldName;
				}
				else
				{
					// report type dlg
					var dlg = new ReportTextDialogViewModel(false, false);
					// intialize dlg with existing config if possible
					Util.NonAwaitCall(() => dlg.Initialize(LayoutsModule.ActiveLayoutView?.Layout, props));
					DialogManager.ShowDialog(dlg);
					if (!(dlg.DialogResult == true))
						return;

					result = dlg.Token;				
				}

				SetDynamicText(tag, result);
			}
			else
			{
				// default token dlg
				var dlg = new TextDialogViewModel(Properties.Resources.DynamicText, Properties.Resources.DynamicTextEnter, GetDynamicText(tag));
				DialogManager.ShowDialog(dlg);
				if (!(dlg.DialogResult == true))
					return;

				var sb = new StringBuilder();
				foreach (Block b in this.Document.Blocks)
				{
					if (b is Paragraph)
					{
						foreach (var inline in (b as Paragraph).Inlines)
						{
							// The edited text is spliced in at the tag's position, and the other
							// tags keep their token text; blocks are joined without a separator
							// here.
							if (inline == tag)
								sb.Append(dlg.Text);
							else if (inline is InlineUIContainer)
							{
								var ctrl = ((inline as InlineUIContainer).Child as ContentPresenter);
								if (ctrl != null)
									sb.Append(ctrl.ContentSource);
							}
							else if (inline is Run)
								sb.Append((inline as Run).Text);
							else if (inline is LineBreak)
								sb.Append(Environment.NewLine);
						}
					}
				}
				InText = sb.ToString();
			}
			#endregion

			//NOTE: when the tag content dlg is complete lets make sure the focus gets back to the control
			ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
			{
				this.Focus();
			});

			// SetDynamicText only swaps the presenter's values, so the new token reaches OutText
			// through this commit.
			DelayedCommit();
		}

		#region Helpers

		private string GetSelectedText()
		{
			string selection = "";
			if (Selection.IsEmpty != true)
			{
				foreach (Block b in Document.Blocks)
				{
					if (b is Paragraph)
					{
						foreach (var inline in (b as Paragraph).Inlines)
						{
							if (inline is InlineUIContainer)
							{
								if (Selection.Contains(inline.ContentStart) && Selection.Contains(inline.ContentEnd))
								{
									selection += GetDynamicText(inline as InlineUIContainer);
								}
							}
							else if (inline is Run)
							{
								// A run is included if the selection touches either end of it or
								// lies entirely within it.
								if (Selection.Contains(inline.ContentStart) || Selection.Contains(inline.ContentEnd) || (inline.ContentStart.CompareTo(Selection.Start) <= 0 && inline.ContentEnd.CompareTo(Selection.End) >= 0))
								{
									var run = inline as Run;
									var startDiff = inline.ContentStart.GetOffsetToPosition(Selection.Start);
									if (startDiff < 0)
										startDiff = 0;
									var endDiff = inline.ContentStart.GetOffsetToPosition(Selection.End);
									// Offsets are clipped to the run: for "Hello" with the
									// selection from 2 chars in to past its end, startDiff 2 and
									// endDiff 5 give "llo".
									if (run.Text.Length <= endDiff)
										endDiff = run.Text.Length;
									int length = endDiff - startDiff;
									if (0 < length)
										selection += run.Text.Substring(startDiff, length);
								}
							}
							else if (inline is LineBreak && Selection.Contains(inline.ContentStart) && Selection.Contains(inline.ContentEnd))
								selection += Environment.NewLine;
						}
					}
				}
			}
			return selection;
		}

		private string GetDynamicText(InlineUIContainer tag)
		{
			// Returns the raw token stored on the tag, or null if the container does not hold a
			// ContentPresenter.
			return ((tag?.Child as ContentPresenter)?.ContentSource);
		}

		private void SetDynamicText(InlineUIContainer tag, string text)
		{
			// reset the token caption
			if (tag?.Child is ContentPresenter cp)
			{
				cp.ContentSource = text;
				// Keeps ContentSource as the token and the caption as the displayed content, the
				// same shape CreateTokenContainer builds.
				cp.Content = '_' + DynamicTextUtil.GetCaption(text);
			}
		}

		private void FindSender(object sender, out Paragraph paragraph, out InlineUIContainer tag)
		{
			paragraph = null;
			tag = null;

			// Two variations of sender: 1) button.PreviewMouseLeftButtonUp, MenuItem.Parent.ContextMenu.PlacementTarget 
			var b = sender as Button;
			// The sender is either the tag's button or a MenuItem from a ContextMenu placed on
			// that button.
			if (b == null)
				b = ((sender as MenuItem)?.Parent as ContextMenu)?.PlacementTarget as Button;
			if (b == null)
				return;

			// map the template source
			foreach (Block block in this.Document.Blocks)
			{
				if (block is Paragraph)
				{
					foreach (var inline in (block as Paragraph).Inlines)
					{
						if (inline is InlineUIContainer)
						{
							// A tag is matched when its ContentPresenter is the button's
							// TemplatedParent; break leaves only the inner loop.
							if (((inline as InlineUIContainer).Child as ContentPresenter) == b.TemplatedParent)
							{
								paragraph = block as Paragraph;
								tag = inline as InlineUIContainer;
								break;
							}
						}
					}
				}
			}
		}

		private void InTextToTags()
		{
			// if out text has not been changed then nothing to do
			// no need to update the display
			// leaving this stops small updates causing a problem
			if (InText == OutText)
				return;

			// test for updating via dynamic text callback
			if (_updating)
				return;

			// Records the input as already committed, so the guard above matches on the next
			// identical InText.
			OutText = InText;
			// update the display by parsing the new input
			var segments = DynamicTextUtil.Parse(InText);
			// An input that parses to no segments leaves the current document in place.
			if (segments == null || !segments.Any())
				return;

			// build a new block with the dynamic tags
			var p = new Paragraph();
			foreach (var segment in segments)
			{
				if (segment.IndexOf("<dyn") >= 0)
				{
					p.Inlines.Add(CreateTokenContainer(segment));
					continue;
				}

				// it is text
				var splitter = new string[] { Environment.NewLine };
				// Text segments split on Environment.NewLine; "a\r\nb" on Windows becomes Run "a",
				// LineBreak, Run "b".
				var lines = segment.Split(splitter, StringSplitOptions.None);
				if (lines == null || !lines.Any())
					continue;

				for (int i = 0; i < lines.Length; i++)
				{
					if (i > 0)
						p.Inlines.Add(new LineBreak());
					p.Inlines.Add(new Run(lines[i]));
				}
			}
			// set the display block
			// Trying not to raise an update
			_updating = true;
			// The whole swap is one change block under _updating, so TextChanged does not queue a
			// commit of the rebuilt content.
			this.BeginChange();
			this.Document.Blocks.Clear();
			this.Document.Blocks.Add(p);
			IsDocumentEnabled = true;
			this.EndChange();
			_updating = false;
		}

		private InlineUIContainer CreateTokenContainer(string token)
		{
			return new InlineUIContainer(new ContentPresenter()
			{
				ContentSource = token,
				Content = '_' + DynamicTextUtil.GetCaption(token),
				ContentTemplate = TagTemplate
			})
			{
				// Centering on the baseline lines the tag up with the text around it.
				BaselineAlignment = System.Windows.BaselineAlignment.Center
			};
		}

		private string TagsToText()
		{
			var sb = new StringBuilder();
			foreach (Block block in this.Document.Blocks)
			{
				if (block is Paragraph)
				{
					foreach (var inline in (block as Paragraph).Inlines)
					{
						if (inline is InlineUIContainer)
						{
							if ((inline as InlineUIContainer).Child is ContentPresenter ctrl)
								sb.Append(ctrl.ContentSource);
						}
						else if (inline is Run)
						{
							sb.Append((inline as Run).Text);
						}
						else if (inline is LineBreak)
						{
							sb.Append(Environment.NewLine);
						}
					}
				}
				// Paragraph breaks become newlines, with none after the last block.
				if (block != Document.Blocks.LastBlock)
					sb.Append(Environment.NewLine);
			}
			var r = sb.ToString();
			// CRLF from Environment.NewLine is reduced to LF, so "a", LineBreak, "b" is published
			// as "a\nb".
			r = r?.Replace("\r\n", "\n");
			return r;
		}

		#endregion Helpers

		#region Events
		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			// Focus moving to a child, such as a tag's button, is swallowed and does not commit.
			if (IsKeyboardFocusWithin)
			{
				e.Handled = true;
				return;
			}
			base.OnLostKeyboardFocus(e);
			// Commits at once instead of waiting for the delayed commit, unless a tag dialog is
			// open or focus moves to no element.
			if (!_editing && e.NewFocus != null)
				Commit(null);
		}
		#endregion
	}
}
