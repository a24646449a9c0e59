using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers {
	/// <summary>
	/// Represents a UI Automation peer for the <see cref="UserPromptButtonItemsControl"/> class items.
	/// </summary>
	public class UserPromptButtonItemsControlItemAutomationPeer : ItemAutomationPeer {

		/// <summary>
		/// Creates a new instance of the <see cref="UserPromptButtonItemsControlItemAutomationPeer"/> class.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="itemsControlAutomationPeer">The <see cref="ItemsControlAutomationPeer"/>.</param>
		public UserPromptButtonItemsControlItemAutomationPeer(object item, UserPromptButtonItemsControlAutomationPeer itemsControlAutomationPeer) : base(item, itemsControlAutomationPeer) { }

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The <see cref="AutomationControlType"/> enumeration value that corresponds to the most common case of the <see cref="UserPromptButtonItemsControl"/>.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() {
			// The type is taken from the peer of the item's container through the helper, so each
			// item reports as whatever its container is.
			return this.GetItemContainerPeerMethodResult<AutomationControlType>((p) => p.GetAutomationControlType());
		}

		/// <summary>
		/// Gets the class name.
		/// </summary>
		/// <returns>A string that contains the class name.</returns>
		protected override string GetClassNameCore() {
			// Falls back to the name of Control when the helper yields null.
			return this.GetItemContainerPeerMethodStringResult((p) => p.GetClassName()) ?? typeof(Control).Name;
		}

		/// <summary>
		/// Gets the localized control type.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			// Falls back to "button" when the helper yields null, so items are still announced as
			// buttons.
			return this.GetItemContainerPeerMethodStringResult((p) => p.GetLocalizedControlType()) ?? "button";
		}
	}
}
