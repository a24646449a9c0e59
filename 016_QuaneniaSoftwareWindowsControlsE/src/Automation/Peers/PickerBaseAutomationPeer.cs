using System.Windows.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Editors.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Editors.Automation.Peers
{
	/// <summary>
	/// Exposes a <see cref="PickerBase"/> to UI automation as a list of choices.
	/// </summary>
	public class PickerBaseAutomationPeer : FrameworkElementAutomationPeer
	{
		/// <summary>Initializes a new instance for the picker.</summary>
		public PickerBaseAutomationPeer(PickerBase owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.List;

		/// <inheritdoc/>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;
	}
}
