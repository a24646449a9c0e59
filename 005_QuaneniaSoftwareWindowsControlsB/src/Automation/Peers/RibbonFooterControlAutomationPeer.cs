using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using System.Windows;
using System.Windows.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers {
	/// <summary>
	/// Exposes <see cref="RibbonFooterControl"/> types to UI automation.
	/// </summary>
	public class RibbonFooterControlAutomationPeer : FrameworkElementAutomationPeer {
		/// <summary>
		/// Initializes a new instance of the RibbonFooterControlAutomationPeer class.
		/// </summary>
		public RibbonFooterControlAutomationPeer(RibbonFooterControl owner) : base (owner) {}

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The <see cref="AutomationControlType"/>.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() {
			// This peer is reported as a Pane, a container, rather than as a control users act on
			// directly.
			return AutomationControlType.Pane;
		}

		/// <summary>
		/// Gets the name of the class element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The name of the class element that is associated with the UI Automation peer.</returns>
		protected override string GetClassNameCore() {
			// This uses the runtime type, so a subclass reports its own class name.
			return this.Owner.GetType().Name;
		}

		/// <summary>
		/// Gets the localized control type for the associated element.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			// This is a fixed English caption.
			return "ribbon footer";
		}
	}
}
