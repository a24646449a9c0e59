using System.Windows.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers {

	/// <summary>
	/// Exposes a <see cref="ComboBoxBase"/> to UI automation.
	/// </summary>
	public class RibbonComboBoxBaseAutomationPeer : ComboBoxAutomationPeer {

		/// <summary>Initializes a peer of the owner.</summary>
		public RibbonComboBoxBaseAutomationPeer(ComboBoxBase owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.ComboBox;

		/// <inheritdoc/>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;

		/// <inheritdoc/>
		protected override string GetNameCore() {
			string name = base.GetNameCore();
			return string.IsNullOrEmpty(name) ? (QuaneniaSoftware.Windows.Controls.Ribbon.UI.RibbonControlService.GetLabel(this.Owner) ?? string.Empty) : name;
		}
	}
}
