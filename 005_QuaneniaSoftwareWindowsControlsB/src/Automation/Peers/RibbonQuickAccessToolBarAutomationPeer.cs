using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Collections.Generic;
using System.Windows.Automation;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers {
/// <summary>
/// Exposes <see cref="QuaneniaSoftware.Windows.Controls.Bars.RibbonQuickAccessToolBar"/> types to UI automation.
/// </summary>
	public class RibbonQuickAccessToolBarAutomationPeer : FrameworkElementAutomationPeer {
		/// <summary>
		/// Initializes a new instance of the RibbonQuickAccessToolBarAutomationPeer class.
		/// </summary>
		public RibbonQuickAccessToolBarAutomationPeer(RibbonQuickAccessToolBar owner) : base (owner) {}

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The <see cref="AutomationControlType"/>.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() {
			return AutomationControlType.ToolBar;
		}

/// <summary>
/// Gets the collection of child elements of the <see cref="AutomationPeer"/> that is associated with this <see cref="RibbonQuickAccessToolBarAutomationPeer"/>.
/// </summary>
/// <returns>A list of child elements.</returns>
/// <remarks>
/// <para>The method is called by WPF UI automation. Do not call it directly in your code.</para>
/// </remarks>
protected override List<AutomationPeer> GetChildrenCore() {
	// Base children may be null, in which case nothing is filtered.
	var children = base.GetChildrenCore();
	if (children != null) {
		var owner = this.Owner as RibbonQuickAccessToolBar;
		if (owner != null) {
			// Walking backward keeps the remaining indices valid while peers are removed.
			for (var index = children.Count - 1; index >= 0; index--) {
				var childPeer = children[index];
				// Try to remove the customize button
				if (childPeer is RibbonQuickAccessToolBarCustomizeButtonAutomationPeer) {
					// The customize peer is dropped when the customize button is hidden, or when
					// the inline button exists and is disabled. A null inline button on its own
					// does not drop it.
					if ((owner.InlineCustomizeButton?.IsEnabled == false) || (!owner.IsCustomizeButtonVisible)) {
						children.Remove(childPeer);
					}
				}

				// Try to remove the overflow button
				if (childPeer is RibbonQuickAccessToolBarOverflowButtonAutomationPeer) {
					// The overflow peer is dropped only when the inline overflow button exists and
					// is disabled.
					if ((owner.InlineOverflowButton?.IsEnabled == false)) {
						children.Remove(childPeer);
					}
				}
			}
		}
	}

	return children;
}

		/// <summary>
		/// Gets the name of the class element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The name of the class element that is associated with the UI Automation peer.</returns>
		protected override string GetClassNameCore() {
			return this.Owner.GetType().Name;
		}

		/// <summary>
		/// Gets the localized control type for the associated element.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			return "ribbon quick-access toolbar";
		}
	}
}
