using System.Windows.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers {

	/// <summary>
	/// Exposes a <see cref="BackstageTab"/> to UI automation.
	/// </summary>
	public class BackstageTabAutomationPeer : FrameworkElementAutomationPeer {

		/// <summary>Initializes a peer of the owner.</summary>
		public BackstageTabAutomationPeer(BackstageTab owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.TabItem;

		/// <inheritdoc/>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;

		/// <inheritdoc/>
		protected override string GetNameCore() {
			string name = base.GetNameCore();
			return string.IsNullOrEmpty(name) ? (((BackstageTab)this.Owner).Header as string ?? string.Empty) : name;
		}
	}
}
