using QuaneniaSoftware.Products.Bars;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using QuaneniaSoftware.Windows.Data;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows.Themes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Threading;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Hosts dockable tool bars.
	/// </summary>
	[ContentProperty("Child")]
	public class DockableToolBarHost : ItemsControl, IRootBarControl, IVariantLayoutHost {

		private ICloneService cloneService;
		private object itemBeingGenerated;
		private DockableToolBarDragProcessor toolBarDragProcessor;

		internal const double DefaultLineSpacing = 1.0;
		internal static readonly Thickness DefaultOuterPadding = new Thickness(1.0);
		internal const double DefaultToolBarItemSpacing = 1.0;
		internal const double DefaultToolBarSpacing = 1.0;

		/// <summary>Identifies the <see cref="CanToolBarsFloat"/> dependency property.</summary>
		public static readonly DependencyProperty CanToolBarsFloatProperty = DependencyProperty.Register("CanToolBarsFloat", typeof(bool), typeof(DockableToolBarHost), new FrameworkPropertyMetadata(true, OnCanToolBarsFloatPropertyValueChanged));
		
		/// <summary>Identifies the <see cref="Child"/> dependency property.</summary>
		public static readonly DependencyProperty ChildProperty = DependencyProperty.Register("Child", typeof(UIElement), typeof(DockableToolBarHost), new FrameworkPropertyMetadata(null));
		
		/// <summary>Identifies the <see cref="ControlVariants"/> dependency property.</summary>
		public static readonly DependencyProperty ControlVariantsProperty = DependencyProperty.Register("ControlVariants", typeof(VariantCollection), typeof(DockableToolBarHost), new FrameworkPropertyMetadata(null, OnControlVariantsPropertyValueChanged));
		
		/// <summary>Identifies the <see cref="ItemContainerTemplateSelector"/> dependency property.</summary>
		public static readonly DependencyProperty ItemContainerTemplateSelectorProperty = BarControlService.ItemContainerTemplateSelectorProperty.AddOwner(typeof(DockableToolBarHost), new FrameworkPropertyMetadata(OnItemContainerTemplateSelectorPropertyValueChanged));
		
		/// <summary>Identifies the <see cref="LineSpacing"/> dependency property.</summary>
		public static readonly DependencyProperty LineSpacingProperty = DependencyProperty.Register("LineSpacing", typeof(double), typeof(DockableToolBarHost), new FrameworkPropertyMetadata(DefaultLineSpacing, OnInvalidatePanelMeasurePropertyValueChanged), ValidationHelper.ValidateDoubleIsPositive);
		
		/// <summary>Identifies the <see cref="OuterPadding"/> dependency property.</summary>
		public static readonly DependencyProperty OuterPaddingProperty = DependencyProperty.Register("OuterPadding", typeof(Thickness), typeof(DockableToolBarHost), new FrameworkPropertyMetadata(DefaultOuterPadding, OnInvalidatePanelMeasurePropertyValueChanged));
		
		/// <summary>Identifies the <see cref="ToolBarItemSpacing"/> dependency property.</summary>
		public static readonly DependencyProperty ToolBarItemSpacingProperty = DependencyProperty.Register("ToolBarItemSpacing", typeof(double), typeof(DockableToolBarHost), new FrameworkPropertyMetadata(DefaultToolBarItemSpacing), ValidationHelper.ValidateDoubleIsPositive);
		
		/// <summary>Identifies the <see cref="ToolBarSpacing"/> dependency property.</summary>
		public static readonly DependencyProperty ToolBarSpacingProperty = DependencyProperty.Register("ToolBarSpacing", typeof(double), typeof(DockableToolBarHost), new FrameworkPropertyMetadata(DefaultToolBarSpacing, OnInvalidatePanelMeasurePropertyValueChanged), ValidationHelper.ValidateDoubleIsPositive);
		
		/// <summary>Identifies the <see cref="ToolBarsHaveGrippers"/> dependency property.</summary>
		public static readonly DependencyProperty ToolBarsHaveGrippersProperty = DependencyProperty.Register("ToolBarsHaveGrippers", typeof(bool), typeof(DockableToolBarHost), new FrameworkPropertyMetadata(true, OnToolBarsHaveGrippersPropertyValueChanged));
		
		/// <summary>Identifies the <see cref="ToolBarsHaveOptionsButtons"/> dependency property.</summary>
		public static readonly DependencyProperty ToolBarsHaveOptionsButtonsProperty = DependencyProperty.Register("ToolBarsHaveOptionsButtons", typeof(bool), typeof(DockableToolBarHost), new FrameworkPropertyMetadata(true, OnToolBarsHaveOptionsButtonsPropertyValueChanged));
		
		/// <summary>Identifies the <see cref="UserInterfaceDensity"/> dependency property.</summary>
		public static readonly DependencyProperty UserInterfaceDensityProperty = ThemeProperties.UserInterfaceDensityProperty.AddOwner(typeof(DockableToolBarHost), new FrameworkPropertyMetadata(UserInterfaceDensity.Normal));

		/// <summary>Identifies the <see cref="MenuOpeningEvent"/> routed event.</summary>
		public static readonly RoutedEvent MenuOpeningEvent = EventManager.RegisterRoutedEvent("MenuOpening", RoutingStrategy.Bubble, typeof(EventHandler<BarMenuEventArgs>), typeof(DockableToolBarHost));

		/// <summary>
		/// Initializes the <see cref="DockableToolBarHost"/> class.
		/// </summary>
		static DockableToolBarHost() {
			// The default Padding reuses the line spacing value on all sides, 1.0 each, and
			// changing it re-measures the panel.
			Control.PaddingProperty.OverrideMetadata(typeof(DockableToolBarHost), new FrameworkPropertyMetadata(new Thickness(DefaultLineSpacing), OnInvalidatePanelMeasurePropertyValueChanged));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DockableToolBarHost"/> class.
		/// </summary>
		public DockableToolBarHost() {
			DefaultStyleKey = typeof(DockableToolBarHost);
			
			// The host registers itself as its own root bar control so that descendant bar
			// controls route menu notifications to it.
			BarControlService.SetRootBarControl(this, this);

			// Tool bar content is laid out with the simplified ribbon layout mode.
			Ribbon.SetLayoutMode(this, RibbonLayoutMode.Simplified);
		}
		
		/// <summary>
		/// Invalidates the variant layout for the visual.
		/// </summary>
		void IVariantLayoutHost.InvalidateVariantLayout() {
			InvalidateVariants();
		}
		
		internal Window GetAncestorWindow() {
			return Window.GetWindow(this);
		}

		private void HideAllFloatingToolBars() {
			BarsHelper.ExecuteOnItemsControlChildren<DockableToolBar>(this, (t) => { if (t.IsFloating) t.RemoveFromFloatingHostWindow(true); });
		}
		
		private void InvalidateItemsHostPanelLayout() {
			// The measure is invalidated from the panel up to this host, so intermediate template
			// elements re-measure too.
			VisualTreeHelperExtended.InvalidateMeasureForVisualAncestorPath<DockableToolBarHost>(ItemsHostPanel);
		}
		
		private void InvalidateVariants() {
			// The panel exists only once the template is applied. Before that there are no lines
			// to invalidate.
			var lines = this.ItemsHostPanel?.Lines;
			if (lines != null) {
				foreach (var line in lines)
					line.InvalidateVariants();
			}

			// Before load the first measure pass lays things out anyway, so invalidation is
			// skipped.
			if (this.IsLoaded) 
				InvalidateItemsHostPanelLayout();
		}
		
		internal bool IsDragging {
			get { return (toolBarDragProcessor != null); }
		}
		
		internal DockableToolBarHostPanel ItemsHostPanel { get; set; }

		private static void OnCanToolBarsFloatPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// Turning floating off docks every floating tool bar. Turning it back on leaves docked
			// bars where they are.
			if (false.Equals(e.NewValue)) {
				BarsHelper.ExecuteOnItemsControlChildren<DockableToolBar>((DockableToolBarHost)obj, (t) => {
					if (t.IsFloating) t.IsFloating = false;
				});
			}
		}

		private static void OnControlVariantsPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((DockableToolBarHost)obj).InvalidateVariants();
		}
		
		private static void OnInvalidatePanelMeasurePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			DockableToolBarHost dockableToolBarHost = (DockableToolBarHost)obj;
			if (dockableToolBarHost.IsLoaded) 
				dockableToolBarHost.InvalidateItemsHostPanelLayout();
		}
		
		private static void OnItemContainerTemplateSelectorPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((DockableToolBarHost)obj).UpdateItemsSourceForItemContainerTemplateSelectorChange();
		}

		private static void OnToolBarsHaveGrippersPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			BarsHelper.ExecuteOnItemsControlChildren<DockableToolBar>((DockableToolBarHost)obj, (t) => { t.UpdateHasGripperResolved(); });
		}

		private static void OnToolBarsHaveOptionsButtonsPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			BarsHelper.ExecuteOnItemsControlChildren<DockableToolBar>((DockableToolBarHost)obj, (t) => { t.UpdateHasOptionsButtonResolved(); });
		}

		/// <summary>
		/// Unsubscribing and clearing the field ends IsDragging and lets the processor be
		/// collected.
		/// </summary>
		private void OnToolBarDragProcessorStopped(object sender, EventArgs e) {
			if (toolBarDragProcessor != null) {
				toolBarDragProcessor.Stopped -= this.OnToolBarDragProcessorStopped;
				toolBarDragProcessor = null;
			}
		}

		private void ShowAllFloatingToolBars() {
			BarsHelper.ExecuteOnItemsControlChildren<DockableToolBar>(this, (t) => { if (t.IsFloating) t.Float(); });
		}

		internal void StartToolBarDrag(DockableToolBar toolBar, Point gripperDragOffset) {
			// StartDrag may return null when no drag begins, and then IsDragging stays false.
			toolBarDragProcessor = DockableToolBarDragProcessor.StartDrag(toolBar, gripperDragOffset);
			if (toolBarDragProcessor != null)
				toolBarDragProcessor.Stopped += this.OnToolBarDragProcessorStopped;
		}

		private void UpdateFloatingToolBarVisibility(bool isVisible) {
			if (isVisible) {
				// Both branches are deferred to Render priority, and IsVisible is checked again
				// when the action runs. A quick hide and show, as during a tab switch, then
				// settles on the final state instead of flickering the floating windows.
				this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() => {
					if (this.IsVisible) this.ShowAllFloatingToolBars();
				}));
			}
			else {
				this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() => {
					if (!this.IsVisible) this.HideAllFloatingToolBars();
				}));
			}
		}

		/// <summary>
		/// Instructs the container generator to recheck whether
		/// the control's ItemContainerTemplateSelector implementation is
		/// "stale" and returns a different container than it did
		/// previously when creating the data container.
		/// </summary>
		private void UpdateItemsSourceForItemContainerTemplateSelectorChange() {
			// Resetting ItemsSource makes the generator rebuild every container so the new
			// selector can pick a container type per item. This only runs once containers already
			// exist and an ItemsSource is set. Items added directly to Items are left as they are.
			if ((ItemContainerTemplateSelector != null) && (ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)) {
				IEnumerable existingItemsSource = ItemsSource;
				if (existingItemsSource != null) {
					// Capture the binding before clearing, because assigning null replaces any
					// binding on ItemsSource. If a binding existed it is restored so the source
					// stays live. Otherwise the same collection instance is assigned back.
					Binding itemsSourceBinding = BindingOperations.GetBinding(this, ItemsSourceProperty);
					ItemsSource = null;
					if (itemsSourceBinding != null)
						SetBinding(ItemsSourceProperty, itemsSourceBinding);
					else
						ItemsSource = existingItemsSource;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the tool bars can float.
		/// </summary>
		public bool CanToolBarsFloat {
			get { return (bool)GetValue(CanToolBarsFloatProperty); }
			set { SetValue(CanToolBarsFloatProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets the child of the tool bar host.
		/// </summary>
		public UIElement Child {
			get { return (UIElement)GetValue(ChildProperty); }
			set { SetValue(ChildProperty, value); }
		}
		
		/// <summary>
		/// Called when an item's container is cleared.
		/// </summary>
		/// <param name="element">The container element being cleared.</param>
		/// <param name="item">The item that was stored in the container element.</param>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item) {
			// This undoes the density binding and the item spacing binding made in
			// PrepareContainerForItemOverride, so recycled or removed containers do not stay tied
			// to this host.
			if (element != null)
				BarsHelper.ClearCommonParentElementPropertyBindings(element, ThemeProperties.UserInterfaceDensityProperty);
			
			DockableToolBar dockableToolBar = element as DockableToolBar;
			if (dockableToolBar != null) {
				BindingOperations.ClearBinding(dockableToolBar, DockableToolBar.ItemSpacingProperty);
			}

			base.ClearContainerForItemOverride(element, item);
		}
		
		/// <summary>
		/// Gets or sets the clone service.
		/// </summary>
		public ICloneService CloneService {
			// A default clone service is created lazily on first use. Setting null brings back a
			// fresh default on the next read.
			get { return cloneService ?? (cloneService = new BarsCloneService()); }
			set { cloneService = value; }
		}
		
		/// <summary>
		/// Gets or sets a set of variants to control how the items are laid out in hosts for dockable tool bars.
		/// </summary>
		/// <remarks>When the <see cref="DockableToolBarHost"/> lays out its content, it will tell its host panel to use
		/// its <see cref="VariantCollection"/> to calculate how to layout itself.</remarks>
		public VariantCollection ControlVariants {
			get { return (VariantCollection)GetValue(ControlVariantsProperty); }
			set { SetValue(ControlVariantsProperty, value); }
		}
		
		/// <summary>
		/// Creates or identifies the element used to display a given item.
		/// </summary>
		/// <returns>The element that is used to display a given item.</returns>
		protected override DependencyObject GetContainerForItemOverride() {
			// IsItemItsOwnContainerOverride stashes the item just before this method is called,
			// because this override gets no item argument. The field is cleared right away so a
			// stale item is never handed to the selector for a later container.
			object currentItemBeingGenerated = this.itemBeingGenerated;
			this.itemBeingGenerated = null;

			// If an ItemContainerTemplateSelector exists, try to have it return the right container type for the type of item.
			// Fallback to the default generated container if not.
			ItemContainerTemplateSelector itemContainerTemplateSelector = BarControlService.GetItemContainerTemplateSelector(this);
			// The selector may return null for an item type it does not handle. In that case the
			// default container from the base class is used.
			DependencyObject itemContainer = (itemContainerTemplateSelector != null ? BarsHelper.CreateItemsControlContainer(itemContainerTemplateSelector, this, currentItemBeingGenerated) : null);
			if (itemContainer == null)
				itemContainer = base.GetContainerForItemOverride();

			return itemContainer;
		}
		
		/// <summary>
		/// Returns a value that indicates whether the specified item is (or is eligible to be) its own container.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns><c>True</c> if the item can be used as its own container.</returns>
		protected override bool IsItemItsOwnContainerOverride(object item) {
			// Only items that need a generated container are stashed for
			// GetContainerForItemOverride. Items that are their own container never reach that
			// method.
			bool result = base.IsItemItsOwnContainerOverride(item);
			if (!result)
				this.itemBeingGenerated = item;

			return result;
		}

		/// <summary>
		/// Gets or sets the item container template selector to use.
		/// </summary>
		/// <value>The item container template selector to use.</value>
		public ItemContainerTemplateSelector ItemContainerTemplateSelector {
			get { return (ItemContainerTemplateSelector)GetValue(ItemContainerTemplateSelectorProperty); }
			set { SetValue(ItemContainerTemplateSelectorProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets the spacing between each line in the ToolBarHost.
		/// </summary>
		public double LineSpacing {
			get { return (double)GetValue(LineSpacingProperty); }
			set { SetValue(LineSpacingProperty, value); }
		}
		
		/// <summary>
		/// Returns the <see cref="System.Windows.Automation.Peers.AutomationPeer"/>
		/// for this <see cref="DockableToolBarHost"/>.
		/// </summary>
		/// <returns>The <see cref="System.Windows.Automation.Peers.AutomationPeer"/> for this <see cref="DockableToolBarHost"/>.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new DockableToolBarHostAutomationPeer(this);
		}

		/// <summary>
		/// Called when a dependency property changed.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);

			if (e.Property == UIElement.IsVisibleProperty)
				this.UpdateFloatingToolBarVisibility((bool)e.NewValue);
		}
		
		/// <summary>
		/// Gets or sets the outer padding around the edges of the ToolBarHost.
		/// </summary>
		public Thickness OuterPadding {
			get { return (Thickness)GetValue(OuterPaddingProperty); }
			set { SetValue(OuterPaddingProperty, value); }
		}

		/// <summary>
		/// Prepares an item container for a particular item.
		/// </summary>
		/// <param name="element">The item container to prepare.</param>
		/// <param name="item">The item to place in the container.</param>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			// This runs before any binding, so an element unfit for the tool bar context is
			// rejected before it is changed.
			BarsHelper.ValidateContainerForToolBarContext(element);

			if (element != null) {
				BarsHelper.BindToCommonPropertiesFromParentElement(element, this, ThemeProperties.UserInterfaceDensityProperty);
			}
			
			DockableToolBar dockableToolBar = element as DockableToolBar;
			if (dockableToolBar != null) {
				dockableToolBar.BindToProperty(DockableToolBar.ItemSpacingProperty, this, DockableToolBarHost.ToolBarItemSpacingProperty, BindingMode.OneWay);
				
				// Gripper and options button state are resolved right away, because the change
				// callbacks only reach containers that already exist.
				dockableToolBar.UpdateHasGripperResolved();
				dockableToolBar.UpdateHasOptionsButtonResolved();
			}

			base.PrepareContainerForItemOverride(element, item);
		}

		/// <summary>
		/// Gets or sets the spacing between each overflow box in the ToolBarHost (vertical spacing in a horizontal layout, vice-verso for vertical).
		/// </summary>
		public double ToolBarItemSpacing {
			get { return (double)GetValue(ToolBarItemSpacingProperty); }
			set { SetValue(ToolBarItemSpacingProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets the spacing between each tool bar in the ToolBarHost (horizontal spacing in a horizontal layout, vertical vice-verso).
		/// </summary>
		public double ToolBarSpacing {
			get { return (double)GetValue(ToolBarSpacingProperty); }
			set { SetValue(ToolBarSpacingProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets whether multi-row tool bars will display a gripper button to the left (or top) side of the tool bar.
		/// </summary>
		public bool ToolBarsHaveGrippers {
			get { return (bool)GetValue(ToolBarsHaveGrippersProperty); }
			set { SetValue(ToolBarsHaveGrippersProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets whether multi-row tool bars will display an options button to the right (or bottom) side of the tool bar.
		/// </summary>
		public bool ToolBarsHaveOptionsButtons {
			get { return (bool)GetValue(ToolBarsHaveOptionsButtonsProperty); }
			set { SetValue(ToolBarsHaveOptionsButtonsProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets the user interface density.
		/// </summary>
		public UserInterfaceDensity UserInterfaceDensity {
			get { return (UserInterfaceDensity)GetValue(UserInterfaceDensityProperty); }
			set { SetValue(UserInterfaceDensityProperty, value); }
		}

		/// <summary>
		/// Occurs before a generated menu is opened, allowing for customization.
		/// </summary>
		[Description("Occurs before a generated menu is opened, allowing for customization.")]
		public event EventHandler<BarMenuEventArgs> MenuOpening {
			add { AddHandler(MenuOpeningEvent, value); }
			remove { RemoveHandler(MenuOpeningEvent, value); }
		}
		
		internal bool RaiseMenuOpeningEvent(BarMenuKind kind, System.Windows.Controls.ItemsControl menu, object owner, out System.Windows.Controls.ContextMenu contextMenu) {
			var eventArgs = new BarMenuEventArgs(kind) { Menu = menu, Owner = owner };
			// Any route or source already set on the args is kept. Defaults are filled in only
			// when they are unset.
			if (eventArgs.RoutedEvent == null)
				eventArgs.RoutedEvent = MenuOpeningEvent;
			if (eventArgs.Source == null)
				eventArgs.Source = this;

			// The virtual override runs before routed handlers, so a derived class sees the menu
			// first and handlers can still change or cancel it.
			this.OnMenuOpening(eventArgs);
			RaiseEvent(eventArgs);

			// Handlers may replace Menu. The caller gets whatever is there afterwards, or null
			// when it is not a ContextMenu.
			contextMenu = eventArgs.Menu as System.Windows.Controls.ContextMenu;

			// A context menu with no items after customization is not shown, which also covers a
			// handler that set Menu to null. Other menu kinds open even when empty, unless
			// cancelled.
			if (!eventArgs.Cancel) {
				if (menu is System.Windows.Controls.ContextMenu)
					return ((eventArgs.Menu?.Items.Count ?? 0) > 0);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Called before a generated menu is opened, allowing for customization.
		/// </summary>
		protected virtual void OnMenuOpening(BarMenuEventArgs e) {
		}

		#region IRootBarControl interface implementation

		bool IRootBarControl.NotifyMenuOpening(BarMenuItem menuItem) {
			System.Windows.Controls.ContextMenu contextMenu;
			return this.RaiseMenuOpeningEvent(BarMenuKind.MenuItemSubmenu, menuItem, null, out contextMenu);
		}

		bool IRootBarControl.NotifyMenuOpening(BarPopupButtonBase popupButton) {
			var kind = BarMenuKind.PopupButtonMenu;
			object owner = null;

			var dockableToolBarOptionsButton = popupButton as DockableToolBarOptionsButton;
			if (dockableToolBarOptionsButton != null) {
				kind = BarMenuKind.DockableToolBarOptionsButtonMenu;
				owner = dockableToolBarOptionsButton.Owner;
			}

			System.Windows.Controls.ContextMenu contextMenu;
			return this.RaiseMenuOpeningEvent(kind, popupButton, owner, out contextMenu);
		}

		#endregion

		/// <summary>
		/// Adds menu items for toggling visibility for the <see cref="DockableToolBar"/> controls hosted within the host.
		/// </summary>
		/// <param name="parentControl">The parent <see cref="ItemsControl"/> to add items to.</param>
		private void AddToggleToolBarVisibilityMenuItems(ItemsControl parentControl) {
			var menuItems = new List<BarMenuItem>();

			var toolBarIndex = 0;
			BarsHelper.ExecuteOnItemsControlChildren<DockableToolBar>(this, (t) => {
				// Names are made unique by position, using a captured counter that is incremented
				// before use, so the first is "ToggleToolBar1". The check state reflects only
				// Visibility.Visible; Hidden and Collapsed both show as unchecked.
				menuItems.Add(MenuHelper.CreateBarMenuItem($"ToggleToolBar{++toolBarIndex}", t.Title, t.ToggleVisibilityCommand, null, t.Visibility == Visibility.Visible));
			});

			// Sorting by title ignores case and culture, so the menu order does not depend on item
			// order or the user's locale. Sorting happens after names are assigned, so the names
			// follow item order.
			menuItems.Sort((x, y) => String.Compare(x.Label, y.Label, StringComparison.InvariantCultureIgnoreCase));

			foreach (var menuItem in menuItems)
				parentControl.Items.Add(menuItem);
		}

		/// <summary>
		/// Creates a <see cref="System.Windows.Controls.ContextMenu"/> for the host itself, or <c>null</c> if no menu should be displayed.
		/// </summary>
		/// <returns>A <see cref="System.Windows.Controls.ContextMenu"/> for the host itself, or <c>null</c> if no menu should be displayed.</returns>
		private System.Windows.Controls.ContextMenu CreateHostContextMenu() {
			var menu = MenuHelper.CreateBarContextMenu(this, this);
			AddToggleToolBarVisibilityMenuItems(menu);

			System.Windows.Controls.ContextMenu contextMenu;
			if (this.RaiseMenuOpeningEvent(BarMenuKind.ControlContextMenu, menu, this, out contextMenu) && (contextMenu != null))
				return contextMenu;

			return null;
		}

		/// <summary>
		/// Gets the context menu to display for the given child element.
		/// </summary>
		/// <param name="childElement">The child element.</param>
		/// <returns>The context menu to display for the given child element.</returns>
		private System.Windows.Controls.ContextMenu GetChildElementContextMenu(FrameworkElement childElement) {
			var menu = MenuHelper.CreateBarContextMenu(this, childElement);
			AddToggleToolBarVisibilityMenuItems(menu);

			System.Windows.Controls.ContextMenu contextMenu;
			if (this.RaiseMenuOpeningEvent(BarMenuKind.ControlContextMenu, menu, childElement, out contextMenu) && (contextMenu != null))
				return contextMenu;

			return null;
		}

		internal void InitializeDockableToolBarOptionsMenu(ItemsControl menu, DockableToolBar toolBar) {
			// The menu uses the host's selector so that cloned items get the same container types
			// as on the host.
			BarControlService.SetItemContainerTemplateSelector(menu, this.ItemContainerTemplateSelector);

			// The menu is rebuilt from scratch each time it opens, because the overflow set
			// changes with the layout.
			menu.Items.Clear();

			var currentLine = toolBar.Line;
			if (currentLine != null) {
				ISubContainerVariantSizeItem parent = null;
				// Starts as true so that hidden separators leading the overflow list are turned
				// into ordinary items instead of being cloned as hidden separators. A run of
				// consecutive hidden separators also collapses the same way.
				var lastIsHiddenSeparator = true;
				// Line items are flat, and each sub-container item marks the start of the items
				// that belong to it. Only items after this tool bar's marker and before the next
				// marker are considered.
				foreach (var item in ((IVariantSizeItemContainer)currentLine).Items) {
					var variantSizeItem = item as ISubContainerVariantSizeItem;
					if ((variantSizeItem != null) && variantSizeItem.IsSubContainer) {
						parent = variantSizeItem;
						continue;
					}

					if (parent != toolBar)
						continue;

					// Only collapsed items and hidden separators go into the options menu, because
					// visible items are already shown on the bar. Clones are used, so the
					// originals stay in the line.
					var isCollapsed = (item.VariantSize == VariantSize.Collapsed);
					var isHiddenSeparator = ((item is System.Windows.Controls.Separator) && VariantSizeItemContainerHelper.GetIsHiddenSeparator(item as System.Windows.Controls.Separator));
					if (isHiddenSeparator && (lastIsHiddenSeparator))
						isHiddenSeparator = false;
					
					if (isCollapsed || isHiddenSeparator) {
						var menuItem = Ribbon.CloneItemForMenuContext(this.CloneService, item);
						if (menuItem != null) {
							menu.Items.Add(menuItem);
							// A clone may return null, and then the separator state is left
							// unchanged so separator pairing is not thrown off.
							lastIsHiddenSeparator = isHiddenSeparator;
						}
					}
				}

				// Remove any trailing HiddenSeparator menu items if there was no non-hidden item following one
				if (lastIsHiddenSeparator && (menu.Items.Count > 0))
					menu.Items.RemoveAt(menu.Items.Count - 1);
			}

			// The tool bars submenu appears whenever the host has any items at all, even when this
			// line contributed no overflow items.
			if (this.Items.Count > 0) {

				// Separator if collapsed or hidden separator items exist
				if (menu.Items.Count > 0)
					menu.Items.Add(MenuHelper.CreateBarMenuSeparator());

				// Create tool bar visibility submenu
				var toolBarsSubmenu = MenuHelper.CreateBarMenuItem(null, SR.GetString(SRName.UIDockableToolBarMenuHeaderToolBarsText));
				AddToggleToolBarVisibilityMenuItems(toolBarsSubmenu);
				menu.Items.Add(toolBarsSubmenu);

			}
		}
		
		/// <summary>
		/// Invoked whenever an unhandled <see cref="ContextMenuOpening"/> routed event reaches this class in its route. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnContextMenuOpening(ContextMenuEventArgs e) {
			base.OnContextMenuOpening(e);

			if (!e.Handled) {
				var element = e.OriginalSource as UIElement;
				if (element != null) {
					var child = this.Child;
					// Only clicks in the tool bar area open this menu. Clicks inside the Child
					// content are left to the content's own handling.
					if (this.IsAncestorOf(element) && ((child == null) || !child.IsAncestorOf(element)))
							e.Handled = this.OpenContextMenuForElement(element);
				}
			}
		}

		/// <summary>
		/// Opens the context menu for the given element, if there is one.
		/// </summary>
		/// <param name="sourceObj">The DependencyObject that opened the context menu.</param>
		/// <returns><c>True</c> if the context menu was opened; otherwise, <c>false</c>.</returns>
		public bool OpenContextMenuForElement(DependencyObject sourceObj) {
			// When no target is found, or the menu is suppressed, false is returned so the event
			// stays unhandled.
			var childElement = MenuHelper.FindContextMenuTarget(sourceObj);
			if (childElement != null) {
				var contextMenu = GetChildElementContextMenu(childElement);
				if (contextMenu != null) {
					contextMenu.IsOpen = true;
					return true;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// Provides data about a few events raised by KeyTips.
	/// </summary>
	public class KeyTipInvokedEventArgs : RoutedEventArgs {
		/// <summary>
		/// Initializes a new instance of the <see cref="KeyTipInvokedEventArgs"/> class.
		/// </summary>
		public KeyTipInvokedEventArgs() {
			// The routed event is preset so the args can be raised without setting it by hand.
			this.RoutedEvent = KeyTipService.KeyTipInvokedEvent;
		}
		/// <summary>
		/// Gets or sets whether the related element can restore focus.
		/// </summary>
		public bool CanRestoreFocus {
			get; set;
		}

		/// <summary>
		/// Gets or sets an action to take to pop the scope for the current KeyTip.
		/// </summary>
		public Action PopScopeAction {
			get; set;
		}

		/// <summary>
		/// Gets or sets the target scope for the related KeyTip.
		/// </summary>
		public UIElement TargetScope {
			get; set;
		}
	}

	/// <summary>
	/// Provides data about the events raised by keytips.
	/// </summary>
	public class KeyTipOpeningEventArgs : RoutedEventArgs {
		/// <summary>
		/// Initializes a new instance of the <see cref="KeyTipOpeningEventArgs"/> class.
		/// </summary>
		public KeyTipOpeningEventArgs() {
			// The routed event is preset here too. The defaults center the key tip horizontally on
			// the target and place it at the target's bottom, and it is visible.
			this.RoutedEvent = KeyTipService.KeyTipOpeningEvent;
		}
		/// <summary>
		/// Gets or sets the keytip horizontal alignment
		/// </summary>
		public KeyTipHorizontalAlignment HorizontalAlignment
		{
			get;
			set;
		} = KeyTipHorizontalAlignment.KeyTipCenterAtTargetCenter;

		/// <summary>
		/// Gets or sets whether the keytip is visible.
		/// </summary>
		public bool IsVisible
		{
			get;
			set;
		} = true;

		/// <summary>
		/// Gets or sets the keytip vertical alignment.
		/// </summary>
		public KeyTipVerticalAlignment VerticalAlignment
		{
			get;
			set;
		} = KeyTipVerticalAlignment.KeyTipCenterAtTargetBottom;

		/// <summary>
		/// Gets or sets the keytip horizontal offset.
		/// </summary>
		public double HorizontalOffset
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the target element for the keytip placement.
		/// </summary>
		public UIElement PlacementTarget
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the keytip vertical offset.
		/// </summary>
		public double VerticalOffset
		{
			get; set;
		}
	}
}
