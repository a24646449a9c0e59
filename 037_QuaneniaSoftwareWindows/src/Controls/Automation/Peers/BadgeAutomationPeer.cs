using System.Windows;
using System.Windows.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers {
	/// <summary>
	/// Represents a UI Automation peer for the <see cref="Badge"/> class.
	/// </summary>

	public class BadgeAutomationPeer : FrameworkElementAutomationPeer {

		/// <summary>
		/// Creates a new instance of the <see cref="BadgeAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="Badge"/> that is associated with this peer.</param>
		public BadgeAutomationPeer(Badge owner) : base(owner) { }

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The <see cref="AutomationControlType"/> enumeration value that corresponds to the most common case of the <see cref="Badge"/>.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() {
			// Custom has no built-in spoken name, so the string from GetLocalizedControlTypeCore
			// below is what screen readers announce as the type.
			return AutomationControlType.Custom;
		}

		/// <summary>
		/// Gets the class name.
		/// </summary>
		/// <returns>A string that contains the class name.</returns>
		protected override string GetClassNameCore() {
			// Uses the runtime type, so subclasses such as NumericBadge report their own class
			// name without overriding this.
			return Owner.GetType().Name;
		}

		/// <summary>
		/// Gets the localized control type.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			return "badge";
		}

		/// <summary>
		/// Gets a value that indicates whether the element content is understood by end users as interactive.
		/// </summary>
		/// <returns>true to indicate the element content is an element that contains data that is presented to the user; otherwise, false. The default is false.</returns>
		protected override bool IsContentElementCore() {
			// False here and in IsControlElementCore keeps the badge out of the content and
			// control views of the automation tree. Only the raw view shows it, and
			// NumericBadgeAutomationPeer inherits this.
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
