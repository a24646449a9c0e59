namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers
{
	using System.Collections.Generic;
	using System.Windows.Automation;
	using System.Windows.Automation.Peers;
	using System.Windows.Automation.Provider;

	/// <summary>
	/// Exposes <see cref="RecentDocumentControl"/> types to UI Automation.
	/// </summary>
	public class RecentDocumentControlAutomationPeer : FrameworkElementAutomationPeer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RecentDocumentControlAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="RecentDocumentControl"/> that is associated with this <see cref="RecentDocumentControlAutomationPeer"/>.</param>
		public RecentDocumentControlAutomationPeer(RecentDocumentControl owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Gets a collection of <see cref="AutomationPeer"/> elements that represent the immediate child elements of the <see cref="RecentDocumentControl"/>.
		/// </summary>
		/// <returns>A list of <see cref="AutomationPeer"/> elements that represent the immediate child elements of the <see cref="RecentDocumentControl"/>.</returns>
		protected override List<AutomationPeer> GetChildrenCore()
		{
			var children = new List<AutomationPeer>();

			var owner = this.Owner as RecentDocumentControl;
			if (owner != null)
			{
				// ItemsControl
				BarsHelper.ExecuteOnItemsControlChildren<RecentDocumentItem>(owner, i =>
				{
					// CreatePeerForElement can return null for an element with no peer. Such items
					// are skipped instead of adding a null entry.
					var peer = UIElementAutomationPeer.CreatePeerForElement(i);
					if (peer != null)
						children.Add(peer);
				});
			}

			// This returns an empty list, never null, when the owner is not a
			// RecentDocumentControl or has no items.
			return children;
		}

		/// <summary>
		/// Gets the name of the <see cref="RecentDocumentControl"/>.
		/// </summary>
		/// <returns>The name of the <see cref="RecentDocumentControl"/>.</returns>
		protected override string GetClassNameCore()
		{
			// This reports the runtime type name, so a derived control reports its own class name
			// rather than the base type's.
			return this.Owner.GetType().Name;
		}

		/// <summary>
		/// Gets a string that conveys the "friendly" localizable name of the control that this automation peer connects to.
		/// </summary>
		/// <returns>A string that contains the type name.</returns>
		protected override string GetLocalizedControlTypeCore()
		{
			// These localized control type strings are fixed English text and are not looked up
			// from resources.
			return "recent documents";
		}

		/// <summary>
		/// Gets a value that indicates whether a control supports other elements by default.
		/// </summary>
		/// <returns>Value of the <see cref="AutomationOrientation"/> enumeration.</returns>
		protected override AutomationOrientation GetOrientationCore()
		{
			// Recent documents are stacked in a single column, so navigation tools should move
			// through them vertically.
			return AutomationOrientation.Vertical;
		}
	}

	/// <summary>
	/// Exposes <see cref="RecentDocumentItem"/> types to UI Automation.
	/// </summary>
	public class RecentDocumentItemAutomationPeer : FrameworkElementAutomationPeer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RecentDocumentItemAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="RecentDocumentItem"/> that is associated with this <see cref="RecentDocumentItemAutomationPeer"/>.</param>
		public RecentDocumentItemAutomationPeer(RecentDocumentItem owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Gets a collection of <see cref="AutomationPeer"/> elements that represent the immediate child elements of the <see cref="RecentDocumentItem"/>.
		/// </summary>
		/// <returns>A list of <see cref="AutomationPeer"/> elements that represent the immediate child elements of the <see cref="RecentDocumentItem"/>.</returns>
		protected override List<AutomationPeer> GetChildrenCore()
		{
			// Returning null exposes the item as a leaf. Its inner visuals are not exposed, and
			// the name and help text carry the document information instead.
			return null;
		}

		/// <summary>
		/// Gets the name of the <see cref="RecentDocumentItem"/>.
		/// </summary>
		/// <returns>The name of the <see cref="RecentDocumentItem"/>.</returns>
		protected override string GetClassNameCore()
		{
			return this.Owner.GetType().Name;
		}

		/// <summary>
		/// Gets the help text for the <see cref="RecentDocumentItem"/>.
		/// </summary>
		/// <returns>The help text of the owner.</returns>
		protected override string GetHelpTextCore()
		{
			// The document location is exposed as help text. The base help text is used when there
			// is no document reference or no location.
			return ((RecentDocumentItem)this.Owner).DocumentReference?.Location?.ToString() ?? base.GetHelpTextCore();
		}

		/// <summary>
		/// Gets a string that conveys the "friendly" localizable name of the control that this automation peer connects to.
		/// </summary>
		/// <returns>A string that contains the type name.</returns>
		protected override string GetLocalizedControlTypeCore()
		{
			return "recent document";
		}

		/// <summary>
		/// Gets the name of the <see cref="RecentDocumentItem"/>.
		/// </summary>
		/// <returns>The name of the <see cref="RecentDocumentItem"/>.</returns>
		protected override string GetNameCore()
		{
			// The document's name is preferred. It falls back to the base name when the reference
			// or its Name is null.
			return ((RecentDocumentItem)this.Owner).DocumentReference?.Name ?? base.GetNameCore();
		}
	}

	/// <summary>
	/// Exposes <see cref="RibbonApplicationButton"/> types to UI Automation.
	/// </summary>
	public class RibbonApplicationButtonAutomationPeer : BarPopupButtonBaseAutomationPeer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonApplicationButtonAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="RibbonApplicationButton"/> that is associated with this <see cref="RibbonApplicationButtonAutomationPeer"/>.</param>
		public RibbonApplicationButtonAutomationPeer(RibbonApplicationButton owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Gets a string that conveys the "friendly" localizable name of the control that this automation peer connects to.
		/// </summary>
		/// <returns>A string that contains the type name.</returns>
		protected override string GetLocalizedControlTypeCore()
		{
			return "ribbon application button";
		}
	}

	/// <summary>
	/// Exposes <see cref="Ribbon"/> types to UI Automation.
	/// </summary>
	public class RibbonAutomationPeer : FrameworkElementAutomationPeer, IExpandCollapseProvider
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="Ribbon"/> that is associated with this <see cref="RibbonAutomationPeer"/>.</param>
		public RibbonAutomationPeer(Ribbon owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Collapses the content of an element that can be expanded and collapsed.
		/// </summary>
		void IExpandCollapseProvider.Collapse()
		{
			// A disabled ribbon must throw ElementNotEnabledException. UI Automation clients
			// expect this exception from pattern methods on disabled elements, rather than a
			// silent no-op.
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();

			// Collapsing a ribbon that is not minimizable is silently ignored rather than
			// throwing. This matches GetPattern, which does not expose the pattern in that case.
			if (this.Owner is Ribbon owner && owner.IsMinimizable)
				owner.IsMinimized = true;
		}

		/// <summary>
		/// Expands the content of an element that can be expanded.
		/// </summary>
		void IExpandCollapseProvider.Expand()
		{
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();

			// Expand does not check IsMinimizable. Clearing IsMinimized is applied whenever the
			// owner is a Ribbon.
			if (this.Owner is Ribbon owner)
				owner.IsMinimized = false;
		}

		/// <summary>
		/// Gets the state, expanded or collapsed, of the control.
		/// </summary>
		/// <returns>Returns a value from the <see cref="ExpandCollapseState"/> enumeration.</returns>
		ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState
		{
			get
			{
				// A ribbon that cannot be minimized always reports Expanded. This keeps the
				// reported state consistent with Collapse, which never changes it in that case.
				if (this.Owner is Ribbon owner && owner.IsMinimizable)
				{
					if (!owner.IsMinimized)
						return ExpandCollapseState.Expanded;
					else
						return ExpandCollapseState.Collapsed;
				}

				return ExpandCollapseState.Expanded;
			}
		}

		/// <summary>
		/// Raises the property changed event for the expanded state.
		/// </summary>
		/// <param name="isMinimized">A value indicating whether the ribbon is minimized.</param>
		internal void RaiseExpandCollapseStatePropertyChangedAutomationEvent(bool isMinimized)
		{
			// The first value is the old state and the second is the new one, both derived from
			// the new minimized flag. For example, isMinimized = true gives old Expanded and new
			// Collapsed. Callers must pass the state after the change, not before, or clients will
			// see the transition reversed.
			this.RaisePropertyChangedEvent(
				ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty,
				isMinimized ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed,
				isMinimized ? ExpandCollapseState.Collapsed : ExpandCollapseState.Expanded
			);
		}

		/// <summary>
		/// Gets the control type for the element that is associated with this <see cref="RibbonAutomationPeer"/>.
		/// </summary>
		/// <returns>A <see cref="AutomationControlType"/> that categorizes the type of Windows Presentation Foundation (WPF) element this automation peer is associated with.</returns>
		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			// The ribbon is exposed as a ToolBar control type, so tools treat it as a command
			// toolbar.
			return AutomationControlType.ToolBar;
		}

		/// <summary>
		/// Returns the <see cref="List{AutomationPeer}"/> of child automation peers.
		/// </summary>
		/// <returns>The <see cref="List{AutomationPeer}"/> of child automation peers.</returns>
		protected override List<AutomationPeer> GetChildrenCore()
		{
			var result = base.GetChildrenCore();
			// Tab item peers are dropped from the ribbon's children, so they are not exposed as
			// direct children of the ribbon. If tab items should be reachable, they have to be
			// exposed through some other peer, or this filter removed. The null check on the list
			// matters because the base call may return null when there are no children.
			result?.RemoveAll(p => p is RibbonTabItemAutomationPeer);
			return result;
		}

		/// <summary>
		/// Gets the name of the <see cref="Ribbon"/>.
		/// </summary>
		/// <returns>The name of the <see cref="Ribbon"/>.</returns>
		protected override string GetClassNameCore()
		{
			return this.Owner.GetType().Name;
		}

		/// <summary>
		/// Gets a string that conveys the "friendly" localizable name of the control that this automation peer connects to.
		/// </summary>
		/// <returns>A string that contains the type name.</returns>
		protected override string GetLocalizedControlTypeCore()
		{
			return "ribbon";
		}

		/// <summary>
		/// Gets the object that supports a specified control pattern of the control that is associated with this automation peer.
		/// </summary>
		/// <param name="patternInterface">An enumeration value that specifies the control pattern.</param>
		/// <returns>
		/// Returns the object that supports the <paramref name="patternInterface"/> value.
		/// </returns>
		public override object GetPattern(PatternInterface patternInterface)
		{
			// The ExpandCollapse pattern is offered only while the ribbon is minimizable.
			// Otherwise the request falls through to the base class, so clients never see a
			// collapse control that would do nothing.
			if (patternInterface == PatternInterface.ExpandCollapse)
			{
				if (this.Owner is Ribbon owner && owner.IsMinimizable)
					return this;
			}

			return base.GetPattern(patternInterface);
		}
	}

	/// <summary>
	/// Exposes <see cref="RibbonBackstage"/> types to UI Automation.
	/// </summary>
	public class RibbonBackstageAutomationPeer : TabControlAutomationPeer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonBackstageAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="RibbonBackstage"/> that is associated with this <see cref="RibbonBackstageAutomationPeer"/>.</param>
		public RibbonBackstageAutomationPeer(RibbonBackstage owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Constructs the <see cref="ItemAutomationPeer" /> counterpart for the data item.
		/// </summary>
		/// <param name="item">The data item.</param>
		/// <returns>
		/// An <see cref="ItemAutomationPeer" /> counterpart for the data item.
		/// </returns>
		protected override ItemAutomationPeer CreateItemAutomationPeer(object item)
		{
			// Each backstage item gets a backstage-specific item peer instead of the default tab
			// item peer. The backstage peer is passed in as the item's container.
			return new RibbonBackstageItemAutomationPeer(item, this);
		}

		/// <summary>
		/// Gets a collection of <see cref="AutomationPeer"/> elements that represent the immediate child elements of the <see cref="RibbonBackstage"/>.
		/// </summary>
		/// <returns>A list of <see cref="AutomationPeer"/> elements that represent the immediate child elements of the <see cref="RibbonBackstage"/>.</returns>
		protected override List<AutomationPeer> GetChildrenCore()
		{
			var result = base.GetChildrenCore();

			var owner = this.Owner as RibbonBackstage;
			if (owner != null)
			{
				var closeButton = owner.CloseButton;
				if (closeButton != null)
				{
					var peer = UIElementAutomationPeer.CreatePeerForElement(closeButton);
					if (peer != null)
					{
						// The base class can return null when there are no items. A list is
						// created here so the close button is still exposed in that case.
						if (result == null)
							result = new List<AutomationPeer>();
						// The close button is not among the tab items that the base peer
						// enumerates. It is inserted at index 0 so it comes first in navigation
						// order, ahead of the item peers.
						result.Insert(0, peer);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Gets the name of the <see cref="RibbonBackstage"/>.
		/// </summary>
		/// <returns>The name of the <see cref="RibbonBackstage"/>.</returns>
		protected override string GetClassNameCore()
		{
			return this.Owner.GetType().Name;
		}

		/// <summary>
		/// Gets a string that conveys the "friendly" localizable name of the control that this automation peer connects to.
		/// </summary>
		/// <returns>A string that contains the type name.</returns>
		protected override string GetLocalizedControlTypeCore()
		{
			return "ribbon backstage";
		}
	}

	/// <summary>
	/// Exposes <see cref="Primitives.RibbonBackstageCloseButton"/> types to UI Automation.
	/// </summary>
	public class RibbonBackstageCloseButtonAutomationPeer : ButtonAutomationPeer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonBackstageCloseButtonAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="Primitives.RibbonBackstageCloseButton"/> that is associated with this <see cref="RibbonBackstageCloseButtonAutomationPeer"/>.</param>
		public RibbonBackstageCloseButtonAutomationPeer(Primitives.RibbonBackstageCloseButton owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Gets a collection of <see cref="AutomationPeer"/> elements that represent the immediate child elements of the <see cref="Primitives.RibbonBackstageCloseButton"/>.
		/// </summary>
		/// <returns>A list of <see cref="AutomationPeer"/> elements that represent the immediate child elements of the <see cref="Primitives.RibbonBackstageCloseButton"/>.</returns>
		protected override List<AutomationPeer> GetChildrenCore()
		{
			// The close button is exposed as a leaf with no children.
			return null;
		}

		/// <summary>
		/// Gets the name of the <see cref="Primitives.RibbonBackstageCloseButton"/>.
		/// </summary>
		/// <returns>The name of the <see cref="Primitives.RibbonBackstageCloseButton"/>.</returns>
		protected override string GetClassNameCore()
		{
			return this.Owner.GetType().Name;
		}

		/// <summary>
		/// Gets a string that conveys the "friendly" localizable name of the control that this automation peer connects to.
		/// </summary>
		/// <returns>A string that contains the type name.</returns>
		protected override string GetLocalizedControlTypeCore()
		{
			return "ribbon backstage close button";
		}

		/// <summary>
		/// Gets the name of the <see cref="Primitives.RibbonBackstageCloseButton"/>.
		/// </summary>
		/// <returns>The name of the <see cref="Primitives.RibbonBackstageCloseButton"/>.</returns>
		protected override string GetNameCore()
		{
			// The name is the fixed, non-localized string "Close". It ignores any content or
			// AutomationProperties.Name set on the button.
			return "Close";
		}
	}

	/// <summary>
	/// Exposes <see cref="RibbonBackstageHeaderButton"/> types to UI Automation.
	/// </summary>
	public class RibbonBackstageHeaderButtonAutomationPeer : ButtonAutomationPeer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonBackstageHeaderButtonAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="RibbonBackstageHeaderButton"/> that is associated with this <see cref="RibbonBackstageHeaderButtonAutomationPeer"/>.</param>
		public RibbonBackstageHeaderButtonAutomationPeer(RibbonBackstageHeaderButton owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Gets a collection of <see cref="AutomationPeer"/> elements that represent the immediate child elements of the <see cref="RibbonBackstageHeaderButton"/>.
		/// </summary>
		/// <returns>A list of <see cref="AutomationPeer"/> elements that represent the immediate child elements of the <see cref="RibbonBackstageHeaderButton"/>.</returns>
		protected override List<AutomationPeer> GetChildrenCore()
		{
			// The header button is exposed as a leaf, so its content does not appear as separate
			// children.
			return null;
		}

		/// <summary>
		/// Gets the name of the <see cref="RibbonBackstageHeaderButton"/>.
		/// </summary>
		/// <returns>The name of the <see cref="RibbonBackstageHeaderButton"/>.</returns>
		protected override string GetClassNameCore()
		{
			return this.Owner.GetType().Name;
		}

		/// <summary>
		/// Gets a string that conveys the "friendly" localizable name of the control that this automation peer connects to.
		/// </summary>
		/// <returns>A string that contains the type name.</returns>
		protected override string GetLocalizedControlTypeCore()
		{
			return "ribbon backstage header button";
		}
	}

	/// <summary>
	/// Exposes <see cref="RibbonBackstageHeaderSeparator"/> types to UI Automation.
	/// </summary>
	public class RibbonBackstageHeaderSeparatorAutomationPeer : SeparatorAutomationPeer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonBackstageHeaderSeparatorAutomationPeer"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="RibbonBackstageHeaderSeparator"/> that is associated with this <see cref="RibbonBackstageHeaderSeparatorAutomationPeer"/>.</param>
		public RibbonBackstageHeaderSeparatorAutomationPeer(RibbonBackstageHeaderSeparator owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Gets the name of the <see cref="RibbonBackstageHeaderSeparator"/>.
		/// </summary>
		/// <returns>The name of the <see cref="RibbonBackstageHeaderSeparator"/>.</returns>
		protected override string GetClassNameCore()
		{
			return this.Owner.GetType().Name;
		}

		/// <summary>
		/// Gets a string that conveys the "friendly" localizable name of the control that this automation peer connects to.
		/// </summary>
		/// <returns>A string that contains the type name.</returns>
		protected override string GetLocalizedControlTypeCore()
		{
			return "ribbon backstage header separator";
		}
	}
}
