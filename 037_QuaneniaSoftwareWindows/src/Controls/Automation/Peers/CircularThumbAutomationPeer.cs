using System.Windows;
using System.Windows.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers {
	/// <summary>
	/// Represents a UI Automation peer for the <see cref="CircularThumb"/> class.
	/// </summary>

	public class CircularThumbAutomationPeer : FrameworkElementAutomationPeer {

		/// <summary>
		/// Creates a new instance of the <see cref="CircularThumbAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="CircularThumb"/> that is associated with this peer.</param>
		public CircularThumbAutomationPeer(Primitives.CircularThumb owner) : base(owner) { }

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The <see cref="AutomationControlType"/> enumeration value that corresponds to the most common case of the <see cref="CircularThumb"/>.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() {
			// Thumb is the type for a drag handle. The localized name below distinguishes this one
			// from a plain thumb.
			return AutomationControlType.Thumb;
		}

		/// <summary>
		/// Gets the class name.
		/// </summary>
		/// <returns>A string that contains the class name.</returns>
		protected override string GetClassNameCore() {
			// Runtime type name, so a derived thumb reports its own class.
			return Owner.GetType().Name;
		}

		/// <summary>
		/// Gets the localized control type.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			// Announced in place of the default name for Thumb.
			return "circular thumb";
		}
	}
}
