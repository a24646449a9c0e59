using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Represents a toolbar that appears above or below the Ribbon.
	/// </summary>
	[System.Windows.TemplatePart(Name = InlineCustomizeButtonPartName, Type = typeof(QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarCustomizeButton))]
	[System.Windows.TemplatePart(Name = InlineOverflowButtonPartName, Type = typeof(QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarOverflowButton))]
	[System.Windows.TemplatePart(Name = OverflowCustomizeButtonPartName, Type = typeof(QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarCustomizeButton))]
	[System.Windows.TemplatePart(Name = OverflowPanelPartName, Type = typeof(QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarOverflowPanel))]
	[System.ComponentModel.ToolboxItem(false)]
	public class RibbonQuickAccessToolBar : ItemsControl, IOverflowingBarItemsControl, QuaneniaSoftware.Windows.Controls.Primitives.IOverflowingItemsControl, IOrientedElement {

		private QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarCustomizeButton											inlineCustomizeButton;
		private QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarOverflowButton												inlineOverflowButton;
		private object																																itemBeingGenerated;
		private QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarCustomizeButton											overflowCustomizeButton;

		/// <summary>
		/// Identifies the <c>AllowLabels</c> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty																AllowLabelsProperty = System.Windows.DependencyProperty.Register(
			"AllowLabels",
			typeof(System.Boolean),
			typeof(RibbonQuickAccessToolBar),
			new System.Windows.FrameworkPropertyMetadata(false, OnAllowLabelsPropertyValueChanged));

		/// <summary>
		/// Identifies the <c>CommonItems</c> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty																CommonItemsProperty = System.Windows.DependencyProperty.Register(
			"CommonItems",
			typeof(System.Collections.IList),
			typeof(RibbonQuickAccessToolBar),
			new System.Windows.FrameworkPropertyMetadata(null));

		/// <summary>
		/// Identifies the <c>CustomizeButtonKeyTipText</c> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty																CustomizeButtonKeyTipTextProperty = System.Windows.DependencyProperty.Register(
			"CustomizeButtonKeyTipText",
			typeof(System.String),
			typeof(RibbonQuickAccessToolBar),
			new System.Windows.FrameworkPropertyMetadata("00"));

		/// <summary>
		/// Identifies the <c>CustomizeButtonToolTip</c> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty																CustomizeButtonToolTipProperty = System.Windows.DependencyProperty.Register(
			"CustomizeButtonToolTip",
			typeof(object),
			typeof(RibbonQuickAccessToolBar),
			new System.Windows.FrameworkPropertyMetadata(null));

		/// <summary>
		/// Identifies the <c>IsCustomizeButtonVisible</c> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty																IsCustomizeButtonVisibleProperty = System.Windows.DependencyProperty.Register(
			"IsCustomizeButtonVisible",
			typeof(System.Boolean),
			typeof(RibbonQuickAccessToolBar),
			new System.Windows.FrameworkPropertyMetadata(true));

		/// <summary>
		/// Identifies the <c>IsInWindowTitleBar</c> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty																IsInWindowTitleBarProperty = QuaneniaSoftware.Windows.Controls.Bars.BarControlService.IsInWindowTitleBarProperty.AddOwner(typeof(RibbonQuickAccessToolBar));

		/// <summary>
		/// Identifies the <c>IsOverflowed</c> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty																IsOverflowedProperty = System.Windows.DependencyProperty.Register(
			"IsOverflowed",
			typeof(System.Boolean),
			typeof(RibbonQuickAccessToolBar),
			new System.Windows.FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <c>KeyTipTextPrefix</c> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty																KeyTipTextPrefixProperty = System.Windows.DependencyProperty.Register(
			"KeyTipTextPrefix",
			typeof(System.String),
			typeof(RibbonQuickAccessToolBar),
			new System.Windows.FrameworkPropertyMetadata(null));

		/// <summary>
		/// Identifies the <c>Location</c> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty																LocationProperty = System.Windows.DependencyProperty.Register(
			"Location",
			typeof(QuaneniaSoftware.Windows.Controls.Bars.RibbonQuickAccessToolBarLocation),
			typeof(RibbonQuickAccessToolBar),
			new System.Windows.FrameworkPropertyMetadata(RibbonQuickAccessToolBarLocation.Below, OnLocationPropertyValueChanged));

		/// <summary>
		/// Identifies the <c>OverflowButtonKeyTipText</c> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty																OverflowButtonKeyTipTextProperty = System.Windows.DependencyProperty.Register(
			"OverflowButtonKeyTipText",
			typeof(System.String),
			typeof(RibbonQuickAccessToolBar),
			new System.Windows.FrameworkPropertyMetadata("00"));

		/// <summary>
		/// Identifies the <c>OverflowButtonToolTip</c> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty																OverflowButtonToolTipProperty = System.Windows.DependencyProperty.Register(
			"OverflowButtonToolTip",
			typeof(object),
			typeof(RibbonQuickAccessToolBar),
			new System.Windows.FrameworkPropertyMetadata(null));

		private const string																									InlineCustomizeButtonPartName = "PART_InlineCustomizeButton";
		private const string																									InlineOverflowButtonPartName = "PART_InlineOverflowButton";
		private const string																									OverflowCustomizeButtonPartName = "PART_OverflowCustomizeButton";
		private const string																									OverflowPanelPartName = "PART_OverflowPanel";

		/// <summary>
		/// Initializes static members of the <see cref="RibbonQuickAccessToolBar"/> class.
		/// </summary>
		static RibbonQuickAccessToolBar() {
			// The toolbar takes the panel's overflowed item count as its own property so that any
			// count above zero can drive IsOverflowed.
			QuaneniaSoftware.Windows.Controls.Primitives.OverflowingItemsControlPanelBase.OverflowedItemCountProperty.AddOwner(typeof(RibbonQuickAccessToolBar), new FrameworkPropertyMetadata(0, OnOverflowedItemCountPropertyValueChanged));
			// Visibility is coerced so that the open backstage can hide the toolbar; call
			// CoerceVisibility whenever the backstage or toolbar location changes.
			VisibilityProperty.OverrideMetadata(typeof(RibbonQuickAccessToolBar), new FrameworkPropertyMetadata(Visibility.Visible, null, CoerceVisibilityPropertyValue));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonQuickAccessToolBar"/> class.
		/// </summary>
		public RibbonQuickAccessToolBar() {
			this.DefaultStyleKey = typeof(RibbonQuickAccessToolBar);
			// Each instance gets its own collection, because a shared default in the property
			// metadata would be shared by every toolbar.
			this.CommonItems = new ObservableCollection<object>();

			// Items inside this control read the attached flag through inherited bindings, so it
			// is set once here at construction.
			BarControlService.SetIsInRibbonQuickAccessToolBar(this, true);
		}

		System.Windows.Controls.Orientation IOrientedElement.Orientation {
			get {
				return System.Windows.Controls.Orientation.Horizontal;
			}
		}

		bool IOverflowingBarItemsControl.IsOverflowed {
			get {
				return this.IsOverflowed;
			}
		}

		double IOverflowingBarItemsControl.ItemSpacing {
			get {
				return 2;
			}
		}

		bool QuaneniaSoftware.Windows.Controls.Primitives.IOverflowingItemsControl.CanOverflow {
			get {
				return true;
			}
		}

		System.Windows.Controls.Panel QuaneniaSoftware.Windows.Controls.Primitives.IOverflowingItemsControl.ItemsHostPanel {
			get {
				return this.ItemsHostPanel;
			}
			set {
				this.ItemsHostPanel = value;
			}
		}

		System.Windows.Controls.Panel QuaneniaSoftware.Windows.Controls.Primitives.IOverflowingItemsControl.OverflowPanel {
			get {
				return this.OverflowPanel;
			}
		}

		private bool CanMoveFocusToNextWindowTitleBarControl() {
			// Returns true only when the toolbar sits inside a title bar panel and some later
			// control in that panel can take focus, so Tab can leave the toolbar without jumping
			// to the ribbon.
			var titleBarPanel = this.GetAncestor<QuaneniaSoftware.Windows.Controls.Primitives.WindowChromeTitleBarPanel>();
			return (titleBarPanel != null && this.GetNextFocusable(titleBarPanel, false) != null);
		}

		/// <summary>
		/// Converts a ribbon command into a toolbar item. A non-DependencyObject such as a view
		/// model is returned as is and gets its container from the item generator. With no clone
		/// service, a DependencyObject yields null, and the caller then adds nothing.
		/// </summary>
		internal static object CloneItemForQuickAccessToolBar(
			ICloneService cloneService,
			object original) {

			// Handle DependencyObject
			if (original is DependencyObject) {
				if (cloneService == null)
					return null;

				var cloneOptions = new CloneOptions();

				// Define the appropriate clone type
				var splitMenuItem = original as BarSplitMenuItem;
				// The split menu item is tested before MenuItem, which keeps the checkable state
				// when it becomes a split toggle or split button.
				if (splitMenuItem != null) {
					cloneOptions.CloneType = (splitMenuItem.IsCheckable ? typeof(BarSplitToggleButton) : typeof(BarSplitButton));
				}
				else {
					var menuItem = original as System.Windows.Controls.MenuItem;
					if (menuItem != null) {
						// A menu item with children keeps its submenu as a popup or split toggle;
						// a leaf becomes a plain or toggle button.
						if (menuItem.HasItems)
							cloneOptions.CloneType = (menuItem.IsCheckable ? typeof(BarSplitToggleButton) : typeof(BarPopupButton));
						else
							cloneOptions.CloneType = (menuItem.IsCheckable ? typeof(BarToggleButton) : typeof(BarButton));
					}
				}

				// Perform the clone
				return cloneService.CreateClone(original, cloneOptions);
			}
			else {
				return original;
			}
		}

		internal void CoerceVisibility() {
			this.CoerceValue(VisibilityProperty);
		}

		private static object CoerceVisibilityPropertyValue(DependencyObject obj, object value) {
			var quickAccessToolbar = ((RibbonQuickAccessToolBar)obj);
			var ribbon = quickAccessToolbar.Ribbon;
			// Hidden, not Collapsed, is returned, so the title bar layout keeps its space while
			// the backstage is open. The backstage setting counts as true when no backstage is
			// set.
			if (ribbon?.IsBackstageOpen == true) {
				if (ribbon.QuickAccessToolBar == quickAccessToolbar) {
					if (ribbon.IsQuickAccessToolBarVisibleAboveInTitleBar) {
						if (ribbon.Backstage?.ShouldHideQuickAccessToolBarWhenOpen ?? true)
							return Visibility.Hidden;
					}
				}
			}

			return value;
		}

		internal DependencyObject FindItemContainerWithKey(string key) {
			DependencyObject result = null;
			// A null or empty key never matches, even when some container has an empty key.
			if (!string.IsNullOrEmpty(key)) {
				this.ExecuteOnItemsControlChildren<DependencyObject>(obj => {
					// The walk cannot stop early, so the null check keeps the first match rather
					// than the last.
					if ((result == null) && (BarControlService.GetKey(obj) == key))
						result = obj;
				});
			}

			return result;
		}

		private VariantSize GetChildVariantSize(DependencyObject element) {
			// Group is always collapsed
			if (element is RibbonGroup)
				return VariantSize.Collapsed;

			// Test for labels
			if (this.AllowLabels) {
				var variantSizeItem = (element as IVariantSizeItem);
				if (variantSizeItem != null) {
					if (variantSizeItem.IsVariantSizeSupported(null, VariantSize.Medium)) {
						// Labels, shown in the Medium size, are used only below the ribbon; above
						// it every item stays Small, whatever AllowLabels holds.
						if (this.Location == RibbonQuickAccessToolBarLocation.Below)
							return VariantSize.Medium;
					}
				}
			}

			return VariantSize.Small;
		}

		internal QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarCustomizeButton InlineCustomizeButton {
			get {
				return this.inlineCustomizeButton;
			}
			private set {
				// Bindings to the old part are cleared before the new part is bound, so a
				// reapplied template does not leave two buttons tied to this toolbar.
				if (this.inlineCustomizeButton != value) {
					// Clean up events
					if (this.inlineCustomizeButton != null)
						this.inlineCustomizeButton.ClearCommonParentElementPropertyBindings();

					// Set the value
					this.inlineCustomizeButton = value;

					// Setup the new value
					if (this.inlineCustomizeButton != null) {
						this.inlineCustomizeButton.BindToCommonPropertiesFromParentElement(this);
					}
				}
			}
		}

		internal QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarOverflowButton InlineOverflowButton {
			get {
				return this.inlineOverflowButton;
			}
			private set {
				if (this.inlineOverflowButton != value) {
					// Clean up events
					if (this.inlineOverflowButton != null)
						this.inlineOverflowButton.ClearCommonParentElementPropertyBindings();

					// Set the value
					this.inlineOverflowButton = value;

					// Setup the new value
					if (this.inlineOverflowButton != null) {
						this.inlineOverflowButton.BindToCommonPropertiesFromParentElement(this);
					}
				}
			}
		}

		internal System.Windows.Controls.Panel ItemsHostPanel { get; set; }

		private static void OnAllowLabelsPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var quickAccessToolbar = (RibbonQuickAccessToolBar)obj;
			// AllowLabels only changes sizes when the toolbar is below the ribbon, so the refresh
			// is skipped elsewhere.
			if (quickAccessToolbar.Location == RibbonQuickAccessToolBarLocation.Below)
				quickAccessToolbar.UpdateAllChildVariantSizes();
		}

		/// <summary>
		/// Creates an AutomationPeer for this element.
		/// </summary>
		/// <returns>
		/// The <see cref="AutomationPeer" /> for this element.
		/// </returns>
		protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer() {
			return new RibbonQuickAccessToolBarAutomationPeer(this);
		}

		private static void OnLocationPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((RibbonQuickAccessToolBar)obj).UpdateAllChildVariantSizes();
		}

		private static void OnOverflowedItemCountPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((RibbonQuickAccessToolBar)obj).IsOverflowed = (System.Int32)e.NewValue > 0;
		}

		private QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarCustomizeButton OverflowCustomizeButton {
			get {
				return this.overflowCustomizeButton;
			}
			set {
				if (this.overflowCustomizeButton != value) {
					// Clean up events
					if (this.overflowCustomizeButton != null)
						this.overflowCustomizeButton.ClearCommonParentElementPropertyBindings();

					// Set the value
					this.overflowCustomizeButton = value;

					// Setup the new value
					if (this.overflowCustomizeButton != null) {
						this.overflowCustomizeButton.BindToCommonPropertiesFromParentElement(this);
					}
				}
			}
		}

		internal QuaneniaSoftware.Windows.Controls.Bars.Primitives.OverflowingItemsControlOverflowPanel OverflowPanel { get; private set; }

		private Ribbon Ribbon {
			get {
				// Null when the toolbar has no ribbon as its root bar control; the add and remove
				// methods then return false.
				return (BarControlService.GetRootBarControl(this) as Ribbon);
			}
		}

		private System.Collections.IList ResolveItemsList() {
			// When ItemsSource is set, Items is read-only, so changes must go to the source list.
			// A source that is not an IList yields null, and every change method then fails.
			var itemsSource = base.ItemsSource;
			if (itemsSource != null)
				return (itemsSource as IList);
			else
				return this.Items;
		}

		internal bool TryAddElement(string key) {
			if (key == null)
				throw new ArgumentNullException("key");

			// Get the current ribbon
			var ribbon = this.Ribbon;

			// Get the destination items list
			var itemsList = this.ResolveItemsList();

			// Ensure that it isn't already being cloned into the toolbar
			if ((ribbon != null) && (key != null) && (itemsList != null) && (!itemsList.IsReadOnly) && (itemsList.OfType<DependencyObject>().FirstOrDefault(obj => BarControlService.GetKey(obj) == key) == null)) {
				// Attempt to find the specified object
				DependencyObject element = ribbon.QuickAccessToolBar?.CommonItems?.OfType<DependencyObject>().FirstOrDefault(obj => BarControlService.GetKey(obj) == key);
				if (element == null)
					element = (BarKeyedObjectResolver.Find(ribbon, key) as DependencyObject);

				return TryAddElementCore(ribbon, itemsList, key, element, true);
			}

			return false;
		}

		internal bool TryAddElement(DependencyObject element, bool canAdd) {
			// Get the current ribbon
			var ribbon = this.Ribbon;

			// Get the destination items list
			var itemsList = this.ResolveItemsList();

			// An element already inside a toolbar is never added again, and one with no key is
			// rejected.
			if ((ribbon != null) && (element != null) && (itemsList != null) && (!itemsList.IsReadOnly) && (!BarControlService.GetIsInRibbonQuickAccessToolBar(element))) {
				var key = BarControlService.GetKey(element);
				if (!string.IsNullOrEmpty(key))
					return TryAddElementCore(ribbon, itemsList, key, element, canAdd);
			}

			return false;
		}

		/// <summary>
		/// When canAdd is false, only the adding event is raised, and true means an add would be
		/// allowed. Handlers may cancel the add or swap in another item, including null, which
		/// makes the add fail.
		/// </summary>
		private static bool TryAddElementCore(Ribbon ribbon, System.Collections.IList itemsList, string key, DependencyObject element, bool canAdd) {
			// Resolve the item, preferring its view model
			object item = null;
			if (element != null)
				item = BarsHelper.GetViewModel(element) ?? element;

			// Allow the add to be cancelled or the item to be changed
			var addingEventArgs = new RibbonQuickAccessToolBarItemAddingEventArgs(key, item);
			ribbon.RaiseQuickAccessToolBarItemAddingEvent(addingEventArgs);
			if (addingEventArgs.Cancel)
				return false;

			item = addingEventArgs.Item;
			if (item != null) {
				if (!canAdd)
					return true;

				// Clone the item into the toolbar
				var clone = CloneItemForQuickAccessToolBar(ribbon?.CloneService, item);
				// The added event fires only after the clone is really in the list.
				if (clone != null) {
					itemsList.Add(clone);
					ribbon.RaiseQuickAccessToolBarItemAddedEvent(new RibbonQuickAccessToolBarItemAddedEventArgs(key, clone));
					return true;
				}
			}

			return false;
		}

		internal bool TryClearItems() {
			// Get the destination items list
			var itemsList = this.ResolveItemsList();

			if ((itemsList != null) && (!itemsList.IsReadOnly)) {
				itemsList.Clear();
				return true;
			}

			return false;
		}
		internal static bool TryFindElementToClone(DependencyObject sourceElement, out DependencyObject elementToClone, out bool isRoutedToParentGallery) {
			elementToClone = null;
			isRoutedToParentGallery = false;

			if (sourceElement != null) {
				// Check gallery header items
				if (sourceElement is BarGalleryItem) {
					// A gallery item stands for its whole gallery, so the search moves up to the
					// gallery that holds it.
					sourceElement = ItemsControl.ItemsControlFromItemContainer(sourceElement);
					isRoutedToParentGallery = true;
				}

				// Is the specified source element cloneable?
				if (BarControlService.GetCanCloneToRibbonQuickAccessToolBar(sourceElement)) {
					// Find based on strategy
					switch (BarControlService.GetCloneToRibbonQuickAccessToolBarStrategy(sourceElement)) {
						case CloneToRibbonQuickAccessToolBarStrategy.Self:
							elementToClone = sourceElement;
							return true;
						case CloneToRibbonQuickAccessToolBarStrategy.Parent:
							// Parent strategy: the element is looked up through the templated
							// parent of its enclosing ItemsPresenter, which is the popup or menu
							// that hosts it.
							var sourceParent = sourceElement.GetAncestor<ItemsPresenter>()?.TemplatedParent;
							if (sourceParent != null) {
								// Is a caught MoreButton being used?
								var moreButton = (sourceParent as RibbonGalleryMoreButton);
								if (moreButton != null) {
									var gallery = (((FrameworkElement)moreButton).TemplatedParent as RibbonGallery);
									if (gallery != null) {
										if (BarControlService.GetCanCloneToRibbonQuickAccessToolBar(gallery)) {
											elementToClone = gallery;
											isRoutedToParentGallery = true;
											return true;
										}
									}
								}
								else {
									// Test for bar popup button
									var popupParent = (sourceParent as BarPopupButtonBase);
									if (popupParent != null) {
										if (BarControlService.GetCanCloneToRibbonQuickAccessToolBar(popupParent)) {
											elementToClone = popupParent;
											// The flag tells the caller the clone comes from a
											// popup whose content is a menu gallery.
											isRoutedToParentGallery = (popupParent.PopupContentHost?.DragResizableControl is BarMenuGallery);
											return true;
										}
									}

									// Test for bar menu item
									var menuParent = (sourceParent as BarMenuItem);
									if (menuParent != null) {
										if (BarControlService.GetCanCloneToRibbonQuickAccessToolBar(menuParent)) {
											elementToClone = menuParent;
											isRoutedToParentGallery = (menuParent.PopupContentHost?.DragResizableControl is BarMenuGallery);
											return true;
										}
									}
								}
							}
							break;
					}
				}
			}

			return false;
		}

		internal bool TryRemoveElement(DependencyObject element, bool canRemove) {
			// Get the current ribbon
			var ribbon = this.Ribbon;

			// Get the destination items list
			var itemsList = this.ResolveItemsList();

			// Ensure the element to remove is in the toolbar
			if ((ribbon != null) && (element != null) && (itemsList != null) && (!itemsList.IsReadOnly) && (BarControlService.GetIsInRibbonQuickAccessToolBar(element)) && (BarControlService.GetRootBarControl(element) == ribbon)) {
				var itemObject = BarsHelper.GetItemFromContainer(this, element);
				if (itemObject != null) {
					var itemIndex = itemsList.IndexOf(itemObject);
					if (itemIndex != -1) {
						// When canRemove is false, the method only reports whether a removal is
						// possible, as with canAdd.
						if (canRemove) {
							itemsList.RemoveAt(itemIndex);
							// The removed event carries the item's ToString text, which a view
							// model may not make match its key.
							ribbon.RaiseQuickAccessToolBarItemRemovedEvent(new RibbonQuickAccessToolBarItemRemovedEventArgs(itemObject.ToString()));
						}

						return true;
					}
				}
			}

			return false;
		}

		private void UpdateAllChildVariantSizes() {
			this.TransferPropertyValueToItemsControlChildren(BarControlService.VariantSizeProperty, i => this.GetChildVariantSize(i));
		}
		/// <summary>
		/// Gets whether small icons are shown with labels.
		/// </summary>
		/// <value><c>true</c> if labels are allowed; otherwise, <c>false</c>.</value>
		/// <remarks>This property can affect layout.</remarks>
		/// <category>Behavior</category>
		public bool AllowLabels {
			get {
				return (System.Boolean)this.GetValue(AllowLabelsProperty);
			}
			set {
				this.SetValue(AllowLabelsProperty, value);
			}
		}

		/// <summary>
		/// Prepares the container for use by removing any existing property bindings to the specified element.
		/// </summary>
		/// <param name="element">The element to un-prepare for use as a container.</param>
		/// <param name="item">The item used to generate the container.</param>
		/// <remarks>Derived classes should always call the base class implementation.</remarks>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item) {
			if (element != null)
				element.ClearCommonParentElementPropertyBindings(ThemeProperties.IsActiveProperty, BarControlService.IsInRibbonQuickAccessToolBarProperty, BarControlService.IsInWindowTitleBarProperty);

			base.ClearContainerForItemOverride(element, item);
		}

		/// <summary>
		/// Gets or sets the common items.
		/// </summary>
		/// <value>The common items.</value>
		/// <remarks>This property can affect layout.</remarks>
		/// <category>Data</category>
		public System.Collections.IList CommonItems {
			get {
				return (System.Collections.IList)this.GetValue(CommonItemsProperty);
			}
			set {
				this.SetValue(CommonItemsProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the KeyTip text for the customize button.
		/// </summary>
		/// <value>The KeyTip text for the customize button.</value>
		/// <category>Behavior</category>
		[System.Windows.Localizability(System.Windows.LocalizationCategory.Label)]
		public string CustomizeButtonKeyTipText {
			get {
				return (System.String)this.GetValue(CustomizeButtonKeyTipTextProperty);
			}
			set {
				this.SetValue(CustomizeButtonKeyTipTextProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the tooltip for the customize button.
		/// </summary>
		/// <value>The tooltip for the customize button.</value>
		/// <category>Appearance</category>
		public object CustomizeButtonToolTip {
			get {
				return this.GetValue(CustomizeButtonToolTipProperty);
			}
			set {
				this.SetValue(CustomizeButtonToolTipProperty, value);
			}
		}

		/// <summary>
		/// Creates or identifies the element used to display the given item.
		/// </summary>
		/// <returns>The element that is used to display the given item.</returns>
		protected override System.Windows.DependencyObject GetContainerForItemOverride() {
			// IsItemItsOwnContainerOverride stores the item just before this call, so the template
			// selector can pick a container for that item. The field is cleared at once so a later
			// call does not reuse it.
			var currentItem = this.itemBeingGenerated;
			this.itemBeingGenerated = null;

			var itemContainerTemplateSelector = BarControlService.GetItemContainerTemplateSelector(this);
			return (itemContainerTemplateSelector != null ? itemContainerTemplateSelector.CreateItemsControlContainer(this, currentItem) : null) ?? base.GetContainerForItemOverride();
		}

		/// <summary>
		/// Gets or sets whether to show the customize button.
		/// </summary>
		/// <value><c>true</c> if the customize button is show; otherwise, <c>false</c>.</value>
		/// <remarks>This property can affect layout.</remarks>
		/// <category>Appearance</category>
		public bool IsCustomizeButtonVisible {
			get {
				return (System.Boolean)this.GetValue(IsCustomizeButtonVisibleProperty);
			}
			set {
				this.SetValue(IsCustomizeButtonVisibleProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets whether the quick access toolbar is in the window title bar.
		/// </summary>
		/// <value><c>true</c> if the quick access toolbar is in the window title bar; otherwise, <c>false</c>.</value>
		/// <category>Appearance</category>
		public bool IsInWindowTitleBar {
			get {
				return (System.Boolean)this.GetValue(IsInWindowTitleBarProperty);
			}
			internal set {
				this.SetValue(IsInWindowTitleBarProperty, value);
			}
		}

		/// <summary>
		/// When implemented in a derived class, determines if the specified item is (or is eligible to be) its own container.
		/// </summary>
		/// <param name="item">The item to test.</param>
		/// <returns>
		/// true if the item is (or is eligible to be) its own container; otherwise, false.
		/// </returns>
		protected override bool IsItemItsOwnContainerOverride(object item) {
			var result = base.IsItemItsOwnContainerOverride(item);
			// The item is kept only when a new container will be generated for it.
			if (!result)
				this.itemBeingGenerated = item;

			return result;
		}

		/// <summary>
		/// Gets whether one or more items have been overflowed to the overflow button.
		/// </summary>
		/// <value><c>true</c> if there is an overflowed item; otherwise, <c>false</c>.</value>
		/// <remarks>This property is intended to be read-only but is not marked as such because it is used as a target for data bindings, etc.  The property should never be changed directly.</remarks>
		/// <category>Appearance</category>
		public bool IsOverflowed {
			get {
				return (System.Boolean)this.GetValue(IsOverflowedProperty);
			}
			private set {
				this.SetValue(IsOverflowedProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the prefix to be applied to all KeyTip texts.
		/// </summary>
		/// <value>The prefix to be applied to all KeyTip texts.</value>
		/// <category>Behavior</category>
		public string KeyTipTextPrefix {
			get {
				return (System.String)this.GetValue(KeyTipTextPrefixProperty);
			}
			set {
				this.SetValue(KeyTipTextPrefixProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the location of the quick access toolbar.
		/// </summary>
		/// <value>The location of the quick access toolbar.</value>
		/// <remarks>This property can affect layout.</remarks>
		/// <category>Appearance</category>
		public QuaneniaSoftware.Windows.Controls.Bars.RibbonQuickAccessToolBarLocation Location {
			get {
				return (QuaneniaSoftware.Windows.Controls.Bars.RibbonQuickAccessToolBarLocation)this.GetValue(LocationProperty);
			}
			set {
				this.SetValue(LocationProperty, value);
			}
		}

		/// <summary>
		/// Called when the template is first applied to the element.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			// Access named template parts
			this.InlineCustomizeButton = (this.GetTemplateChild(InlineCustomizeButtonPartName) as QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarCustomizeButton);
			this.InlineOverflowButton = (this.GetTemplateChild(InlineOverflowButtonPartName) as QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarOverflowButton);
			this.OverflowCustomizeButton = (this.GetTemplateChild(OverflowCustomizeButtonPartName) as QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarCustomizeButton);
			this.OverflowPanel = (this.GetTemplateChild(OverflowPanelPartName) as QuaneniaSoftware.Windows.Controls.Bars.Primitives.RibbonQuickAccessToolBarOverflowPanel);
		}

		/// <summary>
		/// Called when an unhandled <c>KeyDown</c> attached event reaches an element in its route that is derived from this class.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);

			if (!e.Handled) {
				if (e.Key == Key.Tab) {
					switch (System.Windows.Input.Keyboard.Modifiers) {
						case System.Windows.Input.ModifierKeys.None:
							if (this.Ribbon?.IsQuickAccessToolBarVisibleAboveInTitleBar ?? false) {
								// With the toolbar in the title bar, Tab at its last stop moves
								// focus to the ribbon's first element, unless another title bar
								// control can take it.
								if ((this.IsAtFocusEdgeWithin(System.Windows.Input.FocusNavigationDirection.Next)) && (!this.CanMoveFocusToNextWindowTitleBarControl())) {
									e.Handled = this.Ribbon.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.First));
								}
							}
							break;
						case System.Windows.Input.ModifierKeys.Shift:
							if (this.Ribbon?.IsQuickAccessToolBarVisibleAboveInTitleBar ?? false) {
								// Shift+Tab at the first stop wraps to the ribbon's last element.
								if (this.IsAtFocusEdgeWithin(System.Windows.Input.FocusNavigationDirection.Previous)) {
									e.Handled = this.Ribbon.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Last));
								}
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Called before the <see cref="E:System.Windows.Input.Keyboard.PreviewGotKeyboardFocus" /> event occurs.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			// Focus handling is sent to the bars focus manager only while the toolbar is in the
			// title bar; elsewhere normal WPF focus rules apply.
			if (this.Ribbon?.IsQuickAccessToolBarVisibleAboveInTitleBar ?? false)
				BarsFocusManager.ProcessPreviewGotKeyboardFocus(e);

			base.OnPreviewGotKeyboardFocus(e);
		}

		/// <summary>
		/// Called before the <see cref="E:System.Windows.Input.Keyboard.PreviewLostKeyboardFocus" /> event occurs.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			if (this.Ribbon?.IsQuickAccessToolBarVisibleAboveInTitleBar ?? false)
				BarsFocusManager.ProcessPreviewLostKeyboardFocus(e);

			base.OnPreviewLostKeyboardFocus(e);
		}

		/// <summary>
		/// Gets or sets the KeyTip text for the overflow button.
		/// </summary>
		/// <value>The KeyTip text for the overflow button.</value>
		/// <category>Behavior</category>
		[System.Windows.Localizability(System.Windows.LocalizationCategory.Label)]
		public string OverflowButtonKeyTipText {
			get {
				return (System.String)this.GetValue(OverflowButtonKeyTipTextProperty);
			}
			set {
				this.SetValue(OverflowButtonKeyTipTextProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the tooltip for the overflow button.
		/// </summary>
		/// <value>The tooltip for the overflow button.</value>
		/// <category>Appearance</category>
		public object OverflowButtonToolTip {
			get {
				return this.GetValue(OverflowButtonToolTipProperty);
			}
			set {
				this.SetValue(OverflowButtonToolTipProperty, value);
			}
		}

		/// <summary>
		/// Prepares the specified element to display the specified item.
		/// </summary>
		/// <param name="element">The element that is used to display the given item.</param>
		/// <param name="item">The item to display.</param>
		/// <remarks>All methods of this class and it's derived classes that provide access to items should always access the item data using this method.</remarks>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			if (element != null)
				element.BindToCommonPropertiesFromParentElement(this, ThemeProperties.IsActiveProperty, BarControlService.IsInRibbonQuickAccessToolBarProperty, BarControlService.IsInWindowTitleBarProperty);

			// This runs even when element is null, and is the step that sizes each new container
			// for the current Location and AllowLabels.
			element.TransferPropertyValueToControlChild(BarControlService.VariantSizeProperty, this.GetChildVariantSize(element));

			base.PrepareContainerForItemOverride(element, item);
		}
	}
}
