using System.Windows.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers {

	/// <summary>
	/// Exposes a <see cref="ScreenTip"/> to UI automation.
	/// </summary>
	public class ScreenTipAutomationPeer : ToolTipAutomationPeer {

		/// <summary>Initializes a peer of the owner.</summary>
		public ScreenTipAutomationPeer(ScreenTip owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.ToolTip;

		/// <inheritdoc/>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;

		/// <inheritdoc/>
		protected override string GetNameCore() {
			string name = base.GetNameCore();
			return string.IsNullOrEmpty(name) ? (((ScreenTip)this.Owner).Header as string ?? string.Empty) : name;
		}
	}
}
