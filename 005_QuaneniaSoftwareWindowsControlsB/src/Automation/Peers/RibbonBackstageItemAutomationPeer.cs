using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using System.Windows;
using System.Windows.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers {
	/// <summary>
	/// Exposes <see cref="RibbonBackstageItem"/> types to UI automation.
	/// </summary>
	public class RibbonBackstageItemAutomationPeer : TabItemAutomationPeer {
		/// <summary>
		/// Initializes a new instance of the RibbonBackstageItemAutomationPeer class.
		/// </summary>
		public RibbonBackstageItemAutomationPeer(object item, RibbonBackstageAutomationPeer itemsControlAutomationPeer) : base (item, itemsControlAutomationPeer) {}

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The <see cref="AutomationControlType"/>.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() {
			// Each value here comes from the container-peer helper, which is passed the matching
			// getter of that peer. The control type has no fallback.
			return this.GetItemContainerPeerMethodResult<AutomationControlType>(p => p.GetAutomationControlType());
		}

		/// <summary>
		/// Gets the name of the class element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The name of the class element that is associated with the UI Automation peer.</returns>
		protected override string GetClassNameCore() {
			// When the helper yields null, the class name falls back to "Control" (the name of
			// System.Windows.Controls.Control), so this method never returns null.
			return this.GetItemContainerPeerMethodStringResult(p => p.GetClassName()) ?? typeof(System.Windows.Controls.Control).Name;
		}

		/// <summary>
		/// Gets the localized control type for the associated element.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			// This fallback caption is used when the helper yields null. It is a fixed English
			// string.
			return this.GetItemContainerPeerMethodStringResult(p => p.GetLocalizedControlType()) ?? "ribbon backstage item";
		}

		/// <summary>
		/// Gets the name of the associated element.
		/// </summary>
		/// <returns>The name of the associated element.</returns>
		protected override string GetNameCore() {
			// Unlike the class name and caption, the name has no fallback, so a null from the
			// helper passes straight through.
			return this.GetItemContainerPeerMethodStringResult(p => p.GetName());
		}
	}
}
