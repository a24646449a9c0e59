using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using System.Windows.Automation.Peers;
using System.ComponentModel;
using System.Windows.Data;

namespace QuaneniaSoftware.Windows.Controls.Bars {
	/// <summary>
	/// Represents a <see cref="BarControl"/> that acts like a button and contains a <see cref="Boolean"/> state.
	/// </summary>
	public class BarToggleButton : BarButton {
		
		// The routed events
		public static readonly RoutedEvent IsCheckedChangedEvent                          = EventManager.RegisterRoutedEvent("IsCheckedChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(BarToggleButton));
		
		// The dependency properties
		public static readonly DependencyProperty IsCheckedProperty                       = BarControlService.IsCheckedProperty.AddOwner(typeof(BarToggleButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnIsCheckedPropertyValueChanged)));

		/// <summary>
		/// Initializes a new instance of the <see cref="BarToggleButton"/> class.
		/// </summary>
		public BarToggleButton() : base() { 
			DefaultStyleKey = typeof(BarToggleButton); 
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="IsChecked"/> property may be toggled by a click.
		/// </summary>
		private bool CanToggleIsChecked() {
			// Only a OneWay binding blocks the toggle. A WPF local set would replace that binding.
			// Two-way (the default here), OneTime, OneWayToSource and unbound values all flip on
			// click.
			if (this.GetBindingExpression(IsCheckedProperty)?.ParentBinding?.Mode == BindingMode.OneWay)
				return false;
			return true;
		}
    
		/// <summary>Called when the value of an <see cref="QuaneniaSoftware.Windows.Controls.Bars.BarToggleButton.IsChecked"/> property changes.</summary>
		private static void OnIsCheckedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			BarToggleButton control = (BarToggleButton)obj;
			// WPF calls this only when the effective value actually changes, so setting the same
			// value raises nothing. The automation event is sent only if a peer of this type
			// already exists for the control.
			control.RaiseIsCheckedChangedEvent();
			(UIElementAutomationPeer.FromElement(control) as BarToggleButtonAutomationPeer)?.RaiseToggleStatePropertyChangedAutomationEvent(control.IsChecked);
		}
		
		/// <summary>
		/// Raises the <see cref="BarToggleButton.IsCheckedChangedEvent"/> routed event.
		/// </summary>
		private void RaiseIsCheckedChangedEvent() {
			RoutedEventArgs e = new RoutedEventArgs(IsCheckedChangedEvent, this);
			// The virtual hook runs before the event bubbles, so subclasses see the change before
			// outside listeners.
			OnIsCheckedChanged(e);
			RaiseEvent(e);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control is checked.
		/// </summary>
		public bool IsChecked {
			get { return (bool)GetValue(IsCheckedProperty); }
			set { SetValue(IsCheckedProperty, value); }
		}
		
		/// <summary>
		/// Called when the <see cref="BarControl"/> is clicked.
		/// </summary>
		protected override void OnClick() {
			if (CanToggleIsChecked())
				OnToggle();
			// The state flips before the base click handling runs, so anything it triggers reads
			// the new IsChecked.
			base.OnClick();
		}

		/// <summary>
		/// Returns class-specific <see cref="AutomationPeer"/>.
		/// </summary>
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new BarToggleButtonAutomationPeer(this);
		}

		/// <summary>
		/// Called when the <see cref="BarToggleButton.IsChecked"/> property changes.
		/// </summary>
		/// <param name="e">A <see cref="RoutedEventArgs"/> that contains the event data.</param>
		protected virtual void OnIsCheckedChanged(RoutedEventArgs e) {
		}

		/// <summary>
		/// Called when the toggle button is toggled.
		/// </summary>
		protected internal virtual void OnToggle() {
			// Setting through the property runs the change callback and, when bound two-way,
			// updates the source.
			IsChecked = IsChecked ? false : true;
		}
		
		/// <summary>Occurs when the <see cref="IsChecked"/> property changes.</summary>
		[Description("Occurs when the IsChecked property changes.")]
		public event RoutedEventHandler IsCheckedChanged {
			add { this.AddHandler(BarToggleButton.IsCheckedChangedEvent, value); }
			remove { this.RemoveHandler(BarToggleButton.IsCheckedChangedEvent, value); }
		}
		
	}
}
