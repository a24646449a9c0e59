using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Data;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>A button of a ribbon or toolbar with two parts: the button part runs its command, the indicator part opens a menu of its items.</summary>
	public class BarSplitButton : BarPopupButton, ICommandSource {

		/// <summary>Identifies the <see cref="Click"/> routed event.</summary>
		public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(nameof(Click), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(BarSplitButton));

		/// <summary>Identifies the <see cref="Command"/> dependency property.</summary>
		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(BarSplitButton), new FrameworkPropertyMetadata(null, OnCommandPropertyValueChanged));

		/// <summary>Identifies the <see cref="CommandParameter"/> dependency property.</summary>
		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(BarSplitButton), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the <see cref="CommandTarget"/> dependency property.</summary>
		public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register(nameof(CommandTarget), typeof(IInputElement), typeof(BarSplitButton), new FrameworkPropertyMetadata(null));

		static BarSplitButton() {
			ScreenTipService.ConfigureScreenTipProperties<BarSplitButton>(null, true);
		}

		/// <summary>Initializes a new instance of the <see cref="BarSplitButton"/> class.</summary>
		public BarSplitButton() {
			this.DefaultStyleKey = typeof(BarSplitButton);
		}

		/// <summary>Occurs when the button part is clicked.</summary>
		public event RoutedEventHandler Click {
			add => this.AddHandler(ClickEvent, value);
			remove => this.RemoveHandler(ClickEvent, value);
		}

		/// <summary>Gets or sets the command of the button part.</summary>
		public ICommand Command {
			get => (ICommand)this.GetValue(CommandProperty);
			set => this.SetValue(CommandProperty, value);
		}

		/// <summary>Gets or sets the parameter of the command.</summary>
		public object CommandParameter {
			get => this.GetValue(CommandParameterProperty);
			set => this.SetValue(CommandParameterProperty, value);
		}

		/// <summary>Gets or sets the element the command is routed from.</summary>
		public IInputElement CommandTarget {
			get => (IInputElement)this.GetValue(CommandTargetProperty);
			set => this.SetValue(CommandTargetProperty, value);
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new BarPopupButtonAutomationPeer(this);

		/// <summary>Runs the button part: raises <see cref="Click"/> and executes the command.</summary>
		protected virtual void OnClick() {
			this.RaiseEvent(new RoutedEventArgs(ClickEvent, this));
			CommandHelper.Invoke(this.CommandTarget ?? this, this.Command, this.CommandParameter, CommandOperation.Execute);
		}

		/// <inheritdoc/>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e) {
			// A release over the button part (outside the indicator area) clicks it.
			if (!e.Handled && this.IsEnabled && !this.IsPopupOpen && (this.IndicatorArea != null) && this.IsMouseOverElement(e) && !this.IndicatorArea.IsMouseOverElement(e)) {
				this.OnClick();
				e.Handled = true;
			}
			base.OnMouseLeftButtonUp(e);
		}

		/// <inheritdoc/>
		protected override void OnKeyDown(KeyEventArgs e) {
			if (!e.Handled && !this.IsPopupOpen && (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Space) && (Keyboard.Modifiers == ModifierKeys.None)) {
				this.OnClick();
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}

		private static void OnCommandPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// A label and key tip made from the command follow a new command.
			BarControlService.RequestCoerceLabelPropertyValue(obj);
			KeyTipService.RequestCoerceKeyTipTextPropertyValue(obj);
		}
	}

	/// <summary>A split button whose button part toggles a checked state.</summary>
	public class BarSplitToggleButton : BarSplitButton {

		/// <summary>Identifies the <see cref="IsChecked"/> dependency property.</summary>
		public static readonly DependencyProperty IsCheckedProperty = BarControlService.IsCheckedProperty.AddOwner(typeof(BarSplitToggleButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		/// <summary>Initializes a new instance of the <see cref="BarSplitToggleButton"/> class.</summary>
		public BarSplitToggleButton() {
			this.DefaultStyleKey = typeof(BarSplitToggleButton);
		}

		/// <summary>Gets or sets whether the button is checked.</summary>
		public bool IsChecked {
			get => (bool)this.GetValue(IsCheckedProperty);
			set => this.SetValue(IsCheckedProperty, value);
		}

		/// <inheritdoc/>
		protected override void OnClick() {
			// A one-way binding owns the state; any other flips on click before the command runs.
			if (this.GetBindingExpression(IsCheckedProperty)?.ParentBinding?.Mode != BindingMode.OneWay)
				this.IsChecked = !this.IsChecked;
			base.OnClick();
		}
	}
}
