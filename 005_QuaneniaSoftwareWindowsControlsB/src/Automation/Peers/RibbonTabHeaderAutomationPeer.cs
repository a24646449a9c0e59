using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;

using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers
{
	/// <summary>
	/// Represents the user interface (UI) item that corresponds to the <see cref="RibbonTabHeader"/> control for UI Automation.
	/// </summary>
	public class RibbonTabHeaderAutomationPeer : FrameworkElementAutomationPeer, ISelectionItemProvider
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonTabHeaderAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The element associated with this automation peer.</param>
		public RibbonTabHeaderAutomationPeer(RibbonTabHeader owner) : base(owner) { }

		/// <summary>
		/// Adds the UI automation element to the selection.
		/// </summary>
		void ISelectionItemProvider.AddToSelection()
		{
			((ISelectionItemProvider)this).Select();
		}

		/// <summary>
		/// Gets whether the UI automation element is selected.
		/// </summary>
		bool ISelectionItemProvider.IsSelected
		{
			// Reads false when the owner is not a RibbonTabHeader, so a header that is detached or
			// mistyped never reports itself as selected.
			get => this.Owner is RibbonTabHeader header && header.IsSelected;
		}

		/// <summary>
		/// Selects the UI automation element.
		/// </summary>
		void ISelectionItemProvider.Select()
		{
			// Disabled headers reject selection with the standard UI Automation exception; the
			// IsSelected setter is never reached.
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();

			// Selecting a header sets only the header's own flag. AddToSelection routes here too,
			// because only one tab can be selected.
			if (this.Owner is RibbonTabHeader header)
				header.IsSelected = true;
		}

		/// <summary>
		/// Gets the UI automation element container hosting the UI automation element.
		/// </summary>
		IRawElementProviderSimple ISelectionItemProvider.SelectionContainer
		{
			// The container is whatever peer is currently this header's parent in the automation
			// tree.
			get => this.ProviderFromPeer(GetParent());
		}

		/// <summary>
		/// Removes the UI automation element from the selection.
		/// </summary>
		void ISelectionItemProvider.RemoveFromSelection()
		{
			// Removal is always refused because the tab strip requires one selected tab. A header
			// is deselected only by selecting another one.
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Gets the control type for the element that is associated with the automation peer.
		/// </summary>
		/// <returns>A value of the enumeration.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.TabItem;

		/// <summary>
		/// Gets the string that uniquely identifies the element that is associated with the automation peer.
		/// </summary>
		/// <returns>The AutomationId.</returns>
		protected override string GetAutomationIdCore() => this.ResolveAutomationId(base.GetAutomationIdCore);

		/// <summary>
		/// Gets the children elements that are associated with the automation peer.
		/// </summary>
		/// <returns>A list of <see cref="AutomationPeer"/> elements that correspond to the child elements returned by the peer's GetChildren method.</returns>
		protected override System.Collections.Generic.List<AutomationPeer> GetChildrenCore()
		{
			// Get the children of the header element itself
			var headerChildren = base.GetChildrenCore();

			// Find the correct tab item that this header represents
			if (this.Owner is RibbonTabHeader header)
			{
				// The tab item is taken from the header's DataContext. Any other value leaves only
				// the header's own children.
				var tabItem = header.DataContext as RibbonTabItem;
				// Only the selected tab merges its content peers under the header, so a client
				// walking the header reaches the visible ribbon content. Unselected tabs add
				// nothing.
				if (tabItem?.IsSelected == true && (UIElementAutomationPeer.CreatePeerForElement(tabItem) as RibbonTabItemAutomationPeer)?.GetChildren() is { } tabItemChildren)
				{
					// Combine the header children with the selected tab item's children
					if (headerChildren != null)
						headerChildren.AddRange(tabItemChildren);
					else
						return tabItemChildren;
				}
			}

			// This can be null when the header has no children and no selected tab supplies any.
			return headerChildren;
		}

		/// <summary>
		/// Gets the name of the underlying control type that the automation peer represents.
		/// </summary>
		/// <returns>The type name.</returns>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;

		/// <summary>
		/// Gets the control type for the element that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The localized control type.</returns>
		protected override string GetLocalizedControlTypeCore() => "ribbon tab";

		/// <summary>
		/// Gets the string that describes the functionality of the control that is associated with the UI Automation peer.
		/// </summary>
		/// <returns>The name.</returns>
		protected override string GetNameCore() => this.ResolveName(base.GetNameCore);

		/// <summary>
		/// Gets a value that indicates whether the control that is associated with the automation peer is laid out in a specific direction.
		/// </summary>
		/// <returns>A value of the enumeration.</returns>
		protected override AutomationOrientation GetOrientationCore() => AutomationOrientation.Horizontal;

		/// <summary>
		/// Returns the object that supports the specified control pattern of the control that is associated with the automation peer.
		/// </summary>
		/// <param name="patternInterface">A value of the enumeration.</param>
		/// <returns>If patternInterface is PatternInterface.SelectionItem, the return value is <see langword="this"/> (which implements ISelectionItemProvider).
		/// If patternInterface is not a supported value, the return value is <see langword="null"/>.</returns>
		public override object GetPattern(PatternInterface patternInterface)
		{
			// SelectionItem is offered even for a disabled header; Select itself checks
			// enablement.
			if (patternInterface == PatternInterface.SelectionItem)
				return this;

			// Every other pattern is left to the base peer.
			return base.GetPattern(patternInterface);
		}
	}
}
