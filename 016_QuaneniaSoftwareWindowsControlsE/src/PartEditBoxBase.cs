using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Editors
{
	/// <summary>
	/// A text box that edits a value of type <typeparamref name="T"/>: the text shows the value in
	/// <see cref="Format"/>, typed text is read back into the value when the box loses focus or
	/// ENTER is pressed, and the UP and DOWN keys (with CTRL for large steps) spin the value within
	/// <see cref="Minimum"/> and <see cref="Maximum"/>.
	/// </summary>
	/// <typeparam name="T">The type of the value.</typeparam>
	public abstract class PartEditBoxBase<T> : TextBox where T : struct
	{
		private bool isUpdatingText;

		/// <summary>Identifies the <see cref="Value"/> dependency property.</summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(T?), typeof(PartEditBoxBase<T>),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValuePropertyValueChanged));

		/// <summary>Identifies the <see cref="Minimum"/> dependency property.</summary>
		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(T?), typeof(PartEditBoxBase<T>),
			new FrameworkPropertyMetadata(null, OnRangePropertyValueChanged));

		/// <summary>Identifies the <see cref="Maximum"/> dependency property.</summary>
		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(T?), typeof(PartEditBoxBase<T>),
			new FrameworkPropertyMetadata(null, OnRangePropertyValueChanged));

		/// <summary>Identifies the <see cref="SmallChange"/> dependency property.</summary>
		public static readonly DependencyProperty SmallChangeProperty = DependencyProperty.Register(nameof(SmallChange), typeof(T?), typeof(PartEditBoxBase<T>),
			new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the <see cref="LargeChange"/> dependency property.</summary>
		public static readonly DependencyProperty LargeChangeProperty = DependencyProperty.Register(nameof(LargeChange), typeof(T?), typeof(PartEditBoxBase<T>),
			new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the <see cref="Format"/> dependency property.</summary>
		public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(nameof(Format), typeof(string), typeof(PartEditBoxBase<T>),
			new FrameworkPropertyMetadata(null, OnFormatPropertyValueChanged));

		/// <summary>Identifies the <see cref="SpinWrapping"/> dependency property.</summary>
		public static readonly DependencyProperty SpinWrappingProperty = DependencyProperty.Register(nameof(SpinWrapping), typeof(SpinWrapping), typeof(PartEditBoxBase<T>),
			new FrameworkPropertyMetadata(SpinWrapping.None));

		/// <summary>Identifies the <see cref="KeepTextOnFocusLost"/> dependency property.</summary>
		public static readonly DependencyProperty KeepTextOnFocusLostProperty = DependencyProperty.Register(nameof(KeepTextOnFocusLost), typeof(bool), typeof(PartEditBoxBase<T>),
			new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the <see cref="SpinnerVisibility"/> dependency property.</summary>
		public static readonly DependencyProperty SpinnerVisibilityProperty = DependencyProperty.Register(nameof(SpinnerVisibility), typeof(SpinnerVisibility), typeof(PartEditBoxBase<T>),
			new FrameworkPropertyMetadata(SpinnerVisibility.Visible));

		/// <summary>Identifies the <see cref="CommitTriggers"/> dependency property.</summary>
		public static readonly DependencyProperty CommitTriggersProperty = DependencyProperty.Register(nameof(CommitTriggers), typeof(PartEditBoxCommitTriggers), typeof(PartEditBoxBase<T>),
			new FrameworkPropertyMetadata(PartEditBoxCommitTriggers.LostFocus | PartEditBoxCommitTriggers.EnterKey | PartEditBoxCommitTriggers.Explicit));

		/// <summary>Identifies the <see cref="HasPopup"/> dependency property.</summary>
		public static readonly DependencyProperty HasPopupProperty = DependencyProperty.Register(nameof(HasPopup), typeof(bool), typeof(PartEditBoxBase<T>),
			new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the <see cref="IsPopupOpen"/> dependency property.</summary>
		public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(nameof(IsPopupOpen), typeof(bool), typeof(PartEditBoxBase<T>),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		/// <summary>Identifies the <see cref="PopupPickerStyle"/> dependency property.</summary>
		public static readonly DependencyProperty PopupPickerStyleProperty = DependencyProperty.Register(nameof(PopupPickerStyle), typeof(Style), typeof(PartEditBoxBase<T>),
			new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the <see cref="ValueChanged"/> routed event.</summary>
		public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(nameof(ValueChanged), RoutingStrategy.Bubble,
			typeof(EventHandler<PropertyChangedRoutedEventArgs<T?>>), typeof(PartEditBoxBase<T>));

		/// <summary>Occurs when <see cref="Value"/> changes.</summary>
		public event EventHandler<PropertyChangedRoutedEventArgs<T?>> ValueChanged
		{
			add => AddHandler(ValueChangedEvent, value);
			remove => RemoveHandler(ValueChangedEvent, value);
		}

		/// <summary>Gets or sets the format of the text; <c>null</c> uses the type's default.</summary>
		public string Format
		{
			get => (string)GetValue(FormatProperty);
			set => SetValue(FormatProperty, value);
		}

		/// <summary>Gets or sets whether text that can't be read as a value stays in the box when it loses focus, instead of being replaced by the value's text.</summary>
		public bool KeepTextOnFocusLost
		{
			get => (bool)GetValue(KeepTextOnFocusLostProperty);
			set => SetValue(KeepTextOnFocusLostProperty, value);
		}

		/// <summary>Gets or sets the size of a large spin step; <c>null</c> uses the type's default.</summary>
		public T? LargeChange
		{
			get => (T?)GetValue(LargeChangeProperty);
			set => SetValue(LargeChangeProperty, value);
		}

		/// <summary>Gets or sets the upper bound of the value; <c>null</c> is the type's own bound.</summary>
		public T? Maximum
		{
			get => (T?)GetValue(MaximumProperty);
			set => SetValue(MaximumProperty, value);
		}

		/// <summary>Gets or sets the lower bound of the value; <c>null</c> is the type's own bound.</summary>
		public T? Minimum
		{
			get => (T?)GetValue(MinimumProperty);
			set => SetValue(MinimumProperty, value);
		}

		/// <summary>Gets or sets the size of a small spin step; <c>null</c> uses the type's default.</summary>
		public T? SmallChange
		{
			get => (T?)GetValue(SmallChangeProperty);
			set => SetValue(SmallChangeProperty, value);
		}

		/// <summary>Gets or sets whether the spinner buttons show.</summary>
		public SpinnerVisibility SpinnerVisibility
		{
			get => (SpinnerVisibility)GetValue(SpinnerVisibilityProperty);
			set => SetValue(SpinnerVisibilityProperty, value);
		}

		/// <summary>Gets or sets when the text is read back into the value.</summary>
		public PartEditBoxCommitTriggers CommitTriggers
		{
			get => (PartEditBoxCommitTriggers)GetValue(CommitTriggersProperty);
			set => SetValue(CommitTriggersProperty, value);
		}

		/// <summary>Gets or sets whether the box offers a popup of values to pick from.</summary>
		public bool HasPopup
		{
			get => (bool)GetValue(HasPopupProperty);
			set => SetValue(HasPopupProperty, value);
		}

		/// <summary>Gets or sets whether the popup of values is open.</summary>
		public bool IsPopupOpen
		{
			get => (bool)GetValue(IsPopupOpenProperty);
			set => SetValue(IsPopupOpenProperty, value);
		}

		/// <summary>Gets or sets the style of the picker the popup shows.</summary>
		public Style PopupPickerStyle
		{
			get => (Style)GetValue(PopupPickerStyleProperty);
			set => SetValue(PopupPickerStyleProperty, value);
		}

		/// <summary>Gets or sets what happens when the value is spun past a bound.</summary>
		public SpinWrapping SpinWrapping
		{
			get => (SpinWrapping)GetValue(SpinWrappingProperty);
			set => SetValue(SpinWrappingProperty, value);
		}

		/// <summary>Gets or sets the value; <c>null</c> when the box is empty.</summary>
		public T? Value
		{
			get => (T?)GetValue(ValueProperty);
			set => SetValue(ValueProperty, value);
		}

		/// <summary>Returns the text of the value in the format.</summary>
		protected abstract string ConvertToString(T? value, string format);

		/// <summary>Reads text in the format as a value; empty text is a <c>null</c> value.</summary>
		protected abstract bool TryConvertFromString(string text, string format, out T? value);

		/// <summary>Returns the value limited to <paramref name="minimum"/> through <paramref name="maximum"/>.</summary>
		protected abstract T Coerce(T value, T? minimum, T? maximum);

		/// <summary>Returns the value after one spin step of the kind.</summary>
		protected abstract T Spin(T value, IncrementalChangeRequestKind kind);

		/// <summary>Reads the text into <see cref="Value"/>; returns false, changing nothing, when the text is not a value.</summary>
		public bool CommitText()
		{
			if (!this.TryConvertFromString(this.Text, this.Format, out var value))
				return false;
			if (value.HasValue)
				value = this.Coerce(value.Value, this.Minimum, this.Maximum);
			this.Value = value;
			this.UpdateText();
			return true;
		}

		/// <inheritdoc/>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.Key == Key.Enter && (this.CommitTriggers & PartEditBoxCommitTriggers.EnterKey) != 0)
			{
				this.CommitText();
				e.Handled = true;
			}
			else if (e.Key == Key.Up || e.Key == Key.Down)
			{
				var large = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
				var kind = (e.Key == Key.Up)
					? (large ? IncrementalChangeRequestKind.MultipleIncrease : IncrementalChangeRequestKind.Increase)
					: (large ? IncrementalChangeRequestKind.MultipleDecrease : IncrementalChangeRequestKind.Decrease);
				this.CommitText();
				if (this.Value.HasValue)
					this.Value = this.Coerce(this.Spin(this.Value.Value, kind), this.Minimum, this.Maximum);
				e.Handled = true;
			}

			if (!e.Handled)
				base.OnKeyDown(e);
		}

		/// <inheritdoc/>
		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnLostKeyboardFocus(e);
			if ((this.CommitTriggers & PartEditBoxCommitTriggers.LostFocus) == 0)
				return;
			if (!this.CommitText() && !this.KeepTextOnFocusLost)
				this.UpdateText();
		}

		/// <inheritdoc/>
		protected override void OnTextChanged(TextChangedEventArgs e)
		{
			base.OnTextChanged(e);
			// Typed text is read into the value as it changes; the text itself is left as typed.
			if (this.isUpdatingText || (this.CommitTriggers & PartEditBoxCommitTriggers.Change) == 0)
				return;
			if (!this.TryConvertFromString(this.Text, this.Format, out var value))
				return;
			if (value.HasValue)
				value = this.Coerce(value.Value, this.Minimum, this.Maximum);
			this.isUpdatingText = true;
			try
			{
				this.Value = value;
			}
			finally
			{
				this.isUpdatingText = false;
			}
		}

		/// <summary>Gets the culture the text is read and written in.</summary>
		protected CultureInfo Culture => CultureInfo.CurrentCulture;

		private void UpdateText()
		{
			if (this.isUpdatingText)
				return;
			this.isUpdatingText = true;
			try
			{
				this.Text = this.ConvertToString(this.Value, this.Format) ?? string.Empty;
			}
			finally
			{
				this.isUpdatingText = false;
			}
		}

		private static void OnValuePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var box = (PartEditBoxBase<T>)obj;
			box.UpdateText();
			box.RaiseEvent(new PropertyChangedRoutedEventArgs<T?>(ValueChangedEvent, (T?)e.OldValue, (T?)e.NewValue, box));
		}

		private static void OnRangePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var box = (PartEditBoxBase<T>)obj;
			if (box.Value.HasValue)
			{
				var coerced = box.Coerce(box.Value.Value, box.Minimum, box.Maximum);
				if (!coerced.Equals(box.Value.Value))
					box.Value = coerced;
			}
		}

		private static void OnFormatPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			((PartEditBoxBase<T>)obj).UpdateText();
		}
	}
}
