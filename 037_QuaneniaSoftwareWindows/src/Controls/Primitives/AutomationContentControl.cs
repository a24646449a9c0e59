namespace QuaneniaSoftware.Windows.Controls.Primitives {
	using QuaneniaSoftware.Windows.Controls.Automation.Peers;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Automation.Peers;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using QuaneniaSoftware.Windows;
	using QuaneniaSoftware.Windows.Data;
	using QuaneniaSoftware.Windows.Extensions;

	/// <summary>
	/// Represents a control that customizes UI automation peers.
	/// </summary>
	[ToolboxItem(false)]
	public class AutomationContentControl : ContentControl {
		/// <summary>
		/// Identifies the <see cref="ControlType"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ControlTypeProperty = DependencyProperty.Register(nameof(ControlType), typeof(AutomationControlType), typeof(AutomationContentControl), new FrameworkPropertyMetadata(AutomationControlType.Pane, OnControlTypePropertyValueChanged));

		/// <summary>
		/// A peer exists only once automation has asked for one. With no peer there is nothing to
		/// refresh, and the new value is seen whenever a peer is later made.
		/// </summary>
		private static void OnControlTypePropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (UIElementAutomationPeer.FromElement((AutomationContentControl)d) is AutomationContentControlAutomationPeer peer)
				peer.InvalidatePeer();
		}

		/// <summary>
		/// Gets or sets the control type for the <see cref="AutomationPeer"/>.
		/// </summary>
		/// <value>The control type for the <see cref="AutomationPeer"/>.</value>
		/// <remarks>
		/// If you do not specify a value for this property, the default value is <see cref="AutomationControlType.Pane"/>.
		/// </remarks>
		public AutomationControlType ControlType {
			get { return (AutomationControlType)GetValue(ControlTypeProperty); }
			set { SetValue(ControlTypeProperty, value); }
		}

		/// <summary>
		/// Creates the <see cref="AutomationContentControlAutomationPeer"/> for this control.
		/// </summary>
		/// <returns>The new <see cref="AutomationContentControlAutomationPeer"/>.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			// Only this peer type is refreshed by the ControlType change handler above.
			return new AutomationContentControlAutomationPeer(this);
		}
	}
}
