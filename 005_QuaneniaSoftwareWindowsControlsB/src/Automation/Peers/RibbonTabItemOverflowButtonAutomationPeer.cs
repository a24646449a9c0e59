using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Threading;

using QuaneniaSoftware.Windows.Controls.Bars.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers
{
	/// <summary>
	/// Represents the user interface (UI) item that corresponds to the <see cref="RibbonTabItemOverflowButton"/> control for UI Automation.
	/// </summary>
	public class RibbonTabItemOverflowButtonAutomationPeer : BarPopupButtonBaseAutomationPeer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonTabItemOverflowButtonAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The element associated with this automation peer.</param>
		public RibbonTabItemOverflowButtonAutomationPeer(RibbonTabItemOverflowButton owner) : base(owner) { }

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() => "ribbon tab overflow button";
	}
}
