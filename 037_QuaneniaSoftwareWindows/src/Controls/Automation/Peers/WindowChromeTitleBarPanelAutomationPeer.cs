using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers {
	/// <summary>
	/// Represents a UI Automation peer for the <see cref="WindowChromeTitleBarPanel"/> class.
	/// </summary>
	/// <preliminary/>
	internal class WindowChromeTitleBarPanelAutomationPeer : FrameworkElementAutomationPeer {

		/// <summary>
		/// Creates a new instance of the <see cref="WindowChromeTitleBarPanelAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="QuaneniaSoftware.Windows.Controls.Primitives.WindowChromeTitleBarPanel"/> that is associated with this peer.</param>
		public WindowChromeTitleBarPanelAutomationPeer(QuaneniaSoftware.Windows.Controls.Primitives.WindowChromeTitleBarPanel owner) : base(owner) { }

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The <see cref="AutomationControlType"/> enumeration value that corresponds to the most common case of the <see cref="WindowChromeTitleBarPanel"/>.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() {
			// TitleBar lets assistive tools treat this panel as the window's title bar.
			return AutomationControlType.TitleBar;
		}

		/// <summary>
		/// Gets the class name.
		/// </summary>
		/// <returns>A string that contains the class name.</returns>
		protected override string GetClassNameCore() {
			// Runtime type name, so a derived panel reports its own class.
			return Owner.GetType().Name;
		}
	}
}
