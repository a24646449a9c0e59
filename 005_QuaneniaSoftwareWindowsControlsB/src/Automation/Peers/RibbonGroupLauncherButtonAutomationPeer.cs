using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers {
	/// <summary>
	/// Exposes <see cref="RibbonGroupLauncherButton"/> types to UI automation.
	/// </summary>
	public class RibbonGroupLauncherButtonAutomationPeer : ButtonAutomationPeer {
		/// <summary>
		/// Initializes a new instance of the RibbonGroupLauncherButtonAutomationPeer class.
		/// </summary>
		public RibbonGroupLauncherButtonAutomationPeer(RibbonGroupLauncherButton owner) : base (owner) {}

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
			// This is a fixed English caption; the control type is left to ButtonAutomationPeer.
			return "ribbon group launcher button";
		}
	}
}
