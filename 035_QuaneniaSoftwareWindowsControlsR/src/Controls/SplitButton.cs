using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;

using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	/// <summary>Represents a split button control hosted on the <see cref="Ribbon" />.</summary>
	[TemplatePart(Name = ButtonPartName, Type = typeof(UIElement))]
	public class SplitButton : PopupButtonBase {

		private const string ButtonPartName = "PART_Button";

		private object defaultCommandParameter;
		
		private FlagManager flags = new FlagManager();

		private static readonly DependencyPropertyKey IsButtonEnabledPropertyKey = DependencyProperty.RegisterReadOnly("IsButtonEnabled", typeof(bool), typeof(SplitButton), new FrameworkPropertyMetadata(true, OnIsButtonEnabledPropertyValueChanged));

		private static readonly DependencyPropertyKey IsButtonHighlightedPropertyKey = DependencyProperty.RegisterReadOnly("IsButtonHighlighted", typeof(bool), typeof(SplitButton), new FrameworkPropertyMetadata(false));

		private static readonly DependencyPropertyKey IsPopupButtonEnabledPropertyKey = DependencyProperty.RegisterReadOnly("IsPopupButtonEnabled", typeof(bool), typeof(SplitButton), new FrameworkPropertyMetadata(true, OnIsPopupButtonEnabledPropertyValueChanged));

		/// <summary>Identifies the <see cref="IsButtonEnabled" /> dependency property.</summary>
		public static readonly DependencyProperty IsButtonEnabledProperty = IsButtonEnabledPropertyKey.DependencyProperty;

		/// <summary>Identifies the <see cref="IsButtonHighlighted" /> dependency property.</summary>
		public static readonly DependencyProperty IsButtonHighlightedProperty = IsButtonHighlightedPropertyKey.DependencyProperty;

		/// <summary>Identifies the <see cref="IsPopupButtonEnabled" /> dependency property.</summary>
		public static readonly DependencyProperty IsPopupButtonEnabledProperty = IsPopupButtonEnabledPropertyKey.DependencyProperty;

		/// <summary>Identifies the <see cref="PopupCommand" /> dependency property.</summary>
		public static readonly DependencyProperty PopupCommandProperty = DependencyProperty.Register("PopupCommand", typeof(ICommand), typeof(SplitButton), new FrameworkPropertyMetadata((PropertyChangedCallback)null));

		/// <summary>Identifies the <see cref="PopupClosed" /> routed event.</summary>
		public static readonly RoutedEvent PopupClosedEvent = PopupControlService.PopupClosedEvent.AddOwner(typeof(SplitButton));

		/// <summary>Identifies the <see cref="PopupOpening" /> routed event.</summary>
		public static readonly RoutedEvent PopupOpeningEvent = PopupControlService.PopupOpeningEvent.AddOwner(typeof(SplitButton));

		/// <summary>Occurs when the popup has closed.</summary>
		public event RoutedEventHandler PopupClosed {
			add { this.AddHandler(PopupClosedEvent, value); }
			remove { this.RemoveHandler(PopupClosedEvent, value); }
		}

		/// <summary>Occurs before the popup opens; cancelling it keeps the popup closed.</summary>
		public event EventHandler<CancelRoutedEventArgs> PopupOpening {
			add { this.AddHandler(PopupOpeningEvent, value); }
			remove { this.RemoveHandler(PopupOpeningEvent, value); }
		}

		/// <summary>Initializes the type.</summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static SplitButton() {
			
			// Override the StaysOpenOnClick property so we can internally force true if the mouse was highlighted
			ButtonBase.StaysOpenOnClickProperty.OverrideMetadata(typeof(SplitButton), new FrameworkPropertyMetadata(false, null, new CoerceValueCallback(CoerceStaysOpenOnClickPropertyValue)));

			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SplitButton), new FrameworkPropertyMetadata(typeof(SplitButton)));
			
			// Override CanCloneToQuickAccessToolBar to default to true
			CloneService.CanCloneToQuickAccessToolBarProperty.OverrideMetadata(typeof(SplitButton), new FrameworkPropertyMetadata(true));
		}

		/// <summary>Initializes a new instance of the SplitButton class.</summary>
		public SplitButton() : base() {}

		/// <summary>Initializes a new instance of the SplitButton class.</summary>
		/// <param name="command">The <see cref="ICommand" /> that provides the logic for the button.</param>
		public SplitButton(ICommand command)
			: this() 
		{
			Command = command;
		}

		/// <summary>Gets the button UI element.</summary>
		private UIElement Button {
			get { return (UIElement)GetTemplateChild(ButtonPartName); }
		}

		/// <summary>Gets the bounding rectangle of the button part relative to this control.</summary>
		private Rect ButtonBounds {
			get {
				UIElement button = this.Button;
				if (button != null) {
					Rect bounds = new Rect(new Point(0.0, 0.0), button.RenderSize);
					// The part's local rectangle is mapped into this control's coordinates so it
					// can be compared with e.GetPosition(this).
					return button.TransformToAncestor(this).TransformBounds(bounds);
				}

				// Before the template is applied there is no part. Rect.Empty contains no point,
				// so nothing is highlighted and every press counts as outside the button part.
				return Rect.Empty;
			}
		}

		private static object CoerceStaysOpenOnClickPropertyValue(DependencyObject obj, object value) {
			SplitButton button = (SplitButton)obj;

			if (button.flags.GetFlag(Flags.ForceStaysOpenOnClick))
				return true;

			return value;
		}

		/// <summary>Called when the <see cref="IsButtonEnabled" /> property has a new value assigned to it.</summary>
		private static void OnIsButtonEnabledPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// Coerce the external enabled status
			((SplitButton)obj).CoerceValue(UIElement.IsEnabledProperty);
		}

		/// <summary>Called when the <see cref="IsPopupButtonEnabled" /> property has a new value assigned to it.</summary>
		private static void OnIsPopupButtonEnabledPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// Coerce the external enabled status
			((SplitButton)obj).CoerceValue(UIElement.IsEnabledProperty);
		}

		/// <summary>Shows the popup window.</summary>
		/// <param name="openedWithMouse">Specifies if the popup was opened with the mouse.</param>
		private void ShowPopup(bool openedWithMouse) {
			// The popup command runs before the popup opens, so its handler can prepare content
			// before it is shown.
			RibbonCommand.ExecuteCommandSource(this, this.PopupCommand);
			((IPopupAnchor)this).PopupOpenedWithMouse = openedWithMouse;
			this.IsPopupOpen = true;
		}

		#region Overrides

		/// <summary>Coerces the <see cref="ButtonBase.CommandParameter" /> property value.</summary>
		/// <param name="obj">The object on which to coerce the value.</param>
		/// <param name="value">The value to coerce.</param>
		/// <returns>A <see cref="DependencyProperty" /> value.</returns>
		protected override object CoerceCommandParameter(DependencyObject obj, object value) {
			// An explicit parameter is kept as is. With no Command, no parameter is needed.
			if (value != null || this.Command == null)
				return value;
			
			// Provide a default parameter since the default parameter inheritance chain is broken up between main button and popup button parts
			if (this.defaultCommandParameter == null)
				this.defaultCommandParameter = new CheckableCommandParameter();
			
			return this.defaultCommandParameter;
		}

		/// <summary>Gets a value indicating whether the button portion of the control is enabled.</summary>
		public bool IsButtonEnabled {
			get { return (bool)GetValue(IsButtonEnabledProperty); } 
			private set { SetValue(IsButtonEnabledPropertyKey, value); }
		}

		/// <summary>Gets a value indicating whether the button portion of the control is currently highlighted.</summary>
		public bool IsButtonHighlighted {
			get { return (bool)GetValue(IsButtonHighlightedProperty); }
			private set { SetValue(IsButtonHighlightedPropertyKey, value); }
		}

		/// <summary>Gets a value that indicates whether the control is enabled.</summary>
		protected override bool IsEnabledCore {
			// The control reports enabled when either part is, so one part can be disabled while
			// the other still takes input.
			get { return (this.IsButtonEnabled || this.IsPopupButtonEnabled); }
		}

		/// <summary>Gets a value indicating whether the popup button portion of the control is enabled.</summary>
		public bool IsPopupButtonEnabled {
			get { return (bool)GetValue(IsPopupButtonEnabledProperty); }
			private set { SetValue(IsPopupButtonEnabledPropertyKey, value); }
		}

		/// <summary>Called when the context has changed.</summary>
		/// <param name="oldContext">The old <see cref="ControlContext" />.</param>
		/// <param name="newContext">The new <see cref="ControlContext" />.</param>
		protected override void OnContextChanged(ControlContext oldContext, ControlContext newContext) {
			base.OnContextChanged(oldContext, newContext);

			// VS bug
			this.UpdateStyleForVisualStudioBug();
		}

		/// <summary>Called when the value of the IsKeyboardFocusWithin property changes.</summary>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs" /> that contains the event data.</param>
		protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e) {
			base.OnIsKeyboardFocusWithinChanged(e);
			
			// Clear the ignore next mouse down flag if focus changes
			if (e.NewValue.Equals(false))
				this.flags.SetFlag(Flags.IgnoreNextMouseDown, false);
		}

		/// <summary>Creates an automation peer for the current instance.</summary>
		/// <returns>An <see cref="AutomationPeer" />.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new RibbonControlAutomationPeer(this, AutomationControlType.SplitButton);
		}

		/// <summary>Called before the KeyDown event occurs.</summary>
		/// <param name="e">A <see cref="KeyEventArgs" /> that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e) {
			if (e == null)
				throw new ArgumentNullException("e");

			// Base
			if ((this.IsButtonEnabled) || ((e.Key != Key.Space) && (e.Key != Key.Enter)))
				base.OnKeyDown(e);

			// Alt+Down arrives as Key.System with the real key in SystemKey. It opens the popup
			// only if base did not already handle the key.
			if ((!e.Handled) && (this.IsPopupButtonEnabled) && (e.Key == Key.System) && (e.SystemKey == Key.Down)) {
				this.ShowPopup(false);
				e.Handled = true;
			}
		}
		
		/// <summary>Called when a KeyTip is accessed.</summary>
		/// <param name="keyTipAccessText">The remaining two letter text of the KeyTip that was accessed.  It can be empty.</param>
		/// <returns>
		/// <b>true</b> if the access should remain active; otherwise <b>false</b>.
		/// </returns>
		protected override bool OnKeyTipAccessed(string keyTipAccessText) {
			// Focus this control
			this.Focus();
			
			// Show the popup
			if (this.IsPopupButtonEnabled)
				this.ShowPopup(false);

			// Returning false ends key tip access once the popup is shown.
			return false;
		}

		/// <summary>Called before the KeyUp event occurs.</summary>
		/// <param name="e">A <see cref="KeyEventArgs" /> that contains the event data.</param>
		protected override void OnKeyUp(KeyEventArgs e) {
			if (e == null)
				throw new ArgumentNullException("e");

			// Base
			if ((this.IsButtonEnabled) || ((e.Key != Key.Space) && (e.Key != Key.Enter)))
				base.OnKeyUp(e);
		}

		/// <summary>Called when the mouse leaves the bounding rectangle of the control.</summary>
		/// <param name="e">A <see cref="MouseEventArgs" /> that contains the event data.</param>
		protected override void OnMouseLeave(MouseEventArgs e) {
			// Leaving the control by mouse or by touch always clears the button-part highlight.
			this.IsButtonHighlighted = false;
			base.OnMouseLeave(e);
		}

		/// <summary>Called before the control receives input focus.</summary>
		/// <param name="e">A <see cref="MouseButtonEventArgs" /> that contains the event data.</param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
			if (e == null)
				throw new ArgumentNullException("e");

			// Determine whether we should ignore the mouse left down.  This is a stored value because the call to base
			// may close the popup affecting the result of this check.
			bool ignoreMouseDown = this.flags.GetFlag(Flags.IgnoreNextMouseDown);
			this.flags.SetFlag(Flags.IgnoreNextMouseDown, false);

			// Determine the position and bounds
			Point pos = e.GetPosition(this);
			Rect bounds = new Rect(new Point(), this.RenderSize);

			if ((!e.Handled) && (this.IsMouseOver)) {
				// While the popup is open, a press that lands on a disabled item inside a Menu of
				// the popup is swallowed. Otherwise it would fall through and act on the split
				// button.
				if ((!ignoreMouseDown) && this.IsPopupOpen && (!this.IsMouseDirectlyOver) && (e.Source is Menu)) {
					ContentPresenter contentPresenter = e.OriginalSource as ContentPresenter;
					if ((contentPresenter != null) && (VisualTreeHelper.GetChildrenCount(contentPresenter) > 0)) {
						UIElement childVisual = VisualTreeHelper.GetChild(contentPresenter, 0) as UIElement;
						if ((childVisual != null) && (!childVisual.IsEnabled))
							ignoreMouseDown = true;
					}
				}

				if (ignoreMouseDown) {
					e.Handled = true;
					this.flags.SetFlag(Flags.IgnoreNextMouseDown, false);
					return;
				} else {
					// The press is inside the control. The button part's bounds decide whether it
					// targets the main action or the drop-down part.
					if (bounds.Contains(pos)) {
						if (!this.ButtonBounds.Contains(pos)) {
							// Ribbon 3 Beta, Item 2 - Don't want to accidentally execute the button when clicking the popup button
							e.Handled = true;

							if (this.IsPopupButtonEnabled) {
								this.Focus();
								// Pressing the drop-down part toggles the popup. It closes an open
								// one and opens a closed one, except in the MenuItem context,
								// where an open popup is left as is.
								if (this.IsPopupOpen) {
									// Alpha, Item 7 - If another popup button is clicked, the popup for the current control shouldn't stay open
									if (this.Context != ControlContext.MenuItem) {
										this.IsPopupOpen = false;
										// Blur focus only when the control is outside the main
										// focus scope, so focus does not stay on a ribbon control
										// after its popup closes.
										if (!ButtonBase.IsInMainFocusScope(this))
											Ribbon.BlurFocus(this, false);
									}
								} else
									this.ShowPopup(true);
							}
							return;
						} else {
							// Ribbon 3 Beta, Item 2 - Don't want to accidentally execute the button when it's disabled
							if (!this.IsButtonEnabled) {
								e.Handled = true;
								return;
							}

							// Alpha, Item 22 - Hide the popup when the button is pressed
							if (this.IsPopupOpen)
								this.IsPopupOpen = false;
						}
					}
				}
			}
			
			base.OnMouseLeftButtonDown(e);
		}

		/// <summary>Called when a button is released while the mouse pointer is over this element.</summary>
		/// <param name="e">A <see cref="MouseButtonEventArgs" /> that contains the event data.</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e) {
			// If the pointer is not over the button part at release time, StaysOpenOnClick is
			// forced to true for the duration of base's handling. Its coercion callback returns
			// true while this flag is set.
			this.flags.SetFlag(Flags.ForceStaysOpenOnClick, (!this.IsButtonHighlighted));

			try {
				this.CoerceValue(ButtonBase.StaysOpenOnClickProperty);
				
				// Base
				base.OnMouseLeftButtonUp(e);
			} finally {
				this.flags.SetFlag(Flags.ForceStaysOpenOnClick, false);
				this.CoerceValue(ButtonBase.StaysOpenOnClickProperty);
			}
		}

		/// <summary>Called before the <see cref="M:UIElement.MouseMove" /> event occurs.</summary>
		/// <param name="e">A <see cref="MouseEventArgs" /> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e) {
			if (e == null)
				throw new ArgumentNullException("e");

			// Highlighting is set only on change, so moving within the same part does not rewrite
			// the property.
			bool isHighlighted = this.ButtonBounds.Contains(e.GetPosition(this));
			if (this.IsButtonHighlighted != isHighlighted) 
				this.IsButtonHighlighted = isHighlighted;
			base.OnMouseMove(e);
		}

		/// <summary>Called when the popup is closed.</summary>
		protected override void OnPopupClosed() {
			// A ClickThrough close means the same mouse press that closed the popup will also
			// reach this control. Flag it to be ignored so the popup is not reopened at once.
			if (((IPopupAnchor)this).LastCloseReason == PopupCloseReason.ClickThrough)
				this.flags.SetFlag(Flags.IgnoreNextMouseDown, true);

			// Base
			base.OnPopupClosed();
		}

		/// <summary>Called when a dependency property has changed.</summary>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs" /> that contains the event data.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);

			// The peer exists only after an automation client has asked for it. Without one, no
			// expand/collapse event is raised.
			RibbonControlAutomationPeer peer = UIElementAutomationPeer.FromElement(this) as RibbonControlAutomationPeer;
			// The old and new IsPopupOpen values are passed so clients receive the expand/collapse
			// transition.
			if ((peer != null) && (PopupButtonBase.IsPopupOpenProperty == e.Property))
				peer.RaiseExpandCollapseAutomationEvent((bool)e.OldValue, (bool)e.NewValue);
		}

		/// <summary>Called when a touch leaves the bounds of this element.</summary>
		/// <param name="e">A <see cref="TouchEventArgs" /> that contains the event data.</param>
		protected override void OnTouchLeave(TouchEventArgs e)
		{
			this.IsButtonHighlighted = false;
			base.OnTouchLeave(e);
		}

		/// <summary>Called when the value of <see cref="VariantSizedControlBase.VariantSize" /> has changed.</summary>
		/// <param name="oldVariantSize">The old variant size.</param>
		/// <param name="newVariantSize">The new variant size.</param>
		protected override void OnVariantSizeChanged(VariantSize oldVariantSize, VariantSize newVariantSize) {
			base.OnVariantSizeChanged(oldVariantSize, newVariantSize);

			// VS bug
			this.UpdateStyleForVisualStudioBug();
		}

		/// <summary>Gets or sets the command to execute in response to the popup button being pressed.</summary>
		public ICommand PopupCommand {
			get { return (ICommand)GetValue(PopupCommandProperty); } 
			set { SetValue(PopupCommandProperty, value); }
		}

		/// <summary>Updates whether the <see cref="UIElement.IsEnabled" /> property could be true based on
		/// the current command status.</summary>
		/// <remarks>This will update the public IsEnabled property such that it could become True depending on user input.
		/// However, IsEnabled will not start as True if it cannot execute.  To determine whether it can execute, a
		/// WPF command's logic must be used to determine the can execute status of a command.  This is done internally by
		/// calling <see cref="UpdateCanExecute" />.</remarks>
		protected override void UpdateCanExecute() {
			bool isPopupCommandSet		= (this.PopupCommand != null);
			// A missing PopupCommand, or ApplicationCommands.NotACommand, never disables the
			// drop-down part. Only a real command is asked whether it can execute.
			bool isPopupButtonEnabled	= ((isPopupCommandSet) && (this.PopupCommand != ApplicationCommands.NotACommand) ? RibbonCommand.CanExecuteCommandSource(this, this.PopupCommand) : true);

			// Base
			base.UpdateCanExecute();

			// IsButtonEnabled mirrors the main command's CanExecute, so base.UpdateCanExecute must
			// run first to refresh it.
			this.IsButtonEnabled = this.CanExecute;
			if (this.IsButtonEnabled)
				this.IsPopupButtonEnabled = (isPopupButtonEnabled && ((!this.AutoDisableWhenPopupContentIsDisabled) || (PopupControlService.IsPopupAnchorPopupEnabled(this))));
			else
				this.IsPopupButtonEnabled = ((isPopupCommandSet) && (isPopupButtonEnabled) && ((!this.AutoDisableWhenPopupContentIsDisabled) || (PopupControlService.IsPopupAnchorPopupEnabled(this))));

			// Alpha, Item 13 - Each Ribbon control should communicate its weather it has a popup so it can present the
			// correct value to the automation framework.
			PopupControlService.SetHasPopup(this, this.IsPopupButtonEnabled);
		}

		#endregion

		#region FlagManager Class

		private class FlagManager {
			private Flags flags;

			internal bool GetFlag(Flags flag) {
				// A flag counts as set only when all of its bits are present. Both Flags values
				// are single bits.
				return ((this.flags & flag) == flag);
			}

			internal void SetFlag(Flags flag, bool set) {
				if (set)
					this.flags |= flag;
				else
					this.flags &= (~flag);
			}
		}

		#endregion
		
		#region Flags Enumeration

		[Flags]
		private enum Flags {
			/// <summary>The next mouse down will be ignored if possible.</summary>
			IgnoreNextMouseDown		= 0x00000001,
			/// <summary>The stays open on click will be forced on.</summary>
			ForceStaysOpenOnClick	= 0x00000002
		}

		#endregion
	}
}
