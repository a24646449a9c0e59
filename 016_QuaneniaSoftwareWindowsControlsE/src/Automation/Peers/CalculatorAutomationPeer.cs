/*
 * Exposes a Calculator to UI Automation as a Custom control named by the owner's runtime type,
 * with "calculator" as its localized control type.
 */
using System.Windows.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Editors;

namespace QuaneniaSoftware.Windows.Controls.Editors.Automation.Peers {
	public class CalculatorAutomationPeer : FrameworkElementAutomationPeer {
		public CalculatorAutomationPeer(Calculator owner) : base(owner) { }

		protected override AutomationControlType GetAutomationControlTypeCore() {
			return AutomationControlType.Custom;
		}

		protected override string GetClassNameCore() {
			// A control derived from the owner reports its own type name here.
			return Owner.GetType().Name;
		}

		protected override string GetLocalizedControlTypeCore() {
			return "calculator";
		}
	}
}
