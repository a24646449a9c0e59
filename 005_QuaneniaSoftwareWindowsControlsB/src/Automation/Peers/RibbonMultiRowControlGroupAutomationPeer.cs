using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using System.Windows;
using System.Windows.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers {
	/// <summary>
	/// Exposes <see cref="RibbonMultiRowControlGroup"/> types to UI automation.
	/// </summary>
	public class RibbonMultiRowControlGroupAutomationPeer : FrameworkElementAutomationPeer {
		/// <summary>
		/// Initializes a new instance of the RibbonMultiRowControlGroupAutomationPeer class.
		/// </summary>
		public RibbonMultiRowControlGroupAutomationPeer(RibbonMultiRowControlGroup owner) : base (owner) {}

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The <see cref="AutomationControlType"/>.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() {
			// This peer is reported as a Group. RibbonGroupAutomationPeer removes it and lists its
			// children in its place, and the collapsed-button popup walk skips this element.
			return AutomationControlType.Group;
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
			return "ribbon multi-row control group";
		}

		/// <summary>
		/// Gets the name of the associated element.
		/// </summary>
		/// <returns>Always <see langword="null" />.</returns>
		protected override string GetNameCore() {
			// No name is given, so the group adds no label of its own.
			return null;
		}
	}
}
