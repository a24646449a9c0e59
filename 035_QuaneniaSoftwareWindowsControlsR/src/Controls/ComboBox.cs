#pragma warning disable 0419, 1587
namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
	using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Automation.Peers;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using System.Windows.Markup;
	using System.Windows.Threading;

	/// <summary>Represents a list of items that drop down.</summary>
	public class ComboBox : Primitives.ComboBoxBase {

		/// <summary>
		/// Shared fallback parameter handed out by CoerceCommandParameter when no parameter is set
		/// but a command is; created lazily and reused afterwards.
		/// </summary>
		private object defaultCommandParameter;
		/// <summary>
		/// Text captured when the drop-down opens; closing the drop-down commits only if the
		/// editable text differs from it.
		/// </summary>
		private string dropDownOriginalText;
		/// <summary>
		/// Text captured on focus and after each commit; Escape restores it, and focus loss or
		/// SetText commits only when the text has moved away from it.
		/// </summary>
		private string originalText;

		/// <summary>Identifies the ActiveItemChanged routed event.</summary>
		public static readonly RoutedEvent ActiveItemChangedEvent = UI.RibbonControlService.ActiveItemChangedEvent.AddOwner(typeof(ComboBox));
		/// <summary>
		/// Read-only to callers; only the item mouse-move and key-up handlers and RaiseClickEvent
		/// change it, and each change raises ActiveItemChanged.
		/// </summary>
		private static readonly DependencyPropertyKey ActiveItemPropertyKey = DependencyProperty.RegisterReadOnly("ActiveItem", typeof(object), typeof(ComboBox), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnActiveItemPropertyValueChanged)));
		/// <summary>Identifies the ActiveItem dependency property.</summary>
		public static readonly DependencyProperty ActiveItemProperty = ActiveItemPropertyKey.DependencyProperty;
		/// <summary>Identifies the IsPreviewEnabled dependency property.</summary>
		public static readonly DependencyProperty IsPreviewEnabledProperty = DependencyProperty.Register(
			"IsPreviewEnabled",
			typeof(bool),
			typeof(ComboBox),
			new FrameworkPropertyMetadata(false)
		);
		/// <summary>Identifies the StaysOpenOnClick dependency property.</summary>
		public static readonly DependencyProperty StaysOpenOnClickProperty = UI.PopupControlService.StaysOpenOnClickProperty.AddOwner(typeof(ComboBox), new FrameworkPropertyMetadata(false));
		/// <summary>Identifies the TextToValueConverter dependency property.</summary>
		public static readonly DependencyProperty TextToValueConverterProperty = DependencyProperty.Register(
			"TextToValueConverter",
			typeof(TypeConverter),
			typeof(ComboBox),
			new FrameworkPropertyMetadata((PropertyChangedCallback)null)
		);

		/// <summary>Occurs when the ActiveItem property is changed.</summary>
		[Description("Occurs when the ActiveItem property is changed.")]
		public event EventHandler<ObjectPropertyChangedRoutedEventArgs> ActiveItemChanged {
			add { AddHandler(ActiveItemChangedEvent, value); }
			remove { RemoveHandler(ActiveItemChangedEvent, value); }
		}
		
		/// <summary>
		/// Initializes the <see cref="ComboBox"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static ComboBox() {
			// Override metadata
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBox), new FrameworkPropertyMetadata(typeof(ComboBox)));
			// Class handlers on ComboBoxItem fire for items in every ComboBox, so each handler has
			// to find its owning ribbon ComboBox and ignore items that belong to any other list.
			CloneService.CanCloneToQuickAccessToolBarProperty.OverrideMetadata(typeof(ComboBox), new FrameworkPropertyMetadata(true));

			//
			// Set up this type to handle the mouse move in the list
			//
			EventManager.RegisterClassHandler(typeof(ComboBoxItem), Mouse.MouseMoveEvent, new MouseEventHandler(OnItemMouseMove));
			EventManager.RegisterClassHandler(typeof(ComboBoxItem), Keyboard.KeyUpEvent, new KeyEventHandler(OnItemKeyUp));

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ComboBox"/> class.
		/// </summary>
		public ComboBox() {
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ComboBox"/> class using
		/// the specified command.
		/// </summary>
		/// <param name="command">The command to execute when clicked.</param>
		public ComboBox(System.Windows.Input.ICommand command) : this() {
			this.Command = command;
		}

		/// <summary>
		/// Returns the value of the combo box, based on specified conversion options.
		/// </summary>
		/// <param name="convertTextToValue">Set if text should be converted to value.</param>
		/// <returns>Current value of the combo box.</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private object GetValue(bool convertTextToValue) {
			// A non-editable box has no free text, so its value is always the selected item.
			if (convertTextToValue && this.IsEditable) {

				if ((this.TextToValueConverter != null) && (this.TextToValueConverter.CanConvertFrom(typeof(string)))) {
					// A failed conversion is swallowed and the raw text is returned, so this
					// branch never throws because of the converter.
					try {
						return this.TextToValueConverter.ConvertFrom(this.Text);
					}
					catch {}
				}

				return this.Text;
			}
			else 
				return this.SelectedItem;
		}

		/// <summary>
		/// Occurs when the value of the <see cref="ActiveItem"/> property has changed.
		/// </summary>
		/// <param name="obj">The object provided by the <see cref="DependencyProperty"/> that reported the change.</param>
		/// <param name="e">The event arguments.</param>
		private static void OnActiveItemPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((ComboBox)obj).OnActiveItemChanged(e.OldValue, e.NewValue);
		}

		/// <summary>
		/// Moving through the list with the keyboard previews the item without committing it; the
		/// ActiveItem check stops repeated key-ups on the same item from previewing it again.
		/// </summary>
		private static void OnItemKeyUp(object sender, KeyEventArgs e) {
			ComboBoxItem item = e.Source as ComboBoxItem;
			if (item != null) {
				ComboBox parent = System.Windows.Controls.ItemsControl.ItemsControlFromItemContainer(item) as ComboBox;
				if (parent != null) {
					if (parent.ActiveItem != item) {
						parent.ActiveItem = item;
						parent.RaiseClickEvent(ValueCommandParameterAction.Preview, ExecuteReason.Keyboard);
					}
				}
			}
		}

		/// <summary>
		/// Hovering previews an item; mouse moves keep firing over the same item, so only a change
		/// of ActiveItem raises a preview.
		/// </summary>
		private static void OnItemMouseMove(object sender, MouseEventArgs e) {
			ComboBoxItem item = e.Source as ComboBoxItem;
			if (item != null) {
				ComboBox parent = System.Windows.Controls.ItemsControl.ItemsControlFromItemContainer(item) as ComboBox;
				if (parent != null) {
					if (parent.ActiveItem != item) {
						parent.ActiveItem = item;
						parent.RaiseClickEvent(ValueCommandParameterAction.Preview, ExecuteReason.Mouse);
					}
				}
			}
		}

		/// <summary>
		/// Order matters: ActiveItem is cleared before UpdateParameter, so commit and
		/// cancel-preview report a null PreviewValue, while a preview keeps the hovered item.
		/// </summary>
		private void RaiseClickEvent(ValueCommandParameterAction action, ExecuteReason reason) {
			if (action != ValueCommandParameterAction.Preview)
				this.ActiveItem = null;

			this.UpdateParameter(action);
			// Only Commit raises Click and resets both baseline texts; Preview and CancelPreview
			// run the command directly, and only when previews are enabled.
			if (action == ValueCommandParameterAction.Commit) {
				this.originalText = this.Text;
				this.dropDownOriginalText = this.Text;
				this.RaiseClickEvent(new ExecuteRoutedEventArgs(reason));
			}
			else if (this.IsPreviewEnabled) {
				RibbonCommand.ExecuteCommandSource(this);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void UpdateParameter(ValueCommandParameterAction action) {
			// Does nothing unless the parameter implements IValueCommandParameter; a plain
			// parameter object gets no action or value.
			IValueCommandParameter activeParameter = this.CommandParameter as IValueCommandParameter;
			if (activeParameter != null) {
				activeParameter.Action = action;
				activeParameter.PreviewValue = this.ExtractDataItem(this.ActiveItem);
				try {
					// Cleared first so that an error left by an earlier failed conversion is not
					// reported with a good value.
					activeParameter.ConversionException = null;
					activeParameter.Value = this.ExtractDataItem(this.GetValue(true));
				}
				catch (Exception ex) {
					activeParameter.ConversionException = ex;
					// Falls back to the selected item, so Value still holds something usable when
					// the text cannot be turned into a value.
					activeParameter.Value = this.ExtractDataItem(this.GetValue(false));
				}
				// UpdatedValue starts equal to Value; UpdateCanExecute pushes it back into the
				// control once the command sets Handled.
				activeParameter.UpdatedValue = activeParameter.Value;
			}
		}

		/// <summary>
		/// Gets the current item that is displayed in preview mode.
		/// </summary>
		/// <value>The current item that is displayed in preview mode.</value>
		public object ActiveItem {
			get {return this.GetValue(ActiveItemProperty);}
			private set {this.SetValue(ActiveItemPropertyKey, value);}
		}
		
		/// <summary>
		/// Coerces the command parameter.
		/// </summary>
		/// <param name="obj">The source <see cref="DependencyObject"/>.</param>
		/// <param name="value">The proposed value.</param>
		/// <returns>A value to use.</returns>
		protected override object CoerceCommandParameter(DependencyObject obj, object value) {
			// The shared default parameter is given only while a command is set; an explicit value
			// always passes through unchanged.
			if ((value == null)&&(this.Command != null)) {
				if (this.defaultCommandParameter == null)
					this.defaultCommandParameter = new Input.ObjectValueCommandParameter();
				return this.defaultCommandParameter;
			}
			return value;
		}

		/// <summary>
		/// Extracts the data item from an item container.
		/// For example, given a ComboBoxItem container that contains a DateTime, this would return the DateTime.
		/// </summary>
		/// <param name="itemContainer">The item container.</param>
		/// <returns>The data item.</returns>
		protected virtual object ExtractDataItem(object itemContainer) {
			// A ComboBoxItem with null Content is returned as the container itself, not as null.
			ComboBoxItem comboBoxItem = itemContainer as ComboBoxItem;
			if ((comboBoxItem != null)&&(comboBoxItem.Content != null))
				return comboBoxItem.Content;

			return itemContainer;
		}

		/// <summary>
		/// Determines whether the specified value is considered a null value, even when the
		/// value is not <c>nulL</c>.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// <c>true</c> if the value is considered null; otherwise, <c>false</c>.
		/// </returns>
		protected virtual bool IsNullValue(object value) {
			// Returns false by default, so UpdateCanExecute always writes a non-null UpdatedValue
			// as text; subclasses can have chosen values show an empty box.
			return false;
		}

		/// <summary>
		/// Gets or sets if the exceution of commands should display a preview.
		/// </summary>
		/// <value>
		/// <c>true</c> if the execution of commands should display a preview; otherwise <c>false</c>.
		/// </value>
		public bool IsPreviewEnabled {
			get {return (bool)this.GetValue(IsPreviewEnabledProperty);}
			set {this.SetValue(IsPreviewEnabledProperty, value);}
		}

		/// <summary>
		/// Called when the value of the <see cref="ActiveItem"/> property has changed.
		/// </summary>
		/// <param name="oldActiveItem">The old <see cref="ActiveItem"/> value.</param>
		/// <param name="newActiveItem">The new <see cref="ActiveItem"/> value.</param>
		protected virtual void OnActiveItemChanged(object oldActiveItem, object newActiveItem) {
			ObjectPropertyChangedRoutedEventArgs eventArgs = new ObjectPropertyChangedRoutedEventArgs(ActiveItemChangedEvent, oldActiveItem, newActiveItem);
			eventArgs.Source = this;
			RaiseEvent(eventArgs);
		}

		/// <summary>
		/// Raises the <see cref="Click"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ExecuteRoutedEventArgs"/> that contains event data.</param>
		/// <exception cref="ArgumentNullException"><paramref name="e"/> is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).</exception>
		/// <remarks>
		/// <para>Calling this method is the same as actually clicking on the button control.</para>
		/// </remarks>
		protected override void OnClick(ExecuteRoutedEventArgs e) {

			// Validate
			if (e == null) throw new ArgumentNullException("e");

			// Fills in the parameter before the base click runs the command, so the command sees
			// the final value with the Commit action.
			this.UpdateParameter(ValueCommandParameterAction.Commit);
			base.OnClick(e);

			// Blur focus if the mouse was clicked and “sticky” has not been specified.
			if ((!this.StaysOpenOnClick)&&(this.IsKeyboardFocusWithin)) {
				// A non-editable box clicked with reason Unknown, which selection changes made
				// from code produce, does not lose focus.
				if ((this.IsEditable)||(e.Reason != ExecuteReason.Unknown))
					Ribbon.BlurFocus(this, false);
			}
		}

		/// <summary>
		/// Called just before the <see cref="ComboBoxBase.DropDown"/> portion is closed.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnDropDownClosed(EventArgs e) {
			base.OnDropDownClosed(e);
			// Any preview still showing when the list closes is cancelled before an edited text is
			// committed.
			if (this.ActiveItem != null)
				this.RaiseClickEvent(ValueCommandParameterAction.CancelPreview, ExecuteReason.Unknown);
			if ((this.IsEditable)&&(this.dropDownOriginalText != this.Text))
				this.RaiseClickEvent(ValueCommandParameterAction.Commit, ExecuteReason.Unknown);
		}

		/// <summary>
		/// Called just before the <see cref="ComboBoxBase.DropDown"/> portion is opened.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnDropDownOpened(EventArgs e) {
			base.OnDropDownOpened(e);
			this.dropDownOriginalText = this.Text;
		}

		/// <summary>
		/// Called when the element receives keyboard focus.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			base.OnGotKeyboardFocus(e);
			this.originalText = this.Text;
		}
		
		/// <summary>
		/// Called before the <see cref="FrameworkElement.KeyDown"/> event occurs.
		/// </summary>
		/// <param name="e">The event data.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="e"/> is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).
		/// </exception>
		protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e) {

			// Validate
			if (e == null) throw new ArgumentNullException("e");

			base.OnKeyDown(e);

			// On escape, restore the original text
			if ((!e.Handled)&&(e.Key == Key.Escape)&&(this.IsEditable)&&(this.originalText != this.Text)) {
				this.Text = this.originalText;
				// Handled only when the text really changed, so an unchanged Escape can still
				// reach the ribbon to close it.
				e.Handled = true;
			}
		}

		/// <summary>
		/// Called before the <see cref="UIElement.LostKeyboardFocus"/> event occurs.
		/// </summary>
		/// <param name="e">A <see cref="KeyboardFocusChangedEventArgs"/> that contains the event data.</param>
		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			base.OnLostKeyboardFocus(e);
			// The IsKeyboardFocusWithin test skips focus moving into the box's own parts, such as
			// its text box or drop-down; a null originalText means focus was never taken.
			if ((this.IsEditable)&&(!this.IsReadOnly)&&(!this.IsKeyboardFocusWithin)&&(this.originalText != null)&&(this.originalText != this.Text))
				this.RaiseClickEvent(ValueCommandParameterAction.Commit, ExecuteReason.LostKeyboardFocus);
		}
		
		/// <summary>
		/// Called before the <see cref="UIElement.PreviewKeyDown"/> event occurs.
		/// </summary>
		/// <param name="e">The event data.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="e"/> is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).
		/// </exception>
		protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e) {

			// Validate
			if (e == null) throw new ArgumentNullException("e");

			base.OnPreviewKeyDown(e);
			
			// Runs in the tunnelling phase, so Enter commits before the inner text box or list
			// handles the key.
			if (e.Key == Key.Enter)
				this.RaiseClickEvent(ValueCommandParameterAction.Commit, ExecuteReason.Keyboard);
		}
		
		/// <summary>
		/// Called when the selection changes.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnSelectionChanged(SelectionChangedEventArgs e) {
			
			base.OnSelectionChanged(e);
			
			// Drops any preview item when selection changes under keyboard focus, so the commit
			// below reports a null PreviewValue.
			if ((this.IsKeyboardFocusWithin)&&(this.ActiveItem != null))
				this.ActiveItem = null;

			// The reason is guessed from the input state: Enter held down means keyboard, an open
			// list means mouse, otherwise Unknown (for example selection set in code). IsLoaded
			// keeps selection set during load from running the command.
			if ((!this.IsEditable)&&(this.IsLoaded)) {
				if (Keyboard.IsKeyDown(Key.Enter))
					this.RaiseClickEvent(ValueCommandParameterAction.Commit, ExecuteReason.Keyboard);
				else if (this.IsDropDownOpen)
					this.RaiseClickEvent(ValueCommandParameterAction.Commit, ExecuteReason.Mouse);
				else
					this.RaiseClickEvent(ValueCommandParameterAction.Commit, ExecuteReason.Unknown);
			}
		}

		/// <summary>
		/// Sets the text.
		/// </summary>
		/// <param name="text">The text.</param>
		internal protected override void SetText(string text) {
			base.SetText(text);
			// The null check keeps text set before the box ever had focus or a commit from
			// committing.
			if ((this.IsEditable)&&(this.originalText != null)&&(this.originalText != this.Text))
				this.RaiseClickEvent(ValueCommandParameterAction.Commit, ExecuteReason.Keyboard);
		}

		/// <summary>
		/// Gets or sets if clicking the control should not close the ribbon.
		/// </summary>
		/// <value>
		/// <c>true</c> if clicking the control should not close the ribbon; otherwise <c>false</c>.
		/// </value>
		public bool StaysOpenOnClick {
			get {return (bool)this.GetValue(StaysOpenOnClickProperty);}
			set {this.SetValue(StaysOpenOnClickProperty, value);}
		}
		
		/// <summary>
		/// Gets or sets a <see cref="TypeConverter"/> that converts between a value and text in a combo box that supports editing.
		/// </summary>
		/// <value>
		/// A <see cref="TypeConverter"/> that converts between a value in the collection and a text value, or <c>null</c> (<c>Nothing</c> in VB) if the default string converter is used.
		/// The default is <c>null</c>.
		/// </value>
		/// <remarks>
		/// <para>This is useful when a combo box contains value types, such as a collection of <see cref="DateTime"/> values.</para>
		/// <para>
		/// Any attempted conversion that fails will simply result in returning the current text without conversion.
		/// </para>
		/// </remarks>
		public TypeConverter TextToValueConverter {
			get {return (TypeConverter)this.GetValue(TextToValueConverterProperty);}
			set {this.SetValue(TextToValueConverterProperty, value);}
		}

		/// <summary>
		/// Called to update the <see cref="ControlBase.IsEnabled"/> state.
		/// </summary>
		protected override void UpdateCanExecute() {

			if (this.Command != null)
				this.IsEnabled = RibbonCommand.CanExecuteCommandSource(this);

			// Writing back while the user types would replace what is being typed.
			if (!this.IsKeyboardFocusWithin) { // Don't let bindings change the value while it is being edited

				IValueCommandParameter activeParameter = this.CommandParameter as IValueCommandParameter;

				// Handled marks that the command supplied a new value; it is cleared below so the
				// same value is applied only once.
				if ((activeParameter != null)&&(activeParameter.Handled)) {
					if (activeParameter.UpdatedValue != null) {
						// Matches by Equals on the data item, so a value that equals no item
						// leaves the selection as it was while editable text still shows it.
						foreach (object item in this.Items) {
							if (activeParameter.UpdatedValue.Equals(this.ExtractDataItem(item))) {
								this.SelectedItem = item;
								break;
							}
						}

						if (this.IsEditable) {
							if (!this.IsNullValue(activeParameter.UpdatedValue))
								this.Text = Convert.ToString(activeParameter.UpdatedValue, CultureInfo.CurrentCulture);
							else
								this.Text = string.Empty;
						}
					}
					else {
						this.SelectedItem = null;
						if (this.IsEditable)
							this.Text = null;
					}
					// Resetting the baseline keeps the text written here from being treated as a
					// user edit that needs committing.
					this.originalText = this.Text;
					activeParameter.Handled = false;
				}
			}
		}
	}
}
