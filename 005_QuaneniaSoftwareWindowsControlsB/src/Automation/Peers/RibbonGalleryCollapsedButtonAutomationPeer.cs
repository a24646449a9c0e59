using Automation = System.Windows.Automation;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers {
/// <summary>
/// Exposes <see cref="RibbonGalleryCollapsedButton"/> types to UI automation.
/// </summary>
	public class RibbonGalleryCollapsedButtonAutomationPeer : BarPopupButtonAutomationPeer {
		/// <summary>
		/// Initializes a new instance of the RibbonGalleryCollapsedButtonAutomationPeer class.
		/// </summary>
		public RibbonGalleryCollapsedButtonAutomationPeer(QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonGalleryCollapsedButton owner) : base (owner) {}
		
		/// <summary>
		/// Gets the localized control type for the associated element.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			// This is a fixed English caption, and all other automation properties are left to
			// BarPopupButtonAutomationPeer. The gallery lists this peer only while the button is
			// visible.
			return "ribbon gallery collapsed button";
		}
	}
}
