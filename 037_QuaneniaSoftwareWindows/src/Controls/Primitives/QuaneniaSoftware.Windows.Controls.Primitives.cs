using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Themes;
using QuaneniaSoftware.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Primitives {
	/// <summary>
	/// Represents a <see cref="TextBox"/> for a shell WPF element.
	/// </summary>
	[ToolboxItem(false)]
	public class EmbeddedTextBox : TextBox {

		[ThreadStatic]
		private static ContextMenu contextMenuWithSelectAll;

		/// <summary>
		/// Identifies the <see cref="CanSelectAllOnFocus"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CanSelectAllOnFocusProperty = DependencyProperty.Register("CanSelectAllOnFocus",
			typeof(bool), typeof(EmbeddedTextBox), new FrameworkPropertyMetadata(false));
		

		/// <summary>
		/// Initializes a new instance of the <see cref="EmbeddedTextBox"/> class.
		/// </summary>
		public EmbeddedTextBox() {
			this.DefaultStyleKey = typeof(EmbeddedTextBox);
		}


		/// <summary>
		/// Initializes the <see cref="EmbeddedTextBox"/> type.
		/// </summary>
		static EmbeddedTextBox() {
			ContextMenuProperty.OverrideMetadata(typeof(EmbeddedTextBox), new FrameworkPropertyMetadata(null, null, new CoerceValueCallback(CoerceContextMenuPropertyValue)));
		}


		/// <summary>
		/// Coercion swaps a null ContextMenu for one shared static menu with Cut, Copy, Paste, a
		/// separator and Select All. Any non-null menu set by the app passes through unchanged. The
		/// same menu instance is used by every EmbeddedTextBox on this thread.
		/// </summary>
		private static object CoerceContextMenuPropertyValue(DependencyObject obj, object value) {
			if ((obj is EmbeddedTextBox) && (value == null)) {
				// The shared menu is built lazily on the first coercion and then reused.
				if (contextMenuWithSelectAll == null) {
					contextMenuWithSelectAll = new ContextMenu();
					contextMenuWithSelectAll.Items.Add(new MenuItem() { Command = ApplicationCommands.Cut });
					contextMenuWithSelectAll.Items.Add(new MenuItem() { Command = ApplicationCommands.Copy });
					contextMenuWithSelectAll.Items.Add(new MenuItem() { Command = ApplicationCommands.Paste });
					contextMenuWithSelectAll.Items.Add(new Separator());
					contextMenuWithSelectAll.Items.Add(new MenuItem() { Command = ApplicationCommands.SelectAll });
				}
				return contextMenuWithSelectAll;
			}
			return value;
		}


		/// <summary>
		/// Gets or sets a value indicating if the content should be selected when the control receives focus.
		/// </summary>
		/// <value>
		/// <c>true</c> if the content should be selected when the control receives focus; otherwise, <c>false</c>.
		/// </value>
		public bool CanSelectAllOnFocus {
			get { return (bool)GetValue(CanSelectAllOnFocusProperty); }
			set { SetValue(CanSelectAllOnFocusProperty, value); }
		}


		/// <summary>
		/// Builds the visual tree for the TextBox when a new template is applied.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			// Re-coerce after the template is applied. A template or style may leave ContextMenu
			// null, and this puts the shared menu back in that case.
			CoerceValue(ContextMenuProperty);
		}


		/// <summary>
		/// Occurs when the context menu for this element is about to open.
		/// </summary>
		/// <param name="e">The event data for the event.</param>
		protected override void OnContextMenuOpening(ContextMenuEventArgs e) {
			// Disable the paste option if in read only mode
			var contextMenu = ContextMenu;
			if (contextMenu != null) {
				foreach (var item in contextMenu.Items) {
					var menuItem = item as MenuItem;
					// Only a Paste item with no explicit CommandTarget is toggled, since that item
					// routes to this text box. The loop stops at the first match, so only one
					// Paste item is changed.
					if ((menuItem != null) && (menuItem.Command == ApplicationCommands.Paste) && (menuItem.CommandTarget == null)) {
						// The Paste item is enabled again when the box is editable. This is needed
						// because the shared menu keeps the state from whichever box opened it
						// last.
						menuItem.IsEnabled = !this.IsReadOnly;
						break;
					}
				}
			}

			base.OnContextMenuOpening(e);
		}


		/// <summary>
		/// When overridden in a derived class, is invoked whenever the keyboard focus of this element changes.
		/// </summary>
		/// <param name="e">The event data for the <see cref="System.Windows.Input.Keyboard.KeyboardFocusChanged" /> event.</param>
		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			// Perform the base logic
			base.OnGotKeyboardFocus(e);

			// If the text area can select all on first key focus, do so
			if (!e.Handled && this.CanSelectAllOnFocus && this.IsEnabled) {
				// Focus coming back from a MenuItem (for example after a context menu command)
				// does not select all. Otherwise running Cut or Copy from the menu would replace
				// the user's selection.
				if (!(e?.OldFocus is MenuItem)) this.SelectAll();
			}
		}


		/// <summary>
		/// Invoked when the PreviewMouseDown event occurs.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnPreviewMouseDown(MouseButtonEventArgs e) {
			// Perform the base logic
			base.OnPreviewMouseDown(e);

			// Try to select all before the user starts editing
			if (!e.Handled && this.CanSelectAllOnFocus && this.IsEnabled && !this.IsKeyboardFocusWithin) {
				// Taking focus here in the preview and marking the event handled stops the click
				// from moving the caret. That keeps the select-all done in OnGotKeyboardFocus. The
				// check on IsKeyboardFocusWithin means it only happens on the first click, so
				// later clicks place the caret as usual.
				this.Focus();
				e.Handled = true;
			}
		}


	}

}
namespace QuaneniaSoftware.Windows.Controls.Primitives {

	/// <summary>
	/// The main panel responsible for arranging the elements for an <see cref="InfoBar"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class InfoBarPanel : System.Windows.Controls.Panel {

		/// <summary>
		/// Identifies the <see cref="HorizontalSpacing"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalSpacingProperty = DependencyProperty.Register(nameof(HorizontalSpacing),
			typeof(double), typeof(InfoBarPanel), new FrameworkPropertyMetadata(10.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// Identifies the <see cref="VerticalSpacing"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty VerticalSpacingProperty = DependencyProperty.Register(nameof(VerticalSpacing),
			typeof(double), typeof(InfoBarPanel), new FrameworkPropertyMetadata(10.0, FrameworkPropertyMetadataOptions.AffectsMeasure));


		private Thickness _ownerPadding;

		private double _closeButtonRightMargin;
		private double _closeButtonTopMargin;
		private double _iconTopMargin;
		private double _primaryLineMinHeight;
		private double _primaryTextControlSingleLineHeight;
		private double _primaryTextControlTopMargin;

		private FrameworkElement _actionControl;
		private FrameworkElement _closeButtonControl;
		private FrameworkElement _contentControl;
		private FrameworkElement _iconControl;
		private FrameworkElement _messageControl;
		private FrameworkElement _titleControl;

		private Size ArrangeSingleLineLayout(Size finalSize) {
			var primaryTextControls = new [] { _titleControl, _messageControl, _actionControl };
			// Despite its name, this value is the height of the single line. It is the tallest
			// desired height among the text parts, icon and close button, and never less than
			// _primaryLineMinHeight. Example: min 20, icon 16, title 19, close 24 gives 24. Each
			// part is then centred vertically within it.
			var lastPrimaryTextControl = primaryTextControls.Concat(new [] { _iconControl, _closeButtonControl }).Select(x => x?.DesiredSize.Height ?? 0).Max(x => Math.Max(_primaryLineMinHeight, x));
			// The last non-null of title, message and action is stretched to fill the space left
			// up to the close button.
			var lastPrimaryTextControlOwner = primaryTextControls.LastOrDefault(x => x != null);

			// Arrange the icon
			var iconSize = _iconControl?.DesiredSize ?? default;
			var x = 0d;
			if (iconSize.Width > 0) {
				// Vertically centred on the line. Example: line 24, icon 16 gives y = 4.
				var iconY = (lastPrimaryTextControl - iconSize.Height) / 2;
				_iconControl.Arrange(new Rect(0, iconY, iconSize.Width, iconSize.Height));
				x += iconSize.Width + _ownerPadding.Left;
			}

			// Arrange the close button
			var closeButtonSize = _closeButtonControl?.DesiredSize ?? default;
			var primaryTextControlRight = finalSize.Width;
			if (closeButtonSize.Width > 0) {
				// The close button is inset from the right edge by _closeButtonRightMargin. Text
				// stops _ownerPadding.Right before it.
				var closeButtonX = finalSize.Width - closeButtonSize.Width - _closeButtonRightMargin;
				var closeButtonY = (lastPrimaryTextControl - closeButtonSize.Height) / 2;

				_closeButtonControl.Arrange(new Rect(closeButtonX, closeButtonY, closeButtonSize.Width, closeButtonSize.Height));
				primaryTextControlRight = closeButtonX - _ownerPadding.Right;
			}

			var nextPrimaryTextControlX = x;

			// Arrange the primary controls
			foreach (var control in primaryTextControls) {
				if (control != null) {
					var controlSize = control.DesiredSize;
					var y = (lastPrimaryTextControl - controlSize.Height) / 2;
					var isLast = control == lastPrimaryTextControlOwner;
					// Earlier parts keep their desired width. The last part takes the remaining
					// width up to primaryTextControlRight, so it can be narrower than it wants.
					var controlWidth = control == lastPrimaryTextControlOwner ? primaryTextControlRight - nextPrimaryTextControlX : controlSize.Width;
					control.Arrange(new Rect(nextPrimaryTextControlX, y, controlWidth, controlSize.Height));

					// No spacing after the last part, because nothing follows it on the line.
					var horizontalSpacing = isLast ? 0d : HorizontalSpacing;

					nextPrimaryTextControlX += controlWidth + horizontalSpacing;
				}
			}

			// Arrange the content
			if (_contentControl != null) {
				// The content sits below the line, aligned with the text column (after the icon),
				// and is clamped to zero width when the close button and icon leave no room.
				var contentWidth = Math.Max(0, primaryTextControlRight - x);
				_contentControl.Arrange(new Rect(x, lastPrimaryTextControl + VerticalSpacing, contentWidth, _contentControl.DesiredSize.Height));
			}

			return finalSize;
		}

		private Size ArrangeMultiLineLayout(Size finalSize) {
			var primaryTextControls = new [] { _titleControl, _messageControl, _actionControl, _contentControl };
			// In wrapped mode this is the first non-null of title, message, action and content. It
			// shares the top row with the icon and close button, and every other part stacks below
			// it.
			var lastPrimaryTextControlOwner = primaryTextControls.FirstOrDefault(x => x != null);
			var primaryControlRelatedControls = new [] { _iconControl, lastPrimaryTextControlOwner, _closeButtonControl };
			var primaryTextControlHeight = _primaryLineMinHeight;

			// Arrange the icon
			var iconSize = _iconControl?.DesiredSize ?? default;
			var x = 0d;
			if (iconSize.Width > 0) {
				var iconX = 0d;
				var iconY = _iconTopMargin;
				_iconControl.Arrange(new Rect(iconX, iconY, iconSize.Width, iconSize.Height));

				primaryTextControlHeight = Math.Max(primaryTextControlHeight, iconSize.Height + _iconTopMargin);
				x += iconSize.Width + _ownerPadding.Left;
			}

			// Arrange the close button
			var closeButtonSize = _closeButtonControl?.DesiredSize ?? default;
			var primaryTextControlRight = finalSize.Width;
			if (closeButtonSize.Width > 0) {
				var closeButtonX = finalSize.Width - closeButtonSize.Width - _closeButtonRightMargin;
				var closeButtonY = _closeButtonTopMargin;
				_closeButtonControl.Arrange(new Rect(closeButtonX, closeButtonY, closeButtonSize.Width, closeButtonSize.Height));

				primaryTextControlHeight = Math.Max(primaryTextControlHeight, closeButtonSize.Height + _closeButtonTopMargin);
				// Unlike the single-line layout, the close button's right margin is also
				// subtracted from the text column width here.
				primaryTextControlRight -= closeButtonSize.Width + _ownerPadding.Right + _closeButtonRightMargin;
			}

			// Arrange the primary control
			var primaryControlWidth = Math.Max(0, primaryTextControlRight - x);
			if (lastPrimaryTextControlOwner != null) {
				var controlSize = lastPrimaryTextControlOwner.DesiredSize;
				// Only title and message get the top margin that centres a single text line on the
				// minimum line height. Action and content start at the top.
				var topGap = (lastPrimaryTextControlOwner == _titleControl || lastPrimaryTextControlOwner == _messageControl) ? _primaryTextControlTopMargin : 0;
				lastPrimaryTextControlOwner.Arrange(new Rect(x, topGap, primaryControlWidth, controlSize.Height));

				primaryTextControlHeight = Math.Max(primaryTextControlHeight, controlSize.Height + topGap);
			}

			// Arrange the other controls
			var y = primaryTextControlHeight + VerticalSpacing;
			// The top margin was included in primaryTextControlHeight. Removing it makes the next
			// row begin VerticalSpacing below the text's own height plus margin, not below the
			// margin counted twice.
			if (lastPrimaryTextControlOwner == _titleControl || lastPrimaryTextControlOwner == _messageControl)
				y -= _primaryTextControlTopMargin;
			foreach (var control in primaryTextControls) {
				if ((control != null) && (control != lastPrimaryTextControlOwner)) {
					var controlSize = control.DesiredSize;
					// Each stacked part gets the full text column width and its own desired
					// height, followed by VerticalSpacing.
					control.Arrange(new Rect(x, y, primaryControlWidth, controlSize.Height));
					y += controlSize.Height + VerticalSpacing;
				}
			}

			return finalSize;
		}

		private List<FrameworkElement> InitializeVisibleChildControls() {
			// The fields are cleared first so that a part that became hidden since the last pass
			// is treated as absent.
			_iconControl = null;
			_closeButtonControl = null;
			_titleControl = null;
			_messageControl = null;
			_actionControl = null;
			_contentControl = null;

			// Only visible FrameworkElement children are picked up, matched by template part name.
			// Children with other names are ignored, and if two children share a name the later
			// one wins.
			foreach (var child in this.Children.OfType<FrameworkElement>().Where(x => x.IsVisible)) {
				switch (child.Name) {
					case "PART_IconPresenter":
						_iconControl = child;
						break;
					case "PART_CloseButton":
						_closeButtonControl = child;
						break;
					case "PART_TitleElement":
						_titleControl = child;
						break;
					case "PART_MessageElement":
						_messageControl = child;
						break;
					case "PART_ActionPresenter":
						_actionControl = child;
						break;
					case "PART_ContentPresenter":
						_contentControl = child;
						break;
				}
			}

			// The returned list holds only the parts found, in icon, close, title, message,
			// action, content order.
			return new[] { _iconControl, _closeButtonControl, _titleControl, _messageControl, _actionControl, _contentControl }.Where(x => x != null).ToList();
		}

		private bool IsWrapped {
			// The wrap state lives on the owning InfoBar, so its template can react to it. Without
			// an InfoBar templated parent it reads false and writes are dropped.
			get => Owner?.IsWrapped ?? false;
			set {
				var owner = Owner;
				if (owner != null)
					owner.IsWrapped = value;
			}
		}

		private Size MeasureSingleLineLayout(Size availableSize) {
			var measuredWidth = 0d;
			var measuredHeight = _primaryLineMinHeight;
			// Build the total size, assuming zero padding/spacing
			foreach (var control in new[] { _iconControl, _titleControl, _messageControl, _actionControl, _closeButtonControl }) {
				if (control != null) {
					var controlSize = control.DesiredSize;
					measuredWidth += controlSize.Width;
					measuredHeight = Math.Max(measuredHeight, controlSize.Height);
				}
			}

			// Add padding
			var messageMaxWidth = availableSize.Width;
			if (_iconControl != null) {
				measuredWidth += _ownerPadding.Left;
				// messageMaxWidth is what remains for text and content after the icon and close
				// button with their padding.
				messageMaxWidth -= (_iconControl.DesiredSize.Width + _ownerPadding.Left);
			}
			if (_closeButtonControl != null) {
				measuredWidth += _ownerPadding.Right + _closeButtonRightMargin;
				messageMaxWidth -= (_closeButtonControl.DesiredSize.Width + _ownerPadding.Right + _closeButtonRightMargin);
			}

			// Add spacing (assume one less than the number of non-null primary text elements)
			measuredWidth += (Math.Max(0, new[] { _iconControl, _titleControl, _messageControl, _actionControl, _closeButtonControl }.Where(x => ((x != null) && (x != _iconControl) && (x != _closeButtonControl))).Count() - 1) * HorizontalSpacing);

			if (_contentControl != null) {
				// Content is measured at the text column width with unbounded height, because it
				// always sits below the line in this layout.
				_contentControl.Measure(new Size(messageMaxWidth, double.PositiveInfinity));
				measuredHeight += VerticalSpacing + _contentControl.DesiredSize.Height;

				// Add padding to trick it into being the height of infobar more than while it's in multi-line mode.  The height will revert if we switch back to single-line mode with 'IsWrapped = false'
				measuredHeight += _primaryTextControlTopMargin;
			}

			return new Size(measuredWidth, measuredHeight);
		}

		private Size MeasureMultiLineLayout(Size availableSize) {
			var primaryTextControls = new [] { _titleControl, _messageControl, _actionControl, _contentControl };
			var lastPrimaryTextControlOwner = primaryTextControls.FirstOrDefault(x => x != null);
			var primaryControlRelatedControls = new [] { _iconControl, lastPrimaryTextControlOwner, _closeButtonControl };
			var iconSize = _iconControl?.DesiredSize ?? default;
			var closeButtonSize = _closeButtonControl?.DesiredSize ?? default;

			// Get the padding for the control
			var controlLeftPadding = _iconControl != null ? (_iconControl.DesiredSize.Width + _ownerPadding.Left) : 0;
			var controlRightPadding = _closeButtonControl != null ? (_closeButtonControl.DesiredSize.Width + _ownerPadding.Right + _closeButtonRightMargin) : 0;
			// Every text part is measured to this column width so that each can wrap onto several
			// lines.
			var primaryTextControlMaxWidth = availableSize.Width - controlLeftPadding - controlRightPadding;

			// Measure to find the height of each control when they are all measured to the primary text control width
			foreach (var control in primaryTextControls) {
				// Re-measuring here replaces the unwrapped sizes taken in MeasureOverride with the
				// wrapped ones.
				control?.Measure(new Size(primaryTextControlMaxWidth, double.PositiveInfinity));
			}

			// Calculate the size of all primary controls combined
			var primaryTextControlHeight = _primaryLineMinHeight;
			// The top row height is the largest of each top-row element's height plus its centring
			// margin, and never below the minimum line height.
			foreach (var control in primaryControlRelatedControls) {
				if (control != null) {
					var topPadding = 0.0;
					if (control == _iconControl)
						topPadding = _iconTopMargin;
					else if (control == _closeButtonControl)
						topPadding = _closeButtonTopMargin;
					else if (control == _titleControl || control == _messageControl)
						topPadding = _primaryTextControlTopMargin;

					primaryTextControlHeight = Math.Max(primaryTextControlHeight, (control.DesiredSize.Height + topPadding));
				}
			}

			// Calculate the height of the other controls
			var otherControlsHeight = 0.0;
			foreach (var control in primaryTextControls) {
				// Each stacked part adds VerticalSpacing plus its own height. This matches the
				// arrange loop.
				if ((control != null) && (control != lastPrimaryTextControlOwner))
					otherControlsHeight += (VerticalSpacing + control.DesiredSize.Height);
			}

			var requiredHeight = primaryTextControlHeight + otherControlsHeight;

			// The returned width is the full available width, because wrapped mode always fills
			// it.
			return new Size(controlLeftPadding + primaryTextControlMaxWidth + controlRightPadding, requiredHeight);
		}

		/// <summary>
		/// Gets or sets the left and right distance between two controls on the single line.
		/// </summary>
		/// <value>
		/// The left and right distance between two controls on the single line.
		/// </value>
		public double HorizontalSpacing {
			get { return (double)GetValue(HorizontalSpacingProperty); }
			set { SetValue(HorizontalSpacingProperty, value); }
		}

		private InfoBar Owner => TemplatedParent as InfoBar;

		/// <summary>
		/// Gets or sets the vertical distance between two controls in multiple lines.
		/// </summary>
		/// <value>
		/// The vertical distance between two controls in multiple lines.
		/// </value>
		public double VerticalSpacing {
			get { return (double)GetValue(VerticalSpacingProperty); }
			set { SetValue(VerticalSpacingProperty, value); }
		}

		/// <summary>
		/// When overridden in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement" /> derived class.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns>The <see cref="T:System.Windows.Size" /> that represents the arranged size of this <see cref="T:System.Windows.FrameworkElement" /> and its children.</returns>
		protected override Size ArrangeOverride(Size finalSize) {
			InitializeVisibleChildControls();

			if (!IsWrapped)
				return ArrangeSingleLineLayout(finalSize);
			else
				return ArrangeMultiLineLayout(finalSize);
		}

		/// <summary>
		/// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement" />-derived class.
		/// </summary>
		/// <param name="availableSize">The available size that parent can give to the child. Can be infinity (a <see cref="F:System.Double.PositiveInfinity" /> value). This is soft constraint.</param>
		/// <returns>The <see cref="T:System.Windows.Size" /> that represents the desired size of the element.</returns>
		protected override Size MeasureOverride(Size availableSize) {
			var controls = InitializeVisibleChildControls();
			var owner = Owner as Control;
			// The owner's Padding sets the gaps after the icon and before the close button.
			// Without a Control owner it is zero.
			_ownerPadding = owner?.Padding ?? default;

			// First, measure the title or message to get the single line height for the primary text elements
			var singleLineMeasureElement = _titleControl ?? _messageControl;
			_primaryTextControlSingleLineHeight = 0;
			if (singleLineMeasureElement != null) {
				// Measuring with infinite width gives the height of the title (or, failing that,
				// the message) as one unwrapped line.
				singleLineMeasureElement.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
				_primaryTextControlSingleLineHeight = singleLineMeasureElement.DesiredSize.Height;
			}

			// Next, measure all the child controls without wrapping
			controls.ForEach(x => x.Measure(availableSize));

			// Calculate the height of the primary text elements
			_primaryLineMinHeight = new[] { _iconControl?.DesiredSize.Height ?? 0, _closeButtonControl?.DesiredSize.Height ?? 0, _primaryTextControlSingleLineHeight }.Max().Round(RoundMode.CeilingToEven);

			// Calculate the padding for the primary text elements
			_primaryTextControlTopMargin = (_primaryLineMinHeight - _primaryTextControlSingleLineHeight) / 2;
			_iconTopMargin = (_primaryLineMinHeight - (_iconControl?.DesiredSize.Height ?? 0)) / 2;
			_closeButtonTopMargin = (_primaryLineMinHeight - (_closeButtonControl?.DesiredSize.Height ?? 0)) / 2;
			// The right inset of the close button equals its top inset plus the owner's top
			// padding, so the button sits equally far from the top and right edges.
			_closeButtonRightMargin = (_closeButtonTopMargin + _ownerPadding.Top);

			// Measure the child controls as though they are inline, and return if the width is ok
			var singleLineSize = MeasureSingleLineLayout(availableSize);
			// The wrap mode is decided again on every measure. If the line fits, wrapping is
			// turned off even if it was on before.
			if (singleLineSize.Width <= availableSize.Width) {
				IsWrapped = false;
				return singleLineSize;
			}

			// The wrapping mode is necessary
			IsWrapped = true;
			return MeasureMultiLineLayout(availableSize);
		}

	}
}
namespace QuaneniaSoftware.Windows.Controls.Primitives {

	/// <summary>
	/// Provides a base panel class for dealing with overflow support.
	/// </summary>
	[ToolboxItem(false)]
	public abstract class OverflowingItemsControlPanelBase : VirtualizingPanel {

		/// <summary>
		/// Identifies the <see cref="OverflowedItemCountProperty"/> attached property.
		/// </summary>
		public static readonly DependencyProperty OverflowedItemCountProperty = DependencyProperty.RegisterAttached("OverflowedItemCount",
			typeof(int), typeof(OverflowingItemsControlPanelBase), new FrameworkPropertyMetadata(0));


		/// <summary>
		/// These are the realized containers in item order, whether they currently sit in this
		/// panel or in the overflow panel.
		/// </summary>
		private List<UIElement> generatedChildren;


		/// <summary>
		/// Adds items.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="itemCount">The item count.</param>
		private void AddItems(GeneratorPosition position, int itemCount) {
			// Get the generator
			var generator = this.ItemContainerGenerator;
			if (generator != null)
				this.GenerateChildItems(generator, position, itemCount);
		}


		/// <summary>
		/// Generates child elements.
		/// </summary>
		/// <param name="generator">The item container generator.</param>
		/// <param name="startPosition">The start position.</param>
		/// <param name="maxItemCount">The maximum number of items.</param>
		private void GenerateChildItems(IItemContainerGenerator generator, GeneratorPosition startPosition, int maxItemCount) {
			if (generator != null) {
				// allowStartAtRealizedItem is true, so generating from a position that is already
				// realized does not fail.
				using (generator.StartAt(startPosition, GeneratorDirection.Forward, true)) {
					for (int iGenerationIndex = 0; iGenerationIndex < maxItemCount; iGenerationIndex++) {
						bool newlyRealized;
						var child = generator.GenerateNext(out newlyRealized) as UIElement;
						// The generator returns null when it runs out of items, which ends the
						// loop early. That is why RebuildGeneratedChildren can pass int.MaxValue.
						if (child == null)
							break;
						else {
							generator.PrepareItemContainer(child);
							// The insertion index is the generator position's Index plus Offset,
							// shifted by how many items were generated so far.
							generatedChildren?.Insert(startPosition.Index + startPosition.Offset + iGenerationIndex, child);
						}
					}
				}
			}
		}


		/// <summary>
		/// Moves items.
		/// </summary>
		/// <param name="fromPosition">From position.</param>
		/// <param name="toPosition">To position.</param>
		/// <param name="containerCount">The container count.</param>
		private void MoveItems(GeneratorPosition fromPosition, GeneratorPosition toPosition, int containerCount) {
			// Ignore no-op
			if (fromPosition == toPosition)
				return;

			// Get the generator
			var generator = this.ItemContainerGenerator;
			if (generator != null) {
				// Remove the existing items
				this.RemoveItems(fromPosition, containerCount);

				// Insert the new items
				this.GenerateChildItems(generator, toPosition, containerCount);
			}
		}


		/// <summary>
		/// The owning items control is found through the panel's ItemsControl and is used only when
		/// it implements IOverflowingItemsControl.
		/// </summary>
		private IOverflowingItemsControl Owner => ItemsControl as IOverflowingItemsControl;


		/// <summary>
		/// Rebuilds the generated children.
		/// </summary>
		private void RebuildGeneratedChildren() {
			// The list is kept and cleared rather than replaced, so any reference held to it from
			// GetRealizedContainers stays valid.
			if (generatedChildren == null)
				generatedChildren = new List<UIElement>();
			else
				generatedChildren.Clear();

			// Load the realized containers
			var generator = this.ItemContainerGenerator;
			if (generator != null)
				GenerateChildItems(generator, generator.GeneratorPositionFromIndex(0), int.MaxValue);
		}


		/// <summary>
		/// Removes the specified item.
		/// </summary>
		/// <param name="childElement">The item.</param>
		private void RemoveItem(UIElement childElement) {
			var parent = VisualTreeHelper.GetParent(childElement);
			// A container may sit in this panel or in the owner's overflow panel, so it is removed
			// from whichever one is its visual parent. A container with any other parent is left
			// alone.
			if (parent == this) {
				int index = this.Children.IndexOf(childElement);
				if (index != -1)
					RemoveInternalChildRange(index, 1);
			}
			else {
				var panel = Owner?.OverflowPanel;
				if ((parent == panel) && (panel != null))
					panel.Children.Remove(childElement);
			}
		}


		/// <summary>
		/// Removes the specified items.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="containerCount">The container count.</param>
		private void RemoveItems(GeneratorPosition position, int containerCount) {
			int index = position.Index + position.Offset;
			var realizedContainers = GetRealizedContainers();
			if (realizedContainers != null) {
				for (var i = 0; i < containerCount; i++) {
					var tempIndex = index;
					// A position outside the realized list raises ArgumentException.
					if ((tempIndex >= 0) && (tempIndex < realizedContainers.Count))
						RemoveItem(realizedContainers[tempIndex]);
					else
						throw new ArgumentException(nameof(position));
					realizedContainers.RemoveAt(index);
				}
			}
		}


		/// <summary>
		/// Replaces the specified items.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="itemCount">The item count.</param>
		private void ReplaceItems(GeneratorPosition position, int itemCount) {
			// Get the generator
			var generator = this.ItemContainerGenerator;
			if (generator != null) {
				// Remove the existing items
				this.RemoveItems(position, itemCount);

				// Insert the new items
				this.GenerateChildItems(generator, position, itemCount);
			}
		}


		/// <summary>
		/// Resets the items.
		/// </summary>
		private void ResetItems() {
			// Everything is cleared from both panels before the containers are generated again
			// from index 0.
			this.RemoveInternalChildRange(0, this.Children.Count);

			// Clear the overflow panel
			var panel = Owner?.OverflowPanel;
			if (panel != null)
				panel.Children.Clear();

			this.RebuildGeneratedChildren();
		}


		/// <summary>
		/// Gets the realized containers.
		/// </summary>
		/// <returns></returns>
		protected IList<UIElement> GetRealizedContainers() {
			// The list is built lazily on first access.
			if (generatedChildren == null)
				RebuildGeneratedChildren();

			return generatedChildren;
		}


		/// <summary>
		/// Gets a value indicating whether <see cref="IOverflowingItemsControl.OverflowPanel"/> overflow is supported.
		/// </summary>
		/// <value>
		/// <c>true</c> if overflow is supported; otherwise, <c>false</c>.
		/// </value>
		protected bool IsOverflowSupported => (Owner?.CanOverflow == true) && (Owner?.OverflowPanel != null);


		/// <summary>
		/// Gets the parent <see cref="ItemsControl"/>.
		/// </summary>
		/// <value>
		/// The parent <see cref="ItemsControl"/>.
		/// </value>
		protected ItemsControl ItemsControl => (TemplatedParent is FrameworkElement element) ? (element.TemplatedParent as ItemsControl) : null;


		/// <summary>
		/// Moves a child to the <see cref="IOverflowingItemsControl.OverflowPanel"/> by following the <see cref="IOverflowingItemsControl"/> protocol.
		/// </summary>
		/// <param name="insertIndex">The index at which to insert the child.</param>
		/// <param name="child">The child to move.</param>
		protected bool MoveChildToOverflowPanel(int insertIndex, UIElement child) {
			if (child != null) {
				// Set child.IsOverflowed property
				ThemeProperties.SetIsOverflowed(child, true);

				// Remove this child from the this panel's InternalChildren
				var index = this.Children.IndexOf(child);
				if (index != -1)
					RemoveInternalChildRange(index, 1);

				// Move child to the parent's overflow panel
				var children = Owner?.OverflowPanel?.Children;
				// The child is inserted only when the overflow panel exists and does not already
				// hold it. True means an insert took place.
				if ((children != null) && (!children.Contains(child))) {
					children.Insert(insertIndex, child);
					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Moves a child to this <see cref="ItemsControl"/> by following the <see cref="IOverflowingItemsControl"/> protocol.
		/// </summary>
		/// <param name="insertIndex">The index at which to insert the child.</param>
		/// <param name="child">The child to move.</param>
		protected bool MoveChildToThisPanel(int insertIndex, UIElement child) {
			if (child != null) {
				// Set child.IsOverflowed property
				ThemeProperties.SetIsOverflowed(child, false);

				// Remove this item from the parent's overflow panel
				var children = Owner?.OverflowPanel?.Children;
				if (children != null) {
					// Find the index of the item we are looking for
					int index = children.IndexOf(child);

					// Get the item at that position
					if (index != -1)
						children.RemoveAt(index);
				}

				// Create element at this position if none exist
				if (!this.Children.Contains(child)) {
					// True only when the child was not already in this panel and was inserted
					// here.
					InsertInternalChild(insertIndex, child);
					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Called when the <see cref="ItemContainerGenerator"/> indicates that the items collection has changed.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="e">Information about the event.</param>
		protected override void OnItemsChanged(object sender, ItemsChangedEventArgs e) {
			base.OnItemsChanged(sender, e);

			switch (e.Action) {
				case NotifyCollectionChangedAction.Add:
					// Adds and replaces use ItemCount. Moves and removes use ItemUICount, which
					// counts only realized containers.
					AddItems(e.Position, e.ItemCount);
					break;

				case NotifyCollectionChangedAction.Move:
					MoveItems(e.OldPosition, e.Position, e.ItemUICount);
					break;

				case NotifyCollectionChangedAction.Remove:
					RemoveItems(e.Position, e.ItemUICount);
					break;

				case NotifyCollectionChangedAction.Replace:
					ReplaceItems(e.Position, e.ItemCount);
					break;

				case NotifyCollectionChangedAction.Reset:
					ResetItems();
					break;
			}
		}


		/// <summary>
		/// Gets the value of the <see cref="OverflowedItemCountProperty"/> property.
		/// </summary>
		/// <param name="obj">The parent intended to receive the <see cref="OverflowedItemCountProperty"/>.</param>
		/// <returns></returns>
		protected static int GetOverflowedItemCount(ItemsControl obj) => (int)obj.GetValue(OverflowedItemCountProperty);


		/// <summary>
		/// Sets the value of the <see cref="OverflowedItemCountProperty"/> property.
		/// </summary>
		/// <param name="obj">The parent intended to receive the <see cref="OverflowedItemCountProperty"/>.</param>
		/// <param name="value">The value.</param>
		protected static void SetOverflowedItemCount(ItemsControl obj, int value) => obj.SetValue(OverflowedItemCountProperty, value);


		/// <summary>
		/// Realizes child elements if necessary because child elements
		/// are needed to determine total overflow props such as
		/// <c>MaxDesiredWidth</c>.
		/// </summary>
		protected void RealizeAllContainers() {
			// Called for its side effect. Building the list generates every container so that
			// overflow sizes can be measured.
			this.GetRealizedContainers();
		}


	}
}

namespace QuaneniaSoftware.Windows.Controls.Primitives {

	/// <summary>
	/// Represents a <see cref="AutomationDecorator"/> for the content area of a <see cref="PopupButton"/>.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Being decorated with a <see cref="PopupButtonContentAreaAutomationDecorator"/> is what allows a <see cref="ContentPresenter"/> to be treated as the
	/// content area of a <see cref="PopupButton"/>, which means the popup button implementation will handle keyboard focus properties to the 
	/// <see cref="PopupButton.PopupButtonPopup"/> when the content area has focus.
	/// </para>
	/// <para>
	/// You can freely change the <see cref="AutomationDecorator.Child"/> in the decorator after loading from XAML.  For example, this is what a Wizards Filmstrip
	/// does when it animates the transition a new step.  Only the original element that was wrapped in a decorated needs to be decorated - the decoration
	/// information will be maintained after the child is changed so that subsequent child changes would be considered as simulating a content presenter.
	/// </para>
	/// </remarks>
	[ToolboxItem(false)]
	public class PopupButtonContentAreaAutomationDecorator : AutomationDecorator {

		/// <summary>
		/// Creates the corresponding automation peer for the derived class, implementing the <see cref="AutomationPeer" /> object as appropriate.
		/// </summary>
		/// <returns>The <see cref="AutomationPeer" /> object that represents the wrapped <see cref="AutomationDecorator" />, shaped by the simulation being represented (such as logical content).</returns>
		protected override AutomationPeer OnCreateAutomationPeer() => new PopupButtonContentAreaAutomationPeer(this);


	}

	/// <summary>
	/// Represents a <see cref="AutomationDecorator"/> for the indicator area of a <see cref="PopupButton"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class PopupButtonIndicatorAreaAutomationDecorator : AutomationDecorator {

		/// <summary>
		/// Creates the corresponding automation peer for the derived class, implementing the <see cref="AutomationPeer" /> object as appropriate.
		/// </summary>
		/// <returns>The <see cref="AutomationPeer" /> object that represents the wrapped <see cref="AutomationDecorator" />, shaped by the simulation being represented (such as logical content).</returns>
		protected override AutomationPeer OnCreateAutomationPeer() => new PopupButtonIndicatorAreaAutomationPeer(this);


	}

}
