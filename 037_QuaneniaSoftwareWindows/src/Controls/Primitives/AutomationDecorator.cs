namespace QuaneniaSoftware.Windows.Controls.Primitives {
	using QuaneniaSoftware.Windows.Controls.Automation.Peers;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Automation;
	using System.Windows.Automation.Peers;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using QuaneniaSoftware.Windows;
	using QuaneniaSoftware.Windows.Data;
	using QuaneniaSoftware.Windows.Extensions;

	/// <summary>
	/// Represents a control that recognizes child elements, but does not use the <see cref="ItemContainerGenerator"/> of a container element.
	/// </summary>
	[ToolboxItem(false)]
	public class AutomationDecorator : Decorator {
		/// <summary>
		/// Identifies the <see cref="AreChildrenIncluded"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AreChildrenIncludedProperty = DependencyProperty.Register(nameof(AreChildrenIncluded), typeof(bool), typeof(AutomationDecorator), new FrameworkPropertyMetadata(true, OnAreChildrenIncludedPropertyValueChanged));
		/// <summary>
		/// Identifies the <see cref="ControlType"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ControlTypeProperty = DependencyProperty.Register(nameof(ControlType), typeof(AutomationControlType), typeof(AutomationDecorator), new FrameworkPropertyMetadata(AutomationControlType.Pane, OnControlTypePropertyValueChanged));

		/// <summary>
		/// Invalidating makes the peer update on its next pass, so changes to child inclusion reach
		/// automation clients. With no peer yet, nothing needs doing.
		/// </summary>
		private static void OnAreChildrenIncludedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			if (UIElementAutomationPeer.FromElement((AutomationDecorator)obj) is AutomationDecoratorAutomationPeer peer)
				peer.InvalidatePeer();
		}

		/// <summary>
		/// A control-type change raises a property-changed event carrying the old and new values,
		/// so listening clients hear of it directly. The peer is also invalidated so it updates
		/// on its next pass.
		/// </summary>
		private static void OnControlTypePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			if (UIElementAutomationPeer.FromElement((AutomationDecorator)obj) is AutomationDecoratorAutomationPeer peer) {
				peer.RaisePropertyChangedEvent(AutomationElementIdentifiers.ControlTypeProperty,
					global::System.Windows.Automation.ControlType.Button.Id + (int)(AutomationControlType)e.OldValue,
					global::System.Windows.Automation.ControlType.Button.Id + (int)(AutomationControlType)e.NewValue);
				peer.InvalidatePeer();
			}
		}

		/// <summary>
		/// Gets or sets whether the child elements are included in the automation tree.
		/// </summary>
		/// <value>
		/// <see langword="true"/> if the child elements are included in the automation tree; otherwise, <see langword="false"/>.
		/// </value>
		public bool AreChildrenIncluded {
			// Defaults to true.
			get { return (bool)GetValue(AreChildrenIncludedProperty); }
			set { SetValue(AreChildrenIncludedProperty, value); }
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
		/// Creates a UI automation peer for this instance.
		/// </summary>
		/// <returns>The automation peer.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			// Both change handlers act only on a peer of this type.
			return new AutomationDecoratorAutomationPeer(this);
		}
	}
}
