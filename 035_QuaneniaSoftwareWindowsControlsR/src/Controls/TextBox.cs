using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Input;

#nullable enable

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls
{
	/// <summary>
	/// Represents a text box for a <see cref="Ribbon"/> control.
	/// </summary>
	public class TextBox : Primitives.TextBoxBase
	{
        private object? defaultCommandParameter;
        private string? originalText;

		/// <summary>
		/// Initializes static members of the <see cref="TextBox"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static TextBox()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBox), new FrameworkPropertyMetadata(typeof(TextBox)));
            UI.CloneService.CanCloneToQuickAccessToolBarProperty.OverrideMetadata(typeof(TextBox), new FrameworkPropertyMetadata(true));
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBox"/> class.
        /// </summary>
		public TextBox()
		{
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBox"/> class.
        /// </summary>
        /// <param name="command">
        /// The command to listen to for state changes. The default is <c>null</c> (Nothing in Visual Basic).
        /// </param>
        public TextBox(System.Windows.Input.ICommand? command) : this()
        {
            this.Command = command;
        }

        /// <summary>
        /// Coerces the <see cref="QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives.ICommandSource.CommandParameter"/> dependency property.
        /// </summary>
        /// <param name="obj">A <see cref="DependencyObject"/> that fired the event.</param>
        /// <param name="value">The value to coerce.</param>
        /// <returns>The coerced value.</returns>
        protected override object? CoerceCommandParameter(DependencyObject obj, object? value)
        {
            if (value != null)
            {
                return value;
            }

            if (this.Command == null)
            {
                return value;
            }

            // When a command is set and no parameter is given, a single value parameter is created
            // once and reused, so the text can travel to the command and back.
            if (this.defaultCommandParameter == null)
            {
                this.defaultCommandParameter = new Input.StringValueCommandParameter();
            }

            return this.defaultCommandParameter;
        }

        /// <summary>
        /// Called when the <see cref="QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives.ButtonBase.Click"/> event occurs.
        /// </summary>
        /// <param name="e">An <see cref="QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives.ExecuteRoutedEventArgs"/> object.</param>
        protected override void OnClick(QuaneniaSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // The typed text is placed in the parameter before the command runs. UpdatedValue
            // starts equal to it, so a handler that changes nothing does not alter the text.
            Input.IValueCommandParameter? parameter = this.CommandParameter as Input.IValueCommandParameter;
            if (parameter != null)
            {
                parameter.Value = this.Text;
                parameter.UpdatedValue = parameter.Value;
            }

            base.OnClick(e);

            // Once the command has run, focus is given back so typing does not stay in the ribbon.
            // That blur may start OnLostKeyboardFocus, but originalText already matches, so no
            // second click follows.
            if (this.IsKeyboardFocusWithin)
            {
                Ribbon.BlurFocus(this, false);
            }
        }

        /// <summary>
        /// Called before the <see cref="IInputElement.GotKeyboardFocus"/> event occurs.
        /// </summary>
        /// <param name="e">A <see cref="KeyboardFocusChangedEventArgs"/> object.</param>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            // Baseline that Escape returns to and that focus loss compares against.
            this.originalText = this.Text;
        }

        /// <summary>
        /// Called when the <see cref="UIElement.KeyDown"/> event occurs.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> that contains information about an event.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e is null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            base.OnKeyDown(e);

            if (e.Handled)
            {
                return;
            }

            switch (e.Key)
            {
                case Key.Enter:
                    // Execute the command when Enter is pressed...

                    this.originalText = this.Text;
                    this.RaiseClickEvent(new QuaneniaSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs(QuaneniaSoftware.Windows.Controls.Ribbon.Controls.ExecuteReason.Keyboard));
                    break;
                case Key.Escape:
                    // Revert the value back to what it was when focus was received...

                    if (this.originalText != this.Text)
                    {
                        this.Text = this.originalText;
                        this.SelectAll();
                        e.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Called before the <see cref="IInputElement.LostKeyboardFocus"/> event occurs.
        /// </summary>
        /// <param name="e">A <see cref="KeyboardFocusChangedEventArgs"/> object.</param>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);

            // Execute the command if the text is different than when focus was received...

            if (this.originalText != this.Text)
            {
                this.originalText = this.Text;
                this.RaiseClickEvent(new QuaneniaSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs(QuaneniaSoftware.Windows.Controls.Ribbon.Controls.ExecuteReason.LostKeyboardFocus));
            }
        }

        /// <summary>
        /// Sets the text without raising a TextChanged event.
        /// </summary>
        /// <param name="text">The value to set.</param>
        protected internal override void SetText(string? text)
        {
            base.SetText(text);

            // Execute the command if the text changed without it being typed...

            if (this.originalText != this.Text)
            {
                this.originalText = this.Text;
                this.RaiseClickEvent(new QuaneniaSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs(QuaneniaSoftware.Windows.Controls.Ribbon.Controls.ExecuteReason.Keyboard));
            }
        }

        /// <summary>
        /// Updates whether the control can execute the command.
        /// </summary>
        protected override void UpdateCanExecute()
        {
            if (this.Command != null)
            {
                this.IsEnabled = Input.RibbonCommand.CanExecuteCommandSource(this);
            }

            // If a ValueCommand is handled, set the text to match...
            Input.IValueCommandParameter? parameter = this.CommandParameter as Input.IValueCommandParameter;
            // A command handler that marked the value as handled pushes UpdatedValue back into the
            // text. Handled is then reset so the same update is not applied again on the next
            // refresh.
            if ((parameter != null) && (parameter.Handled))
            {
                // A null UpdatedValue turns into an empty string.
                this.Text = Convert.ToString(parameter.UpdatedValue, CultureInfo.CurrentCulture);
                parameter.Handled = false;
            }
        }
    }
}
