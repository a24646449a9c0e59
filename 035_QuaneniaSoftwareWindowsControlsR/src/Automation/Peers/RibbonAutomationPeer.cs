using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers {

	/// <summary>
	/// Exposes a <see cref="Ribbon"/> to UI automation: expanding it shows its tabs' groups, collapsing it minimizes it.
	/// </summary>
	public class RibbonAutomationPeer : FrameworkElementAutomationPeer, IExpandCollapseProvider {

		/// <summary>Initializes a peer of the owner.</summary>
		public RibbonAutomationPeer(Ribbon owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Pane;

		/// <inheritdoc/>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;

		/// <inheritdoc/>
		public override object GetPattern(PatternInterface patternInterface) {
			if (patternInterface == PatternInterface.ExpandCollapse)
				return this;
			return base.GetPattern(patternInterface);
		}

		ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState => ((Ribbon)this.Owner).IsMinimized ? ExpandCollapseState.Collapsed : ExpandCollapseState.Expanded;

		void IExpandCollapseProvider.Expand() => ((Ribbon)this.Owner).IsMinimized = false;

		void IExpandCollapseProvider.Collapse() => ((Ribbon)this.Owner).IsMinimized = true;
	}
}
