using System.Windows.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers {

	/// <summary>
	/// Exposes a <see cref="ItemsControlBase"/> to UI automation.
	/// </summary>
	public class RibbonItemsControlAutomationPeer : FrameworkElementAutomationPeer {

		/// <summary>Initializes a peer of the owner.</summary>
		public RibbonItemsControlAutomationPeer(ItemsControlBase owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Group;

		/// <inheritdoc/>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;

		/// <inheritdoc/>
		protected override string GetNameCore() {
			string name = base.GetNameCore();
			return string.IsNullOrEmpty(name) ? (QuaneniaSoftware.Windows.Controls.Ribbon.UI.RibbonControlService.GetLabel(this.Owner) ?? string.Empty) : name;
		}
	}
}
