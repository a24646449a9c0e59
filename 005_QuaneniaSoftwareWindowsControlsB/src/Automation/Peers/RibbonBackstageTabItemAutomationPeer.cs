using System.Collections.Generic;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using System.Windows.Automation.Peers;
using System.Windows.Automation;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers {
	/// <summary>
	/// Exposes <see cref="RibbonBackstageTabItem"/> types to UI automation.
	/// </summary>
	public class RibbonBackstageTabItemAutomationPeer : TabItemWrapperAutomationPeer {
		/// <summary>
		/// Initializes a new instance of the RibbonBackstageTabItemAutomationPeer class.
		/// </summary>
		public RibbonBackstageTabItemAutomationPeer(RibbonBackstageTabItem owner) : base (owner) {}

		/// <summary>
		/// Gets the collection of child elements of the <see cref="AutomationPeer"/> that is associated with this <see cref="RibbonBackstageTabItemAutomationPeer"/>.
		/// </summary>
		/// <returns>A list of child elements.</returns>
		/// <remarks>
		/// <para>The method is called by WPF UI automation. Do not call it directly in your code.</para>
		/// </remarks>
		protected override List<AutomationPeer> GetChildrenCore() {
			// Returning null reports no child elements for the tab, whatever content it holds.
			return null;
		}

		/// <summary>
		/// Gets the name of the class element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The name of the class element that is associated with the UI Automation peer.</returns>
		protected override string GetClassNameCore() {
			// This uses the runtime type, so a subclass of RibbonBackstageTabItem reports its own
			// class name.
			return this.Owner.GetType().Name;
		}

		/// <summary>
		/// Gets the localized control type for the associated element.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			// This is a fixed English caption; it is not looked up from resources.
			return "ribbon backstage tab";
		}
	}
}
