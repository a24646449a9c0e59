using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers {
	/// <summary>
	/// Represents a UI Automation peer for the <see cref="InfoBar"/> class.
	/// </summary>
	public class InfoBarAutomationPeer : FrameworkElementAutomationPeer {

		/// <summary>
		/// Creates a new instance of the <see cref="InfoBarAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="InfoBar"/> that is associated with this peer.</param>
		public InfoBarAutomationPeer(InfoBar owner) : base(owner) { }

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The <see cref="AutomationControlType"/> enumeration value that corresponds to the most common case of the <see cref="InfoBar"/>.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() {
			// StatusBar groups the bar with other status regions for assistive tools. The spoken
			// type comes from the string below.
			return AutomationControlType.StatusBar;
		}

		/// <summary>
		/// Gets the class name.
		/// </summary>
		/// <returns>A string that contains the class name.</returns>
		protected override string GetClassNameCore() {
			// Runtime type name, so a derived info bar reports its own class.
			return Owner.GetType().Name;
		}

		/// <summary>
		/// Gets the localized control type.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			// Replaces the default status bar name.
			return "info bar";
		}
	}
}
