using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers {
	/// <summary>
	/// Represents a UI Automation peer for the <see cref="Card"/> class.
	/// </summary>
	public class CardAutomationPeer : ButtonAutomationPeer {

		/// <summary>
		/// Creates a new instance of the <see cref="CardAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="Card"/> that is associated with this peer.</param>
		public CardAutomationPeer(Card owner) : base(owner) { }

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The <see cref="AutomationControlType"/> enumeration value that corresponds to the most common case of the <see cref="Card"/>.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() {
			// Invoke support still comes from ButtonAutomationPeer, but the card is reported as a
			// Group rather than a Button.
			return AutomationControlType.Group;
		}

		/// <summary>
		/// Gets the localized control type.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			// Replaces the button name the base peer would announce.
			return "card";
		}
	}
}
