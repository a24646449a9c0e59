using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// A combo box of a ribbon or toolbar: its items drop down in a menu gallery; an editable one takes typed text,
	/// highlights the first item that starts with it and completes the text from that item.
	/// </summary>
	[TemplatePart(Name = TextBoxPartName, Type = typeof(BarComboBoxEmbeddedTextBox))]
	[TemplatePart(Name = DropDownButtonPartName, Type = typeof(BarComboBoxDropDownButton))]
	public class BarComboBox : BarMenuGalleryHostBase, ISupportsCoerceLabel, ISupportsCoerceKeyTipText {

		private const string DropDownButtonPartName = "PART_DropDownButton";
		private const string TextBoxPartName = "PART_TextBox";

		/// <summary>Identifies the <see cref="IsEditable"/> dependency property.</summary>
		public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register(nameof(IsEditable), typeof(bool), typeof(BarComboBox), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the <see cref="IsPopupOpen"/> dependency property.</summary>
		public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(nameof(IsPopupOpen), typeof(bool), typeof(BarComboBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsPopupOpenPropertyValueChanged));

		/// <summary>Identifies the <see cref="IsReadOnly"/> dependency property.</summary>
		public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(BarComboBox), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the <see cref="KeyTipText"/> dependency property.</summary>
		public static readonly DependencyProperty KeyTipTextProperty = KeyTipService.KeyTipTextProperty.AddOwner(typeof(BarComboBox));

		/// <summary>Identifies the <see cref="Label"/> dependency property.</summary>
		public static readonly DependencyProperty LabelProperty = BarControlService.LabelProperty.AddOwner(typeof(BarComboBox));

		/// <summary>Identifies the <see cref="MaxPopupHeight"/> dependency property.</summary>
		public static readonly DependencyProperty MaxPopupHeightProperty = DependencyProperty.Register(nameof(MaxPopupHeight), typeof(double), typeof(BarComboBox), new FrameworkPropertyMetadata(400.0));

		/// <summary>Identifies the <see cref="Text"/> dependency property.</summary>
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(BarComboBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextPropertyValueChanged));

		/// <summary>Identifies the <see cref="PopupOpened"/> routed event.</summary>
		public static readonly RoutedEvent PopupOpenedEvent = BarPopupButtonBase.PopupOpenedEvent.AddOwner(typeof(BarComboBox));

		/// <summary>Identifies the <see cref="PopupClosed"/> routed event.</summary>
		public static readonly RoutedEvent PopupClosedEvent = BarPopupButtonBase.PopupClosedEvent.AddOwner(typeof(BarComboBox));

		private bool isUpdatingText;

		static BarComboBox() {
			EventManager.RegisterClassHandler(typeof(BarComboBox), PopupOpenedEvent, new RoutedEventHandler((s, e) => ((BarComboBox)s).OnDropDownPopupChanged(e, true)));
			EventManager.RegisterClassHandler(typeof(BarComboBox), PopupClosedEvent, new RoutedEventHandler((s, e) => ((BarComboBox)s).OnDropDownPopupChanged(e, false)));
			ScreenTipService.ConfigureScreenTipProperties<BarComboBox>(null, true);
		}

		/// <summary>Initializes a new instance of the <see cref="BarComboBox"/> class.</summary>
		public BarComboBox() {
			this.DefaultStyleKey = typeof(BarComboBox);
		}

		/// <summary>Occurs after the drop-down opened.</summary>
		public event RoutedEventHandler PopupOpened {
			add => this.AddHandler(PopupOpenedEvent, value);
			remove => this.RemoveHandler(PopupOpenedEvent, value);
		}

		/// <summary>Occurs after the drop-down closed.</summary>
		public event RoutedEventHandler PopupClosed {
			add => this.AddHandler(PopupClosedEvent, value);
			remove => this.RemoveHandler(PopupClosedEvent, value);
		}

		/// <summary>Gets or sets whether text can be typed.</summary>
		public bool IsEditable {
			get => (bool)this.GetValue(IsEditableProperty);
			set => this.SetValue(IsEditableProperty, value);
		}

		/// <summary>Gets or sets whether the drop-down is open.</summary>
		public bool IsPopupOpen {
			get => (bool)this.GetValue(IsPopupOpenProperty);
			set => this.SetValue(IsPopupOpenProperty, value);
		}

		/// <summary>Gets or sets whether an editable combo box's text can't be changed by typing.</summary>
		public bool IsReadOnly {
			get => (bool)this.GetValue(IsReadOnlyProperty);
			set => this.SetValue(IsReadOnlyProperty, value);
		}

		/// <summary>Gets or sets the key tip text.</summary>
		public string KeyTipText {
			get => (string)this.GetValue(KeyTipTextProperty);
			set => this.SetValue(KeyTipTextProperty, value);
		}

		/// <summary>Gets or sets the label.</summary>
		public string Label {
			get => (string)this.GetValue(LabelProperty);
			set => this.SetValue(LabelProperty, value);
		}

		/// <summary>Gets or sets the greatest height of the drop-down.</summary>
		public double MaxPopupHeight {
			get => (double)this.GetValue(MaxPopupHeightProperty);
			set => this.SetValue(MaxPopupHeightProperty, value);
		}

		/// <summary>Gets or sets the text shown: the text of the selected item, or the text typed.</summary>
		public string Text {
			get => (string)this.GetValue(TextProperty);
			set => this.SetValue(TextProperty, value);
		}

		/// <summary>Gets the text box of the template.</summary>
		internal BarComboBoxEmbeddedTextBox TextBox { get; private set; }

		private BarComboBoxDropDownButton DropDownButton { get; set; }

		/// <summary>
		/// Highlights, in the open drop-down, the first item whose text starts with <paramref name="text"/> (the current
		/// text if <see langword="null"/>) and, while the user types into an editable box, completes the text from it.
		/// </summary>
		internal void HighlightItemFromTextAndPerformCompletion(string text) {
			text ??= this.Text ?? string.Empty;
			if (text.Length == 0)
				return;

			var match = this.Items.Cast<object>().FirstOrDefault(i => (this.GetItemText(i) ?? string.Empty).StartsWith(text, StringComparison.CurrentCultureIgnoreCase));
			if (match == null)
				return;

			var gallery = this.DropDownButton?.FirstGallery;
			if (gallery?.ItemContainerGenerator.ContainerFromItem(match) is BarGalleryItem container) {
				container.IsHighlighted = true;
				container.BringIntoView();
			}

			var textBox = this.TextBox;
			var matchText = this.GetItemText(match);
			if (this.IsEditable && !this.IsReadOnly && (textBox != null) && textBox.IsKeyboardFocusWithin && (matchText.Length > text.Length) && (textBox.Text == text)) {
				this.isUpdatingText = true;
				try {
					textBox.Text = matchText;
					textBox.Select(text.Length, matchText.Length - text.Length);
				}
				finally {
					this.isUpdatingText = false;
				}
			}
		}

		/// <inheritdoc/>
		public override void OnApplyTemplate() {
			if (this.TextBox != null)
				this.TextBox.TextChanged -= this.OnTextBoxTextChanged;

			base.OnApplyTemplate();

			this.DropDownButton = this.GetTemplateChild(DropDownButtonPartName) as BarComboBoxDropDownButton;
			this.TextBox = this.GetTemplateChild(TextBoxPartName) as BarComboBoxEmbeddedTextBox;
			if (this.TextBox != null) {
				this.TextBox.Text = this.Text;
				this.TextBox.TextChanged += this.OnTextBoxTextChanged;
			}
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new BarGalleryBaseAutomationPeer(this);

		/// <inheritdoc/>
		protected override void OnKeyDown(KeyEventArgs e) {
			if (!e.Handled) {
				var key = (e.Key == System.Windows.Input.Key.System) ? e.SystemKey : e.Key;
				if ((key == System.Windows.Input.Key.F4) || ((key == System.Windows.Input.Key.Down) && (Keyboard.Modifiers & ModifierKeys.Alt) != 0)) {
					this.IsPopupOpen = !this.IsPopupOpen;
					e.Handled = true;
				}
				else if (key == System.Windows.Input.Key.Enter) {
					this.CommitText();
					this.IsPopupOpen = false;
					e.Handled = true;
				}
			}
			base.OnKeyDown(e);
		}

		/// <inheritdoc/>
		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			base.OnLostKeyboardFocus(e);
			if (!this.IsKeyboardFocusWithin)
				this.CommitText();
		}

		/// <summary>Selects the item whose text equals the text typed, if there is one.</summary>
		private void CommitText() {
			if (!this.IsEditable)
				return;
			var match = this.Items.Cast<object>().FirstOrDefault(i => string.Equals(this.GetItemText(i), this.Text, StringComparison.CurrentCultureIgnoreCase));
			if (match != null)
				this.SelectedItem = match;
		}

		/// <summary>Returns the text of an item: the value at <see cref="ItemsControl.DisplayMemberPath"/>, else its text.</summary>
		private string GetItemText(object item) {
			if (item == null)
				return null;
			object value = item;
			var path = this.DisplayMemberPath;
			if (!string.IsNullOrEmpty(path)) {
				foreach (var name in path.Split('.')) {
					var property = (value != null) ? TypeDescriptor.GetProperties(value)[name] : null;
					value = property?.GetValue(value);
				}
			}
			return (value as HeaderedItemsControl)?.Header?.ToString() ?? (value as ContentControl)?.Content?.ToString() ?? value?.ToString();
		}

		private void OnDropDownPopupChanged(RoutedEventArgs e, bool isOpen) {
			if (e.OriginalSource == this.DropDownButton)
				this.SetCurrentValue(IsPopupOpenProperty, isOpen);
		}

		private static void OnIsPopupOpenPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var comboBox = (BarComboBox)obj;
			var button = comboBox.DropDownButton;
			if ((button != null) && (button.IsPopupOpen != (bool)e.NewValue))
				button.IsPopupOpen = (bool)e.NewValue;
		}

		/// <inheritdoc/>
		protected override void OnSelectionChanged() {
			base.OnSelectionChanged();
			// The text follows the selected item.
			if (this.SelectedItem != null)
				this.SetCurrentValue(TextProperty, this.GetItemText(this.SelectedItem));
		}

		private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e) {
			if (this.isUpdatingText)
				return;
			this.isUpdatingText = true;
			try {
				this.SetCurrentValue(TextProperty, this.TextBox.Text);
			}
			finally {
				this.isUpdatingText = false;
			}
			if (this.IsEditable && !this.IsReadOnly)
				this.HighlightItemFromTextAndPerformCompletion(this.TextBox.Text);
		}

		private static void OnTextPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var comboBox = (BarComboBox)obj;
			if (!comboBox.isUpdatingText && (comboBox.TextBox != null))
				comboBox.TextBox.Text = (string)e.NewValue ?? string.Empty;
		}
	}
}
