/*
 * Exposes a HueRing to UI Automation as a Pane named by the owner's runtime type, with "hue ring"
 * as its localized control type.
 */
using System.Windows.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Editors.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Editors.Automation.Peers {
	public class HueRingAutomationPeer : FrameworkElementAutomationPeer {
		public HueRingAutomationPeer(HueRing owner) : base(owner) { }

		protected override AutomationControlType GetAutomationControlTypeCore() {
			return AutomationControlType.Pane;
		}

		protected override string GetClassNameCore() {
			// A control derived from the owner reports its own type name here.
			return Owner.GetType().Name;
		}

		protected override string GetLocalizedControlTypeCore() {
			return "hue ring";
		}
	}
}
