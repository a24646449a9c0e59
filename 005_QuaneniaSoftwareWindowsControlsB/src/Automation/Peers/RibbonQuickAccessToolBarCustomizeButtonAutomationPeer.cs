using Automation = System.Windows.Automation;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers {
/// <summary>
/// Exposes <see cref="RibbonQuickAccessToolBarCustomizeButton"/> types to UI automation.
/// </summary>
	public class RibbonQuickAccessToolBarCustomizeButtonAutomationPeer : BarPopupButtonBaseAutomationPeer {
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonQuickAccessToolBarCustomizeButtonAutomationPeer"/> class.
		/// </summary>
		public RibbonQuickAccessToolBarCustomizeButtonAutomationPeer(QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarCustomizeButton owner) : base (owner) {}
		
		/// <summary>
		/// Gets the localized control type for the associated element.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			// This is a fixed caption with no "ribbon" prefix. The toolbar peer removes this peer
			// while the customize button is hidden or disabled.
			return "customize button";
		}
	}
}
