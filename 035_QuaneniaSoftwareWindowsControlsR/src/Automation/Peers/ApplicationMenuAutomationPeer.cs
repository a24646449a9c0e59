using System.Windows.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers {

	/// <summary>
	/// Exposes a <see cref="ApplicationMenu"/> to UI automation.
	/// </summary>
	public class ApplicationMenuAutomationPeer : FrameworkElementAutomationPeer {

		/// <summary>Initializes a peer of the owner.</summary>
		public ApplicationMenuAutomationPeer(ApplicationMenu owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Menu;

		/// <inheritdoc/>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;
	}
}
