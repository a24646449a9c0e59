using System.Windows.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers {

	/// <summary>
	/// Exposes a <see cref="Backstage"/> to UI automation.
	/// </summary>
	public class BackstageAutomationPeer : TabControlAutomationPeer {

		/// <summary>Initializes a peer of the owner.</summary>
		public BackstageAutomationPeer(Backstage owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Tab;

		/// <inheritdoc/>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;
	}
}
