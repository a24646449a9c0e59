using System.Windows;
using System.Windows.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers {
	/// <summary>
	/// Represents a UI Automation peer for the <see cref="WindowChromeShadow"/> class.
	/// </summary>
	internal class WindowChromeShadowAutomationPeer : WindowAutomationPeer {

		/// <summary>
		/// Creates a new instance of the <see cref="WindowChromeShadowAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="QuaneniaSoftware.Windows.Themes.WindowChromeShadow"/> that is associated with this peer.</param>
		public WindowChromeShadowAutomationPeer(QuaneniaSoftware.Windows.Themes.WindowChromeShadow owner) : base(owner) { }

		/// <summary>
		/// Gets a value that indicates whether the element content is understood by end users as interactive.
		/// </summary>
		/// <returns>true to indicate the element content is an element that contains data that is presented to the user; otherwise, false. The default is false.</returns>
		protected override bool IsContentElementCore() {
			// False here and in IsControlElementCore hides the shadow window from the content and
			// control views. Screen readers and UI tests skip it even though it is a separate
			// window.
			return false;
		}

		/// <summary>
		/// Gets a value that indicates whether the UI automation peer is understood by end users as interactive.
		/// </summary>
		/// <returns>true to indicate the element is providing content or is a control that is meant to be interpreted as a control by the user; otherwise, false.</returns>
		protected override bool IsControlElementCore() {
			return false;
		}
	}
}
