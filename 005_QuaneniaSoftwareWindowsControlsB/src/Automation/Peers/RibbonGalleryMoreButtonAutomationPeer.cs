using Automation = System.Windows.Automation;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers {
/// <summary>
/// Exposes <see cref="RibbonGalleryMoreButton"/> types to UI automation.
/// </summary>
	public class RibbonGalleryMoreButtonAutomationPeer : BarPopupButtonBaseAutomationPeer {
		/// <summary>
		/// Initializes a new instance of the RibbonGalleryMoreButtonAutomationPeer class.
		/// </summary>
		public RibbonGalleryMoreButtonAutomationPeer(QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonGalleryMoreButton owner) : base (owner) {}
		
		/// <summary>
		/// Gets the localized control type for the associated element.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			// This is a fixed English caption, and all other automation properties are left to
			// BarPopupButtonBaseAutomationPeer. The gallery lists this peer only while the button
			// is visible.
			return "ribbon gallery more button";
		}
	}
}
