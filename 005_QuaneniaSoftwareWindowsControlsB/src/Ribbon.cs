using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using QuaneniaSoftware.Products.Bars;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using QuaneniaSoftware.Windows.Input;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// A ribbon: its items are <see cref="RibbonTabItem"/> tabs whose headers run along the top; the selected tab's
	/// groups show below them (or, while the ribbon is minimized, in a popup). It holds the application button, the
	/// backstage and the Quick Access ToolBar, and is the root bar control of everything in it.
	/// </summary>
	[TemplatePart(Name = TabHeaderItemsControlPartName, Type = typeof(RibbonTabHeaderItemsControl))]
	public class Ribbon : ItemsControl, IRootBarControl {

		private const string TabHeaderItemsControlPartName = "PART_TabHeaderItemsControl";

		/// <summary>Identifies the <see cref="AllowLabelsOnQuickAccessToolBar"/> dependency property.</summary>
		public static readonly DependencyProperty AllowLabelsOnQuickAccessToolBarProperty = DependencyProperty.Register(nameof(AllowLabelsOnQuickAccessToolBar), typeof(bool), typeof(Ribbon), new FrameworkPropertyMetadata(false, OnQuickAccessToolBarPropertyValueChanged));

		/// <summary>Identifies the <see cref="Backstage"/> dependency property.</summary>
		public static readonly DependencyProperty BackstageProperty = DependencyProperty.Register(nameof(Backstage), typeof(RibbonBackstage), typeof(Ribbon), new FrameworkPropertyMetadata(null, OnBackstagePropertyValueChanged));

		/// <summary>Identifies the <see cref="IsBackstageOpen"/> dependency property.</summary>
		public static readonly DependencyProperty IsBackstageOpenProperty = DependencyProperty.Register(nameof(IsBackstageOpen), typeof(bool), typeof(Ribbon), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsBackstageOpenPropertyValueChanged, CoerceIsBackstageOpenPropertyValue));

		/// <summary>Identifies the <see cref="IsMinimizable"/> dependency property.</summary>
		public static readonly DependencyProperty IsMinimizableProperty = DependencyProperty.Register(nameof(IsMinimizable), typeof(bool), typeof(Ribbon), new FrameworkPropertyMetadata(true, (d, e) => d.CoerceValue(IsMinimizedProperty)));

		/// <summary>Identifies the <see cref="IsMinimized"/> dependency property.</summary>
		public static readonly DependencyProperty IsMinimizedProperty = DependencyProperty.Register(nameof(IsMinimized), typeof(bool), typeof(Ribbon), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsMinimizedPropertyValueChanged, CoerceIsMinimizedPropertyValue));

		/// <summary>Identifies the <see cref="IsMinimizedPopupOpen"/> dependency property.</summary>
		public static readonly DependencyProperty IsMinimizedPopupOpenProperty = DependencyProperty.Register(nameof(IsMinimizedPopupOpen), typeof(bool), typeof(Ribbon), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null, (d, v) => ((Ribbon)d).IsMinimized ? v : false));

		/// <summary>Identifies the <see cref="ItemsPresenterMinHeight"/> dependency property.</summary>
		public static readonly DependencyProperty ItemsPresenterMinHeightProperty = DependencyProperty.Register(nameof(ItemsPresenterMinHeight), typeof(double), typeof(Ribbon), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the LayoutMode attached property, inherited by everything in a ribbon.</summary>
		public static readonly DependencyProperty LayoutModeProperty = DependencyProperty.RegisterAttached("LayoutMode", typeof(RibbonLayoutMode), typeof(Ribbon), new FrameworkPropertyMetadata(RibbonLayoutMode.Default, FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the <see cref="QuickAccessToolBarContent"/> dependency property.</summary>
		public static readonly DependencyProperty QuickAccessToolBarContentProperty = DependencyProperty.Register(nameof(QuickAccessToolBarContent), typeof(object), typeof(Ribbon), new FrameworkPropertyMetadata(null, OnQuickAccessToolBarPropertyValueChanged));

		/// <summary>Identifies the <see cref="QuickAccessToolBarLocation"/> dependency property.</summary>
		public static readonly DependencyProperty QuickAccessToolBarLocationProperty = DependencyProperty.Register(nameof(QuickAccessToolBarLocation), typeof(RibbonQuickAccessToolBarLocation), typeof(Ribbon), new FrameworkPropertyMetadata(RibbonQuickAccessToolBarLocation.Above, OnQuickAccessToolBarPropertyValueChanged));

		/// <summary>Identifies the <see cref="QuickAccessToolBarMode"/> dependency property.</summary>
		public static readonly DependencyProperty QuickAccessToolBarModeProperty = DependencyProperty.Register(nameof(QuickAccessToolBarMode), typeof(RibbonQuickAccessToolBarMode), typeof(Ribbon), new FrameworkPropertyMetadata(RibbonQuickAccessToolBarMode.Visible, OnQuickAccessToolBarPropertyValueChanged));

		/// <summary>Identifies the <see cref="SelectedTabItem"/> dependency property.</summary>
		public static readonly DependencyProperty SelectedTabItemProperty = DependencyProperty.Register(nameof(SelectedTabItem), typeof(RibbonTabItem), typeof(Ribbon), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedTabItemPropertyValueChanged));

		/// <summary>Identifies the <see cref="UserInterfaceDensity"/> dependency property.</summary>
		public static readonly DependencyProperty UserInterfaceDensityProperty = ThemeProperties.UserInterfaceDensityProperty.AddOwner(typeof(Ribbon));

		/// <summary>Identifies the <see cref="MenuOpening"/> routed event.</summary>
		public static readonly RoutedEvent MenuOpeningEvent = EventManager.RegisterRoutedEvent(nameof(MenuOpening), RoutingStrategy.Bubble, typeof(EventHandler<BarMenuEventArgs>), typeof(Ribbon));

		/// <summary>Identifies the <see cref="QuickAccessToolBarItemAdded"/> routed event.</summary>
		public static readonly RoutedEvent QuickAccessToolBarItemAddedEvent = EventManager.RegisterRoutedEvent(nameof(QuickAccessToolBarItemAdded), RoutingStrategy.Bubble, typeof(EventHandler<RibbonQuickAccessToolBarItemAddedEventArgs>), typeof(Ribbon));

		/// <summary>Identifies the <see cref="QuickAccessToolBarItemAdding"/> routed event.</summary>
		public static readonly RoutedEvent QuickAccessToolBarItemAddingEvent = EventManager.RegisterRoutedEvent(nameof(QuickAccessToolBarItemAdding), RoutingStrategy.Bubble, typeof(EventHandler<RibbonQuickAccessToolBarItemAddingEventArgs>), typeof(Ribbon));

		/// <summary>Identifies the <see cref="QuickAccessToolBarItemRemoved"/> routed event.</summary>
		public static readonly RoutedEvent QuickAccessToolBarItemRemovedEvent = EventManager.RegisterRoutedEvent(nameof(QuickAccessToolBarItemRemoved), RoutingStrategy.Bubble, typeof(EventHandler<RibbonQuickAccessToolBarItemRemovedEventArgs>), typeof(Ribbon));

		private ICloneService cloneService;

		static Ribbon() {
			KeyTipService.IsRootKeyTipScopeProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(true));
		}

		/// <summary>Initializes a new instance of the <see cref="Ribbon"/> class.</summary>
		public Ribbon() {
			this.DefaultStyleKey = typeof(Ribbon);
			BarControlService.SetRootBarControl(this, this);
			this.Loaded += this.OnLoaded;
			this.Unloaded += this.OnUnloaded;
		}

		/// <summary>Occurs before a menu the ribbon builds (options, Quick Access ToolBar, overflow and context menus) opens.</summary>
		public event EventHandler<BarMenuEventArgs> MenuOpening {
			add => this.AddHandler(MenuOpeningEvent, value);
			remove => this.RemoveHandler(MenuOpeningEvent, value);
		}

		/// <summary>Occurs after an item was added to the Quick Access ToolBar.</summary>
		public event EventHandler<RibbonQuickAccessToolBarItemAddedEventArgs> QuickAccessToolBarItemAdded {
			add => this.AddHandler(QuickAccessToolBarItemAddedEvent, value);
			remove => this.RemoveHandler(QuickAccessToolBarItemAddedEvent, value);
		}

		/// <summary>Occurs before an item is added to the Quick Access ToolBar; a handler may cancel it.</summary>
		public event EventHandler<RibbonQuickAccessToolBarItemAddingEventArgs> QuickAccessToolBarItemAdding {
			add => this.AddHandler(QuickAccessToolBarItemAddingEvent, value);
			remove => this.RemoveHandler(QuickAccessToolBarItemAddingEvent, value);
		}

		/// <summary>Occurs after an item was removed from the Quick Access ToolBar.</summary>
		public event EventHandler<RibbonQuickAccessToolBarItemRemovedEventArgs> QuickAccessToolBarItemRemoved {
			add => this.AddHandler(QuickAccessToolBarItemRemovedEvent, value);
			remove => this.RemoveHandler(QuickAccessToolBarItemRemovedEvent, value);
		}

		/// <summary>Gets or sets whether the items of the Quick Access ToolBar show their labels (below the ribbon only).</summary>
		public bool AllowLabelsOnQuickAccessToolBar {
			get => (bool)this.GetValue(AllowLabelsOnQuickAccessToolBarProperty);
			set => this.SetValue(AllowLabelsOnQuickAccessToolBarProperty, value);
		}

		/// <summary>Gets or sets the backstage the application button opens.</summary>
		public RibbonBackstage Backstage {
			get => (RibbonBackstage)this.GetValue(BackstageProperty);
			set => this.SetValue(BackstageProperty, value);
		}

		/// <summary>Gets or sets the service that clones controls into the Quick Access ToolBar and into menus.</summary>
		public ICloneService CloneService {
			get => this.cloneService ??= new BarsCloneService();
			set => this.cloneService = value;
		}

		/// <summary>Gets or sets whether the backstage is open.</summary>
		public bool IsBackstageOpen {
			get => (bool)this.GetValue(IsBackstageOpenProperty);
			set => this.SetValue(IsBackstageOpenProperty, value);
		}

		/// <summary>Gets or sets whether the ribbon may be minimized to its tab headers.</summary>
		public bool IsMinimizable {
			get => (bool)this.GetValue(IsMinimizableProperty);
			set => this.SetValue(IsMinimizableProperty, value);
		}

		/// <summary>Gets or sets whether the ribbon is minimized: the selected tab shows only in a popup, when its header is clicked.</summary>
		public bool IsMinimized {
			get => (bool)this.GetValue(IsMinimizedProperty);
			set => this.SetValue(IsMinimizedProperty, value);
		}

		/// <summary>Gets or sets whether the popup of a minimized ribbon is open.</summary>
		public bool IsMinimizedPopupOpen {
			get => (bool)this.GetValue(IsMinimizedPopupOpenProperty);
			set => this.SetValue(IsMinimizedPopupOpenProperty, value);
		}

		/// <summary>Gets whether the Quick Access ToolBar shows above the ribbon, in the title bar of a ribbon window.</summary>
		public bool IsQuickAccessToolBarVisibleAboveInTitleBar
			=> (this.QuickAccessToolBarMode == RibbonQuickAccessToolBarMode.Visible) && (this.QuickAccessToolBarLocation == RibbonQuickAccessToolBarLocation.Above)
				&& (Window.GetWindow(this) is RibbonWindow window) && (window.Ribbon == this);

		/// <summary>Gets or sets the least height of the selected tab's content.</summary>
		public double ItemsPresenterMinHeight {
			get => (double)this.GetValue(ItemsPresenterMinHeightProperty);
			set => this.SetValue(ItemsPresenterMinHeightProperty, value);
		}

		/// <summary>Gets or sets the layout mode.</summary>
		public RibbonLayoutMode LayoutMode {
			get => (RibbonLayoutMode)this.GetValue(LayoutModeProperty);
			set => this.SetValue(LayoutModeProperty, value);
		}

		/// <summary>Gets the Quick Access ToolBar, if the content is one.</summary>
		public RibbonQuickAccessToolBar QuickAccessToolBar => this.QuickAccessToolBarContent as RibbonQuickAccessToolBar;

		/// <summary>Gets or sets the content of the Quick Access ToolBar area, usually a <see cref="RibbonQuickAccessToolBar"/>.</summary>
		public object QuickAccessToolBarContent {
			get => this.GetValue(QuickAccessToolBarContentProperty);
			set => this.SetValue(QuickAccessToolBarContentProperty, value);
		}

		/// <summary>Gets or sets whether the Quick Access ToolBar shows above or below the ribbon.</summary>
		public RibbonQuickAccessToolBarLocation QuickAccessToolBarLocation {
			get => (RibbonQuickAccessToolBarLocation)this.GetValue(QuickAccessToolBarLocationProperty);
			set => this.SetValue(QuickAccessToolBarLocationProperty, value);
		}

		/// <summary>Gets or sets whether the Quick Access ToolBar shows.</summary>
		public RibbonQuickAccessToolBarMode QuickAccessToolBarMode {
			get => (RibbonQuickAccessToolBarMode)this.GetValue(QuickAccessToolBarModeProperty);
			set => this.SetValue(QuickAccessToolBarModeProperty, value);
		}

		/// <summary>Gets or sets the selected tab.</summary>
		public RibbonTabItem SelectedTabItem {
			get => (RibbonTabItem)this.GetValue(SelectedTabItemProperty);
			set => this.SetValue(SelectedTabItemProperty, value);
		}

		/// <summary>Gets or sets the density of the user interface.</summary>
		public UserInterfaceDensity UserInterfaceDensity {
			get => (UserInterfaceDensity)this.GetValue(UserInterfaceDensityProperty);
			set => this.SetValue(UserInterfaceDensityProperty, value);
		}

		private RibbonTabHeaderItemsControl TabHeaderItemsControl { get; set; }

		/// <summary>Gets the layout mode of the element.</summary>
		public static RibbonLayoutMode GetLayoutMode(DependencyObject obj) => (RibbonLayoutMode)(obj ?? throw new ArgumentNullException(nameof(obj))).GetValue(LayoutModeProperty);

		/// <summary>Sets the layout mode of the element and what it holds.</summary>
		public static void SetLayoutMode(DependencyObject obj, RibbonLayoutMode value) => (obj ?? throw new ArgumentNullException(nameof(obj))).SetValue(LayoutModeProperty, value);

		/// <summary>
		/// Clones a bar control for a menu: a button becomes a menu item (checkable for a toggle button), a popup or
		/// split button a menu item with a submenu, a separator a menu separator; other items are returned as they are.
		/// </summary>
		internal static object CloneItemForMenuContext(ICloneService cloneService, object original) {
			if (original is ControlWrapperVariantSizeItem wrapper)
				original = wrapper.Element;
			if (!(original is DependencyObject) || (cloneService == null))
				return original;

			var cloneOptions = new CloneOptions();
			switch (original) {
				case BarSplitButton _:
					cloneOptions.CloneType = typeof(BarSplitMenuItem);
					break;
				case BarPopupButtonBase _:
				case BarButton _:
					cloneOptions.CloneType = typeof(BarMenuItem);
					break;
				case Separator _:
					cloneOptions.CloneType = typeof(BarMenuSeparator);
					break;
			}

			var clone = cloneService.CreateClone(original, cloneOptions);
			if ((clone is MenuItem menuItem) && ((original is BarToggleButton) || (original is BarSplitToggleButton)))
				menuItem.IsCheckable = true;
			return clone;
		}

		/// <summary>Moves the selection indicator of the tab headers to the selected tab.</summary>
		internal void AnimateTabSelectionIndicator() => this.TabHeaderItemsControl?.ArrangeSelectionElement(true);

		/// <summary>Closes the popup of a minimized ribbon and focuses the selected tab's header.</summary>
		internal void CloseMinimizedPopupAndFocusSelectedTabHeader() {
			this.IsMinimizedPopupOpen = false;
			var tab = this.SelectedTabItem;
			if ((tab != null) && (this.TabHeaderItemsControl?.ItemContainerGenerator.ContainerFromItem(tab) is UIElement header))
				header.Focus();
		}

		/// <summary>Fills the menu of the ribbon's options button.</summary>
		internal void InitializeOptionsButtonMenu(RibbonOptionsButton button) {
			button.Items.Clear();
			this.AddRibbonLayoutMenuItems(button);
			button.Items.Add(MenuHelper.CreateBarMenuSeparator());
			this.AddQuickAccessToolBarMenuItems(button);
			this.RaiseMenuOpeningEvent(BarMenuKind.RibbonOptionsDropDown, button, button);
		}

		/// <summary>Fills the menu of the Quick Access ToolBar's customize button.</summary>
		internal void InitializeQuickAccessToolBarCustomizeButtonMenu(RibbonQuickAccessToolBarCustomizeButton button) {
			button.Items.Clear();
			button.Items.Add(MenuHelper.CreateBarMenuHeading(SR.GetString(SRName.UIRibbonMenuHeaderCustomizeQatText)));
			this.AddQuickAccessToolBarMenuItems(button);
			if (this.IsMinimizable) {
				button.Items.Add(MenuHelper.CreateBarMenuSeparator());
				button.Items.Add(MenuHelper.CreateBarMenuItem(null, SR.GetString(SRName.UIRibbonMenuItemMinimizeText), new DelegateCommand<object>(_ => this.ToggleMinimized()), null, this.IsMinimized));
			}
			this.RaiseMenuOpeningEvent(BarMenuKind.QuickAccessToolBarDropDown, button, button);
		}

		/// <summary>Fills the menu of a group's overflow button with menu clones of the group's controls that overflowed.</summary>
		internal void InitializeRibbonGroupOverflowButtonMenu(RibbonGroupOverflowButton button) {
			button.Items.Clear();
			var group = button.Owner;
			if (group != null)
				this.AddOverflowedItems(button, group);
			this.RaiseMenuOpeningEvent(BarMenuKind.TabGroupDropDown, button, group);
		}

		/// <summary>Fills the menu of a tab's overflow button: a heading and menu clones of the controls of each group that overflowed.</summary>
		internal void InitializeRibbonTabItemOverflowButtonMenu(RibbonTabItemOverflowButton button) {
			button.Items.Clear();
			var tab = button.Owner;
			if (tab != null) {
				for (int index = 0; index < tab.Items.Count; index++) {
					if (!((tab.ItemContainerGenerator.ContainerFromIndex(index) ?? tab.Items[index]) is RibbonGroup group) || (group.VariantSize != VariantSize.Collapsed))
						continue;
					if (button.Items.Count > 0)
						button.Items.Add(MenuHelper.CreateBarMenuSeparator());
					button.Items.Add(MenuHelper.CreateBarMenuHeading(BarControlService.CoerceTitleFromLabel(group)));
					this.AddOverflowedItems(button, group, true);
				}
			}
			this.RaiseMenuOpeningEvent(BarMenuKind.TabGroupDropDown, button, tab);
		}

		/// <summary>Called when a tab header takes keyboard focus: the tab is selected, unless the ribbon is minimized.</summary>
		internal void NotifyTabHeaderFocused(RibbonTabHeader header) {
			if (!this.IsMinimized && (header?.DataContext is RibbonTabItem tab) && (Keyboard.FocusedElement == header))
				this.SelectedTabItem = tab;
		}

		/// <summary>
		/// Called when a tab header is clicked (or its key tip typed, as a click count of 1): the tab is selected; a
		/// minimized ribbon opens its popup, and a double click minimizes or restores the ribbon.
		/// </summary>
		internal void NotifyTabHeaderSelected(RibbonTabHeader header, int clickCount) {
			if (!(header?.DataContext is RibbonTabItem tab))
				return;

			if ((clickCount >= 2) && this.IsMinimizable) {
				this.ToggleMinimized();
				return;
			}

			var wasSelected = (this.SelectedTabItem == tab);
			this.SelectedTabItem = tab;
			if (this.IsMinimized && (clickCount > 0))
				this.IsMinimizedPopupOpen = !(wasSelected && this.IsMinimizedPopupOpen);
		}

		/// <summary>Opens the context menu of a recent document item in the backstage.</summary>
		internal bool OpenContextMenuForRecentDocumentItem(RecentDocumentItem item) {
			var menu = MenuHelper.CreateBarContextMenu(this, item);
			if (!this.RaiseMenuOpeningEvent(BarMenuKind.ControlContextMenu, menu, item) || (menu.Items.Count == 0))
				return false;
			menu.IsOpen = true;
			return true;
		}

		internal void RaiseQuickAccessToolBarItemAddedEvent(RibbonQuickAccessToolBarItemAddedEventArgs e) => this.RaiseEvent(e);

		internal void RaiseQuickAccessToolBarItemAddingEvent(RibbonQuickAccessToolBarItemAddingEventArgs e) => this.RaiseEvent(e);

		internal void RaiseQuickAccessToolBarItemRemovedEvent(RibbonQuickAccessToolBarItemRemovedEventArgs e) => this.RaiseEvent(e);

		/// <summary>Minimizes the ribbon, or restores a minimized one.</summary>
		public void ToggleMinimized() {
			if (this.IsMinimizable || this.IsMinimized)
				this.IsMinimized = !this.IsMinimized;
		}

		/// <inheritdoc/>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			this.TabHeaderItemsControl = this.GetTemplateChild(TabHeaderItemsControlPartName) as RibbonTabHeaderItemsControl;
			if ((this.TabHeaderItemsControl != null) && (this.TabHeaderItemsControl.ItemsSource == null))
				this.TabHeaderItemsControl.ItemsSource = this.Items;
		}

		/// <summary>Opens the ribbon's context menu for an element: add it to or remove it from the Quick Access ToolBar, move the toolbar, minimize the ribbon.</summary>
		public bool OpenContextMenuForElement(DependencyObject sourceObj) {
			var target = MenuHelper.FindContextMenuTarget(sourceObj);
			if ((target == null) || !BarControlService.GetAllowContextMenu(target))
				return false;

			var menu = MenuHelper.CreateBarContextMenu(this, target);
			var qat = this.QuickAccessToolBar;
			if (qat != null) {
				if (BarControlService.GetIsInRibbonQuickAccessToolBar(target)) {
					menu.Items.Add(MenuHelper.CreateBarMenuItem(null, SR.GetString(SRName.UIRibbonMenuItemRemoveFromQatText), new DelegateCommand<object>(_ => qat.TryRemoveElement(target, true))));
				}
				else if (RibbonQuickAccessToolBar.TryFindElementToClone(target, out var elementToClone, out _)) {
					var key = BarControlService.GetKey(elementToClone);
					var isInToolBar = (key != null) && (qat.FindItemContainerWithKey(key) != null);
					var addItem = MenuHelper.CreateBarMenuItem(null, SR.GetString(SRName.UIRibbonMenuItemAddToQatText), new DelegateCommand<object>(_ => qat.TryAddElement(elementToClone, true)));
					addItem.IsEnabled = !isInToolBar;
					menu.Items.Add(addItem);
				}
				if (menu.Items.Count > 0)
					menu.Items.Add(MenuHelper.CreateBarMenuSeparator());
				this.AddQuickAccessToolBarLocationMenuItem(menu);
			}
			if (this.IsMinimizable)
				menu.Items.Add(MenuHelper.CreateBarMenuItem(null, SR.GetString(SRName.UIRibbonMenuItemMinimizeText), new DelegateCommand<object>(_ => this.ToggleMinimized()), null, this.IsMinimized));

			if (!this.RaiseMenuOpeningEvent(BarMenuKind.ControlContextMenu, menu, target))
				return false;
			menu.IsOpen = true;
			return true;
		}

		bool IRootBarControl.NotifyMenuOpening(BarMenuItem menuItem) => this.RaiseMenuOpeningEvent(BarMenuKind.MenuItemSubmenu, menuItem, menuItem);

		bool IRootBarControl.NotifyMenuOpening(BarPopupButtonBase popupButton) => this.RaiseMenuOpeningEvent(BarMenuKind.PopupButtonMenu, popupButton, popupButton);

		/// <inheritdoc/>
		protected override DependencyObject GetContainerForItemOverride() => new RibbonTabItem();

		/// <inheritdoc/>
		protected override bool IsItemItsOwnContainerOverride(object item) => item is RibbonTabItem;

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new RibbonAutomationPeer(this);

		/// <inheritdoc/>
		protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			base.OnItemsChanged(e);
			this.EnsureSelectedTabItem();
		}

		/// <summary>Called before a menu the ribbon built opens; a derived class may change or cancel it.</summary>
		protected virtual void OnMenuOpening(BarMenuEventArgs e) {
		}

		private void AddOverflowedItems(ItemsControl menu, RibbonGroup group, bool includeAll = false) {
			for (int index = 0; index < group.Items.Count; index++) {
				var child = group.ItemContainerGenerator.ContainerFromIndex(index) ?? group.Items[index] as DependencyObject;
				if ((child == null) || (!includeAll && (BarControlService.GetVariantSize(child) != VariantSize.Collapsed)))
					continue;
				var clone = CloneItemForMenuContext(this.CloneService, child);
				if ((clone != null) && (clone != child))
					menu.Items.Add(clone);
			}
		}

		private void AddQuickAccessToolBarLocationMenuItem(ItemsControl menu) {
			var isAbove = this.QuickAccessToolBarLocation == RibbonQuickAccessToolBarLocation.Above;
			menu.Items.Add(MenuHelper.CreateBarMenuItem(null, SR.GetString(isAbove ? SRName.UIRibbonMenuItemShowBelowRibbonText : SRName.UIRibbonMenuItemShowAboveRibbonText),
				new DelegateCommand<object>(_ => this.QuickAccessToolBarLocation = isAbove ? RibbonQuickAccessToolBarLocation.Below : RibbonQuickAccessToolBarLocation.Above)));
		}

		private void AddQuickAccessToolBarMenuItems(ItemsControl menu) {
			var isVisible = this.QuickAccessToolBarMode == RibbonQuickAccessToolBarMode.Visible;
			menu.Items.Add(MenuHelper.CreateBarMenuItem(null, SR.GetString(isVisible ? SRName.UIRibbonMenuItemHideQatText : SRName.UIRibbonMenuItemShowQatText),
				new DelegateCommand<object>(_ => this.QuickAccessToolBarMode = isVisible ? RibbonQuickAccessToolBarMode.Hidden : RibbonQuickAccessToolBarMode.Visible)));
			if (!isVisible)
				return;

			this.AddQuickAccessToolBarLocationMenuItem(menu);
			// Labels show only below the ribbon.
			if (this.QuickAccessToolBarLocation == RibbonQuickAccessToolBarLocation.Below) {
				var allowLabels = this.AllowLabelsOnQuickAccessToolBar;
				menu.Items.Add(MenuHelper.CreateBarMenuItem(null, SR.GetString(allowLabels ? SRName.UIRibbonMenuItemHideQatItemLabelsText : SRName.UIRibbonMenuItemShowQatItemLabelsText),
					new DelegateCommand<object>(_ => this.AllowLabelsOnQuickAccessToolBar = !allowLabels)));
			}
		}

		private void AddRibbonLayoutMenuItems(ItemsControl menu) {
			menu.Items.Add(MenuHelper.CreateBarMenuHeading(SR.GetString(SRName.UIRibbonMenuHeaderRibbonLayoutText)));
			var isSimplified = this.LayoutMode == RibbonLayoutMode.Simplified;
			menu.Items.Add(MenuHelper.CreateBarMenuItem(null, SR.GetString(SRName.UIRibbonMenuItemClassicRibbonText), new DelegateCommand<object>(_ => this.LayoutMode = RibbonLayoutMode.Default), null, !isSimplified));
			menu.Items.Add(MenuHelper.CreateBarMenuItem(null, SR.GetString(SRName.UIRibbonMenuItemSimplifiedRibbonText), new DelegateCommand<object>(_ => this.LayoutMode = RibbonLayoutMode.Simplified), null, isSimplified));
			if (this.IsMinimizable) {
				menu.Items.Add(MenuHelper.CreateBarMenuHeading(SR.GetString(SRName.UIRibbonMenuHeaderShowRibbonText)));
				menu.Items.Add(MenuHelper.CreateBarMenuItem(null, SR.GetString(SRName.UIRibbonMenuItemAlwaysShowRibbonText), new DelegateCommand<object>(_ => this.IsMinimized = false), null, !this.IsMinimized));
				menu.Items.Add(MenuHelper.CreateBarMenuItem(null, SR.GetString(SRName.UIRibbonMenuItemCollapseRibbonText), new DelegateCommand<object>(_ => this.IsMinimized = true), null, this.IsMinimized));
			}
		}

		/// <summary>A ribbon always shows a tab: the first one, when none is selected or the selected one went away.</summary>
		private void EnsureSelectedTabItem() {
			var selected = this.SelectedTabItem;
			if ((selected != null) && (this.Items.Contains(selected) || (this.ItemContainerGenerator.ContainerFromItem(selected) != null) || (ItemsControl.ItemsControlFromItemContainer(selected) == this)))
				return;
			var first = Enumerable.Range(0, this.Items.Count).Select(i => (this.ItemContainerGenerator.ContainerFromIndex(i) ?? this.Items[i]) as RibbonTabItem).FirstOrDefault(t => t != null);
			this.SetCurrentValue(SelectedTabItemProperty, first);
		}

		private static object CoerceIsBackstageOpenPropertyValue(DependencyObject obj, object value) => (((Ribbon)obj).Backstage == null) ? false : value;

		private static object CoerceIsMinimizedPropertyValue(DependencyObject obj, object value) => (!((Ribbon)obj).IsMinimizable) ? false : value;

		private static void OnBackstagePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var ribbon = (Ribbon)obj;
			if (e.OldValue is RibbonBackstage oldBackstage)
				oldBackstage.Ribbon = null;
			if (e.NewValue is RibbonBackstage newBackstage)
				newBackstage.Ribbon = ribbon;
			ribbon.CoerceValue(IsBackstageOpenProperty);
		}

		private static void OnIsBackstageOpenPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var ribbon = (Ribbon)obj;
			var backstage = ribbon.Backstage;
			if ((backstage != null) && (backstage.IsOpen != (bool)e.NewValue))
				backstage.IsOpen = (bool)e.NewValue;
			ribbon.QuickAccessToolBar?.CoerceVisibility();
		}

		private static void OnIsMinimizedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var ribbon = (Ribbon)obj;
			ribbon.CoerceValue(IsMinimizedPopupOpenProperty);
			(UIElementAutomationPeer.FromElement(ribbon) as RibbonAutomationPeer)?.RaisePropertyChangedEvent(System.Windows.Automation.ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty,
				(bool)e.OldValue ? System.Windows.Automation.ExpandCollapseState.Collapsed : System.Windows.Automation.ExpandCollapseState.Expanded,
				(bool)e.NewValue ? System.Windows.Automation.ExpandCollapseState.Collapsed : System.Windows.Automation.ExpandCollapseState.Expanded);
		}

		private static void OnQuickAccessToolBarPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var ribbon = (Ribbon)obj;
			var qat = ribbon.QuickAccessToolBar;
			if (qat == null)
				return;
			BarControlService.SetRootBarControl(qat, ribbon);
			qat.Location = ribbon.QuickAccessToolBarLocation;
			qat.AllowLabels = ribbon.AllowLabelsOnQuickAccessToolBar;
			qat.CoerceVisibility();
		}

		private static void OnSelectedTabItemPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var ribbon = (Ribbon)obj;
			if (e.OldValue is RibbonTabItem oldTab)
				oldTab.IsSelected = false;
			if (e.NewValue is RibbonTabItem newTab)
				newTab.IsSelected = true;
			ribbon.TabHeaderItemsControl?.ArrangeSelectionElement(true);
		}

		private void OnLoaded(object sender, RoutedEventArgs e) {
			(Window.GetWindow(this) as RibbonWindow)?.UpdateAttachedRibbon(this, true);
			KeyTipService.UpdateIsActiveRootKeyTipScope(this);
			this.EnsureSelectedTabItem();
			this.QuickAccessToolBar?.CoerceVisibility();
		}

		private void OnUnloaded(object sender, RoutedEventArgs e) {
			(Window.GetWindow(this) as RibbonWindow)?.UpdateAttachedRibbon(this, false);
			KeyTipService.UpdateIsActiveRootKeyTipScope(this);
		}

		private bool RaiseMenuOpeningEvent(BarMenuKind kind, ItemsControl menu, object owner) {
			var e = new BarMenuEventArgs(kind) { Menu = menu, Owner = owner, RoutedEvent = MenuOpeningEvent, Source = this };
			this.OnMenuOpening(e);
			this.RaiseEvent(e);
			return !e.Cancel;
		}
	}
}
