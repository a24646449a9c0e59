/*
 * Makes a ribbon tab selectable through UI automation. The SelectionItem pattern reads and sets
 * the tab's IsSelected, and the selection container is the peer of the ribbon that holds the tab.
 * When no automation name is set, the name falls back to the tab's ribbon label.
 */
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers {

	/// <summary>
	/// Exposes a ribbon <see cref="Tab"/> to UI automation as a tab item that can be selected.
	/// </summary>
	public class TabAutomationPeer : FrameworkElementAutomationPeer, ISelectionItemProvider {

		/// <summary>Initializes a peer of the owner.</summary>
		public TabAutomationPeer(Tab owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.TabItem;

		/// <inheritdoc/>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;

		/// <inheritdoc/>
		protected override string GetNameCore() {
			string name = base.GetNameCore();
			return string.IsNullOrEmpty(name) ? (RibbonControlService.GetLabel(this.Owner) ?? string.Empty) : name;
		}

		/// <inheritdoc/>
		public override object GetPattern(PatternInterface patternInterface) {
			// SelectionItem is offered for every tab, with no check of its state.
			if (patternInterface == PatternInterface.SelectionItem)
				return this;
			return base.GetPattern(patternInterface);
		}

		bool ISelectionItemProvider.IsSelected => ((Tab)this.Owner).IsSelected;

		IRawElementProviderSimple ISelectionItemProvider.SelectionContainer {
			get {
				// A tab outside any ribbon reports a null selection container.
				var ribbon = RibbonControlService.GetContainingRibbon(this.Owner);
				// CreatePeerForElement returns the ribbon's peer, creating it if needed, and
				// ProviderFromPeer wraps it for the client.
				return (ribbon != null) ? this.ProviderFromPeer(UIElementAutomationPeer.CreatePeerForElement(ribbon)) : null;
			}
		}

		/// <summary>
		/// Selecting a tab by setting IsSelected leaves it to the tab and ribbon to clear the other
		/// tabs.
		/// </summary>
		void ISelectionItemProvider.AddToSelection() => ((Tab)this.Owner).IsSelected = true;

		void ISelectionItemProvider.RemoveFromSelection() { }

		void ISelectionItemProvider.Select() => ((Tab)this.Owner).IsSelected = true;
	}
}
