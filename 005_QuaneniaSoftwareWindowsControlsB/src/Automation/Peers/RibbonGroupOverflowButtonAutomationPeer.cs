using Automation = System.Windows.Automation;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers {
/// <summary>
/// Exposes <see cref="RibbonGroupOverflowButton"/> types to UI automation.
/// </summary>
	public class RibbonGroupOverflowButtonAutomationPeer : BarPopupButtonBaseAutomationPeer {
		/// <summary>
		/// Initializes a new instance of the RibbonGroupOverflowButtonAutomationPeer class.
		/// </summary>
		public RibbonGroupOverflowButtonAutomationPeer(QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonGroupOverflowButton owner) : base (owner) {}
		
		/// <summary>
		/// Gets the localized control type for the associated element.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			// This is a fixed English caption, and all other automation properties are left to
			// BarPopupButtonBaseAutomationPeer.
			return "ribbon group overflow button";
		}
	}
}
