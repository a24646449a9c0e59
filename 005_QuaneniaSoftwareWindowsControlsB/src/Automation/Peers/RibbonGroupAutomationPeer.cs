using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers {
	/// <summary>
	/// Exposes <see cref="RibbonGroup"/> types to UI automation.
	/// </summary>
	public class RibbonGroupAutomationPeer : FrameworkElementAutomationPeer, IScrollItemProvider {
		/// <summary>
		/// Initializes a new instance of the RibbonGroupAutomationPeer class.
		/// </summary>
		public RibbonGroupAutomationPeer(RibbonGroup owner) : base (owner) {}

		/// <summary>
		/// This handles ScrollItem by asking the group to bring itself into view. It does nothing
		/// if the owner is not a RibbonGroup.
		/// </summary>
		void IScrollItemProvider.ScrollIntoView() {
			if (this.Owner is RibbonGroup ribbonGroup)
				ribbonGroup.BringIntoView();
		}
		
		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The <see cref="AutomationControlType"/>.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() {
			return AutomationControlType.Group;
		}

		/// <summary>
		/// Gets the automation identifier of the element that is associated with this <see cref="RibbonGroupAutomationPeer"/>.
		/// </summary>
		/// <returns>The automation identifier of the element that is associated with this <see cref="RibbonGroupAutomationPeer"/>.</returns>
		/// <remarks>
		/// <para>The method is called by WPF UI automation. Do not call it directly in your code.</para>
		/// </remarks>
		protected override string GetAutomationIdCore() {
			// Try resolving
			return this.ResolveAutomationId(() => base.GetAutomationIdCore());
		}

/// <summary>
/// Gets the collection of child elements of the <see cref="AutomationPeer"/> that is associated with this <see cref="RibbonGroupAutomationPeer"/>.
/// </summary>
/// <returns>A list of child elements.</returns>
/// <remarks>
/// <para>The method is called by WPF UI automation. Do not call it directly in your code.</para>
/// </remarks>
protected override List<AutomationPeer> GetChildrenCore() {
	// Control groups are flattened: each RibbonControlGroup or RibbonMultiRowControlGroup peer is
	// replaced by its own children at the same position. For example, [A, G, B] with G holding [x,
	// y] becomes [A, x, y, B].
	var children = base.GetChildrenCore();
	if (children != null) {
		// Walking backward keeps the indices of unvisited items stable while items are removed and
		// inserted. Inserted children sit at or after index and are never examined again, so a
		// control group nested inside another one stays in place.
		for (var index = children.Count - 1; index >= 0; index--) {
			AutomationPeer childPeer = children[index] as RibbonControlGroupAutomationPeer;
			if (childPeer == null)
				childPeer = children[index] as RibbonMultiRowControlGroupAutomationPeer;
			if (childPeer != null) {
				children.RemoveAt(index);
				// A control group that has no children is simply removed.
				var childChildren = childPeer.GetChildren();
				if (childChildren != null) {
					for (var childIndex = childChildren.Count - 1; childIndex >= 0; childIndex--) {
						// Inserting in reverse order at the same index keeps the original child
						// order.
						children.Insert(index, childChildren[childIndex]);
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
		/// When implemented in a derived class, gets the text that describes the functionality of the control that is associated with the automation peer.
		/// </summary>
		/// <returns>The help text.</returns>
		/// <remarks>
		/// <para>The method is called by WPF UI automation. Do not call it directly in your code.</para>
		/// </remarks>
		protected override string GetHelpTextCore() {
			// The collapsed button tooltip wins over the base help text whenever it is non-null.
			return this.GetStringPropertyValue(RibbonGroup.CollapsedButtonToolTipProperty) ?? base.GetHelpTextCore();
		}

		/// <summary>
		/// Gets the localized control type for the associated element.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() {
			return "ribbon group";
		}

		/// <summary>
		/// Gets the name of the element that is associated with the <see cref="RibbonGroupAutomationPeer"/>.
		/// </summary>
		/// <returns>The name.</returns>
		/// <remarks>
		/// <para>The method is called by WPF UI automation. Do not call it directly in your code.</para>
		/// </remarks>
		protected override string GetNameCore() {
			// Try resolving
			return this.ResolveName(() => base.GetNameCore());
		}
		
		/// <summary>
		/// Gets the orientation of the element that is associated with this automation peer.
		/// </summary>
		/// <returns>Always <see cref="AutomationOrientation.Horizontal"/>.</returns>
		/// <remarks>
		/// <para>The method is called by WPF UI automation. Do not call it directly in your code.</para>
		/// </remarks>
		protected override AutomationOrientation GetOrientationCore() {
			return AutomationOrientation.Horizontal;
		}

		/// <summary>
		/// Returns the object that supports the specified pattern.
		/// </summary>
		/// <param name="patternInterface">An enumeration value that specifies the pattern interface to return.</param>
		/// <returns>The object that supports the specified pattern.</returns>
		/// <remarks>
		/// <para>The method is called by WPF UI automation. Do not call it directly in your code.</para>
		/// </remarks>
		public override object GetPattern(PatternInterface patternInterface) {
			// The group serves ScrollItem itself through the explicit ScrollIntoView above.
			if (patternInterface == PatternInterface.ScrollItem)
				return this;
			return base.GetPattern(patternInterface);
		}
	}
}
