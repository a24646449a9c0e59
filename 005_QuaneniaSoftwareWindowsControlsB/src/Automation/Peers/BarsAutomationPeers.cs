using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers {

	/// <summary>Exposes <see cref="BarPopupButtonBase"/> types to UI Automation: a button that expands into a menu.</summary>
	public class BarPopupButtonBaseAutomationPeer : FrameworkElementAutomationPeer, IExpandCollapseProvider {

		/// <summary>Initializes a new instance of the <see cref="BarPopupButtonBaseAutomationPeer"/> class.</summary>
		public BarPopupButtonBaseAutomationPeer(BarPopupButtonBase owner) : base(owner) { }

		private BarPopupButtonBase Button => (BarPopupButtonBase)this.Owner;

		ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState => this.Button.IsPopupOpen ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed;

		void IExpandCollapseProvider.Collapse() {
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();
			this.Button.IsPopupOpen = false;
		}

		void IExpandCollapseProvider.Expand() {
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();
			this.Button.WasPopupOpenedWithKeyboard = true;
			this.Button.IsPopupOpen = true;
		}

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.MenuItem;

		/// <inheritdoc/>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;

		/// <inheritdoc/>
		protected override string GetNameCore() {
			var name = base.GetNameCore();
			return string.IsNullOrEmpty(name) ? BarControlService.CoerceTitleFromLabel(this.Owner) ?? string.Empty : name;
		}

		/// <inheritdoc/>
		public override object GetPattern(PatternInterface patternInterface) => (patternInterface == PatternInterface.ExpandCollapse) ? this : base.GetPattern(patternInterface);

		internal void RaiseExpandCollapseAutomationEvent(bool oldValue, bool newValue) {
			if (oldValue != newValue)
				this.RaisePropertyChangedEvent(ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty,
					oldValue ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed,
					newValue ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed);
		}
	}

	/// <summary>Exposes <see cref="BarPopupButton"/> types to UI Automation.</summary>
	public class BarPopupButtonAutomationPeer : BarPopupButtonBaseAutomationPeer {

		/// <summary>Initializes a new instance of the <see cref="BarPopupButtonAutomationPeer"/> class.</summary>
		public BarPopupButtonAutomationPeer(BarPopupButton owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => (this.Owner is BarSplitButton) ? AutomationControlType.SplitButton : AutomationControlType.Button;
	}

	/// <summary>Exposes <see cref="BarComboBoxDropDownButton"/> types to UI Automation.</summary>
	public class BarComboBoxDropDownButtonAutomationPeer : BarPopupButtonBaseAutomationPeer {

		/// <summary>Initializes a new instance of the <see cref="BarComboBoxDropDownButtonAutomationPeer"/> class.</summary>
		public BarComboBoxDropDownButtonAutomationPeer(BarComboBoxDropDownButton owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Button;
	}

	/// <summary>Exposes <see cref="DockableToolBarOptionsButton"/> types to UI Automation.</summary>
	public class DockableToolBarOptionsButtonAutomationPeer : BarPopupButtonBaseAutomationPeer {

		/// <summary>Initializes a new instance of the <see cref="DockableToolBarOptionsButtonAutomationPeer"/> class.</summary>
		public DockableToolBarOptionsButtonAutomationPeer(DockableToolBarOptionsButton owner) : base(owner) { }

		/// <inheritdoc/>
		protected override string GetLocalizedControlTypeCore() => "toolbar options button";
	}

	/// <summary>Exposes <see cref="BarButton"/> types to UI Automation.</summary>
	public class BarButtonAutomationPeer : ButtonAutomationPeer {

		/// <summary>Initializes a new instance of the <see cref="BarButtonAutomationPeer"/> class.</summary>
		public BarButtonAutomationPeer(BarButton owner) : base(owner) { }

		/// <inheritdoc/>
		protected override string GetNameCore() {
			var name = base.GetNameCore();
			return string.IsNullOrEmpty(name) ? BarControlService.CoerceTitleFromLabel(this.Owner) ?? string.Empty : name;
		}
	}

	/// <summary>Exposes <see cref="BarToggleButton"/> types to UI Automation.</summary>
	public class BarToggleButtonAutomationPeer : BarButtonAutomationPeer, IToggleProvider {

		/// <summary>Initializes a new instance of the <see cref="BarToggleButtonAutomationPeer"/> class.</summary>
		public BarToggleButtonAutomationPeer(BarToggleButton owner) : base(owner) { }

		ToggleState IToggleProvider.ToggleState => ((BarToggleButton)this.Owner).IsChecked ? ToggleState.On : ToggleState.Off;

		void IToggleProvider.Toggle() {
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();
			((BarToggleButton)this.Owner).OnToggle();
		}

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Button;

		/// <inheritdoc/>
		public override object GetPattern(PatternInterface patternInterface) => (patternInterface == PatternInterface.Toggle) ? this : base.GetPattern(patternInterface);

		internal void RaiseToggleStatePropertyChangedAutomationEvent(bool isChecked) {
			this.RaisePropertyChangedEvent(TogglePatternIdentifiers.ToggleStateProperty, isChecked ? ToggleState.Off : ToggleState.On, isChecked ? ToggleState.On : ToggleState.Off);
		}
	}

	/// <summary>Exposes <see cref="BarGalleryBase"/> types to UI Automation: a list of gallery items.</summary>
	public class BarGalleryBaseAutomationPeer : FrameworkElementAutomationPeer {

		/// <summary>Initializes a new instance of the <see cref="BarGalleryBaseAutomationPeer"/> class.</summary>
		public BarGalleryBaseAutomationPeer(BarGalleryBase owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.List;

		/// <inheritdoc/>
		protected override string GetClassNameCore() => this.Owner.GetType().Name;
	}

	/// <summary>Exposes <see cref="BarMenuGallery"/> types to UI Automation.</summary>
	public class BarMenuGalleryAutomationPeer : BarGalleryBaseAutomationPeer {

		/// <summary>Initializes a new instance of the <see cref="BarMenuGalleryAutomationPeer"/> class.</summary>
		public BarMenuGalleryAutomationPeer(BarMenuGallery owner) : base(owner) { }
	}

	/// <summary>Exposes <see cref="BarGalleryItem"/> types to UI Automation.</summary>
	public class BarGalleryItemAutomationPeer : FrameworkElementAutomationPeer, ISelectionItemProvider {

		/// <summary>Initializes a new instance of the <see cref="BarGalleryItemAutomationPeer"/> class.</summary>
		public BarGalleryItemAutomationPeer(BarGalleryItem owner) : base(owner) { }

		bool ISelectionItemProvider.IsSelected => ((BarGalleryItem)this.Owner).IsSelected;

		IRawElementProviderSimple ISelectionItemProvider.SelectionContainer {
			get {
				var gallery = ItemsControlFromOwner();
				return (gallery != null) ? this.ProviderFromPeer(CreatePeerForElement(gallery)) : null;
			}
		}

		void ISelectionItemProvider.AddToSelection() => this.Select();

		void ISelectionItemProvider.RemoveFromSelection() {
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();
			((BarGalleryItem)this.Owner).IsSelected = false;
		}

		void ISelectionItemProvider.Select() => this.Select();

		private System.Windows.Controls.ItemsControl ItemsControlFromOwner() => System.Windows.Controls.ItemsControl.ItemsControlFromItemContainer(this.Owner);

		private void Select() {
			if (!this.IsEnabled())
				throw new ElementNotEnabledException();
			((BarGalleryItem)this.Owner).IsSelected = true;
		}

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.ListItem;

		/// <inheritdoc/>
		public override object GetPattern(PatternInterface patternInterface) => (patternInterface == PatternInterface.SelectionItem) ? this : base.GetPattern(patternInterface);
	}

	/// <summary>Exposes <see cref="BarMenuItem"/> types to UI Automation.</summary>
	public class BarMenuItemAutomationPeer : MenuItemAutomationPeer {

		/// <summary>Initializes a new instance of the <see cref="BarMenuItemAutomationPeer"/> class.</summary>
		public BarMenuItemAutomationPeer(BarMenuItem owner) : base(owner) { }

		/// <inheritdoc/>
		protected override string GetNameCore() {
			var name = base.GetNameCore();
			return string.IsNullOrEmpty(name) ? BarControlService.CoerceTitleFromLabel(this.Owner) ?? string.Empty : name;
		}
	}

	/// <summary>Exposes <see cref="BarSplitMenuItem"/> types to UI Automation.</summary>
	public class BarSplitMenuItemAutomationPeer : BarMenuItemAutomationPeer {

		/// <summary>Initializes a new instance of the <see cref="BarSplitMenuItemAutomationPeer"/> class.</summary>
		public BarSplitMenuItemAutomationPeer(BarSplitMenuItem owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.SplitButton;
	}

	/// <summary>Exposes <see cref="BarMenuControlWrapper"/> types to UI Automation.</summary>
	public class BarMenuControlWrapperAutomationPeer : MenuItemAutomationPeer {

		/// <summary>Initializes a new instance of the <see cref="BarMenuControlWrapperAutomationPeer"/> class.</summary>
		public BarMenuControlWrapperAutomationPeer(BarMenuControlWrapper owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Custom;
	}

	/// <summary>Exposes <see cref="BarMenuHeading"/> types to UI Automation.</summary>
	public class BarMenuHeadingAutomationPeer : MenuItemAutomationPeer {

		/// <summary>Initializes a new instance of the <see cref="BarMenuHeadingAutomationPeer"/> class.</summary>
		public BarMenuHeadingAutomationPeer(BarMenuHeading owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Text;

		/// <inheritdoc/>
		protected override bool IsContentElementCore() => false;
	}

	/// <summary>Exposes <see cref="BarContextMenu"/> types to UI Automation.</summary>
	public class BarContextMenuAutomationPeer : ContextMenuAutomationPeer {

		/// <summary>Initializes a new instance of the <see cref="BarContextMenuAutomationPeer"/> class.</summary>
		public BarContextMenuAutomationPeer(BarContextMenu owner) : base(owner) { }
	}

	/// <summary>Exposes <see cref="BarMainMenu"/> types to UI Automation.</summary>
	public class BarMainMenuAutomationPeer : MenuAutomationPeer {

		/// <summary>Initializes a new instance of the <see cref="BarMainMenuAutomationPeer"/> class.</summary>
		public BarMainMenuAutomationPeer(BarMainMenu owner) : base(owner) { }
	}

	/// <summary>Exposes <see cref="MiniToolBar"/> types to UI Automation.</summary>
	public class MiniToolBarAutomationPeer : FrameworkElementAutomationPeer {

		/// <summary>Initializes a new instance of the <see cref="MiniToolBarAutomationPeer"/> class.</summary>
		public MiniToolBarAutomationPeer(MiniToolBar owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.ToolBar;

		/// <inheritdoc/>
		protected override string GetClassNameCore() => nameof(MiniToolBar);
	}

	/// <summary>Exposes <see cref="DockableToolBar"/> types to UI Automation.</summary>
	public class DockableToolBarAutomationPeer : FrameworkElementAutomationPeer {

		/// <summary>Initializes a new instance of the <see cref="DockableToolBarAutomationPeer"/> class.</summary>
		public DockableToolBarAutomationPeer(DockableToolBar owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.ToolBar;

		/// <inheritdoc/>
		protected override string GetClassNameCore() => nameof(DockableToolBar);

		/// <inheritdoc/>
		protected override string GetNameCore() {
			var name = base.GetNameCore();
			return string.IsNullOrEmpty(name) ? BarControlService.CoerceTitleFromLabel(this.Owner) ?? string.Empty : name;
		}
	}

	/// <summary>Exposes <see cref="DockableToolBarHost"/> types to UI Automation.</summary>
	public class DockableToolBarHostAutomationPeer : FrameworkElementAutomationPeer {

		/// <summary>Initializes a new instance of the <see cref="DockableToolBarHostAutomationPeer"/> class.</summary>
		public DockableToolBarHostAutomationPeer(DockableToolBarHost owner) : base(owner) { }

		/// <inheritdoc/>
		protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Pane;

		/// <inheritdoc/>
		protected override string GetClassNameCore() => nameof(DockableToolBarHost);
	}
}
