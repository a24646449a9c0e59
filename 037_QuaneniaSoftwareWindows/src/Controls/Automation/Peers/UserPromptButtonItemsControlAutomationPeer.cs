using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers {
	/// <summary>
	/// Represents a UI Automation peer for the <see cref="UserPromptButtonItemsControl"/> class.
	/// </summary>
	public class UserPromptButtonItemsControlAutomationPeer : ItemsControlAutomationPeer {

		/// <summary>
		/// Creates a new instance of the <see cref="UserPromptButtonItemsControlAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="UserPromptButtonItemsControl"/> that is associated with this peer.</param>
		public UserPromptButtonItemsControlAutomationPeer(UserPromptButtonItemsControl owner) : base(owner) { }

		/// <summary>
		/// When overridden in a derived class, is called by <see cref="M:System.Windows.Automation.Peers.ItemsControlAutomationPeer.ItemPeerArrangeCompleted"/> and creates the automation peer for the provided data item.
		/// </summary>
		/// <param name="item">The item/data to create the automation peer for.</param>
		/// <returns>The automation peer for the data item.</returns>
		protected override ItemAutomationPeer CreateItemAutomationPeer(object item) {
			// Each item gets a peer that takes its type and names from the peer of its item
			// container.
			return new UserPromptButtonItemsControlItemAutomationPeer(item, this);
		}

		/// <summary>
		/// Gets the class name.
		/// </summary>
		/// <returns>A string that contains the class name.</returns>
		protected override string GetClassNameCore() {
			// Runtime type name, so a derived control reports its own class.
			return Owner.GetType().Name;
		}

		/// <summary>
		/// Gets the localized control type.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			// Names the group as a whole; each item is announced separately by its own peer.
			return "buttons";
		}
	}
}
