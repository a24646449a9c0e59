using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {

	/// <summary>
	/// A ribbon button that opens its popup when pressed, and closes it when pressed again.
	/// </summary>
	public class PopupButton : PopupButtonBase {

		static PopupButton() {
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupButton), new FrameworkPropertyMetadata(typeof(PopupButton)));
			ButtonBase.ClickModeProperty.OverrideMetadata(typeof(PopupButton), new FrameworkPropertyMetadata(ClickMode.Press));
			CloneService.CanCloneToQuickAccessToolBarProperty.OverrideMetadata(typeof(PopupButton), new FrameworkPropertyMetadata(true));
		}

		/// <summary>Initializes a new instance.</summary>
		public PopupButton() { }

		/// <summary>Runs the command, then opens or closes the popup.</summary>
		protected override void OnClick(ExecuteRoutedEventArgs e) {
			base.OnClick(e);
			if (!this.IsPopupOpen)
				((IPopupAnchor)this).PopupOpenedWithMouse = (e != null) && (e.Reason == ExecuteReason.Mouse);
			this.IsPopupOpen = !this.IsPopupOpen;
		}

		/// <summary>Tells automation clients that the popup opened or closed.</summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if ((e.Property == PopupButtonBase.IsPopupOpenProperty) && (UIElementAutomationPeer.FromElement(this) is RibbonControlAutomationPeer peer))
				peer.RaiseExpandCollapseAutomationEvent((bool)e.OldValue, (bool)e.NewValue);
		}
	}
}
