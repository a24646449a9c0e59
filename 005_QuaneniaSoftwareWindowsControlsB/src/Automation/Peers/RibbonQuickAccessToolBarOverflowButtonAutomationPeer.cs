using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using Automation = System.Windows.Automation;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers {
/// <summary>
/// Exposes <see cref="QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarOverflowButton"/> types to UI automation.
/// </summary>
	public class RibbonQuickAccessToolBarOverflowButtonAutomationPeer : PopupButtonAutomationPeer {
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonQuickAccessToolBarOverflowButtonAutomationPeer"/> class.
		/// </summary>
		public RibbonQuickAccessToolBarOverflowButtonAutomationPeer(QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarOverflowButton owner) : base (owner) {}
		
		/// <summary>
		/// Gets the localized control type for the associated element.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			// This is a fixed English caption. RibbonQuickAccessToolBarAutomationPeer drops this
			// peer while the inline overflow button exists and is disabled.
			return "overflow button";
		}
	}
}
