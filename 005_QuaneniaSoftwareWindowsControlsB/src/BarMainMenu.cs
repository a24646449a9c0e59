namespace QuaneniaSoftware.Windows.Controls.Bars;

using global::System.Windows;
using global::System.Windows.Automation.Peers;
using global::System.Windows.Controls;
using global::System.Windows.Input;
using global::QuaneniaSoftware.Windows.Extensions;

/// <summary>
/// Represents the main menu in a Bar view.
/// </summary>
public class BarMainMenu : Menu {

	/// <summary>
	/// Set by IsItemItsOwnContainerOverride for items that need a generated container, and consumed
	/// exactly once by the next GetContainerForItemOverride call.
	/// </summary>
	private object? itemBeingGenerated;

	/// <summary>
	/// Initializes static members of the <see cref="BarMainMenu"/> class.
	/// </summary>
	static BarMainMenu() {
		// Main menus never show the bar context menu, act as menu item hosts, and form their own
		// root key tip scope.
		BarControlService.AllowContextMenuProperty.OverrideMetadata(
			typeof(BarMainMenu),
			new FrameworkPropertyMetadata(BooleanBoxes.FalseBox));

		BarControlService.IsMenuItemHostProperty.OverrideMetadata(
			typeof(BarMainMenu),
			new FrameworkPropertyMetadata(BooleanBoxes.TrueBox));

		KeyTipService.IsRootKeyTipScopeProperty.OverrideMetadata(
			typeof(BarMainMenu),
			new FrameworkPropertyMetadata(BooleanBoxes.TrueBox));
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="BarMainMenu"/> class.
	/// </summary>
	public BarMainMenu() : base() {
		this.DefaultStyleKey = typeof(BarMainMenu);

		// The attached selector mirrors the menu's ItemContainerTemplateSelector one-way, so
		// setting either one feeds container creation.
		this.BindToProperty(
			BarControlService.ItemContainerTemplateSelectorProperty,
			this,
			ItemContainerTemplateSelectorProperty,
			global::System.Windows.Data.BindingMode.OneWay,
			null,
			null);
		
		this.Loaded += this.OnLoaded;
		this.Unloaded += this.OnUnloaded;
	}
	
	/// <summary>
	/// Called when the bar control is loaded.
	/// </summary>
	/// <param name="sender">The event sender.</param>
	/// <param name="e">The event arguments.</param>
	private void OnLoaded(object sender, RoutedEventArgs e) {
		// The active root key tip scope is re-evaluated whenever the menu enters or leaves the
		// tree.
		KeyTipService.UpdateIsActiveRootKeyTipScope(this);
	}

	/// <summary>
	/// Called when the bar control is unloaded.
	/// </summary>
	/// <param name="sender">The event sender.</param>
	/// <param name="e">The event arguments.</param>
	private void OnUnloaded(object sender, RoutedEventArgs e) {
		KeyTipService.UpdateIsActiveRootKeyTipScope(this);
	}

	/// <summary>
	/// Undoes the effects of preparing the specified <see cref="DependencyObject"/> element to display the specified item.
	/// </summary>
	/// <param name="element">The element used to display the specified item.</param>
	/// <param name="item">The item to display.</param>
	protected override void ClearContainerForItemOverride(DependencyObject element, object item) {
		// Undoes the bindings added in PrepareContainerForItemOverride, so a recycled container
		// keeps no link to this menu.
		if (element != null)
			BarsHelper.ClearCommonParentElementPropertyBindings(element, ItemContainerTemplateSelectorProperty);
		base.ClearContainerForItemOverride(element, item);
	}

	/// <summary>
	/// Creates or identifies the element that is used to display the given item.
	/// </summary>
	/// <returns>The element that is used to display the given item.</returns>
	protected override DependencyObject GetContainerForItemOverride() {
		// Reading and clearing the field together keeps a stale item from leaking into a later
		// container request.
		object? itemBeingGenerated = this.itemBeingGenerated;
		this.itemBeingGenerated = null;

		// The attached selector takes precedence over the menu's own
		// ItemContainerTemplateSelector.
		ItemContainerTemplateSelector? templateSelector = BarControlService.GetItemContainerTemplateSelector(this) ?? this.ItemContainerTemplateSelector;
		DependencyObject? container = (templateSelector != null) ? BarsHelper.CreateItemsControlContainer(templateSelector, this, itemBeingGenerated) : null;

		// A selector-made container that is not already a menu control is wrapped. Without a
		// container, a UIElement item that is not a menu control gets an empty wrapper, and
		// anything else becomes a plain BarMenuItem.
		return BarMenuControlWrapper.WrapContainer(container) ??
			BarMenuControlWrapper.WrapItem(itemBeingGenerated) ??
			new BarMenuItem();
	}

	/// <summary>
	/// Returns a value that indicates whether the specified item is (or is eligible to be) its own container.
	/// </summary>
	/// <param name="item">The item to check.</param>
	/// <returns>
	///		<c>true</c> if the item is (or is eligible to be) its own container; otherwise, <c>false</c>.
	/// </returns>
	protected override bool IsItemItsOwnContainerOverride(object item) {
		// Items flagged as menu controls are used directly as containers; all other items are
		// remembered so the container factory can see them.
		bool result = 
			base.IsItemItsOwnContainerOverride(item) ||
			(item is DependencyObject dependencyObject) && BarControlService.GetIsMenuControl(dependencyObject);
		if (!result)
			itemBeingGenerated = item;
		return result;
	}

	/// <summary>
	/// Returns a <see cref="AutomationPeer"/> for use by the automation infrastructure.
	/// </summary>
	/// <returns>
	/// The class-specific subclass of <see cref="AutomationPeer"/> that is associated with this <see cref="Menu"/>.
	/// </returns>
	protected override AutomationPeer OnCreateAutomationPeer() {
		return new QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers.BarMainMenuAutomationPeer(this);
	}

	/// <summary>
	/// Called before the <see cref="UIElement.PreviewGotKeyboardFocus"/> event occurs.
	/// </summary>
	/// <param name="e">The event data.</param>
	protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e) {
		// The focus manager sees the focus change before base handling runs.
		BarsFocusManager.ProcessPreviewGotKeyboardFocus(e);
		base.OnPreviewGotKeyboardFocus(e);
	}

	/// <summary>
	/// Prepares the specified element to display the specified item.
	/// </summary>
	/// <param name="element">The element that's used to display the given item.</param>
	/// <param name="item">The item to display.</param>
	protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
		// Validation runs first, before any parent bindings are attached.
		BarsHelper.ValidateContainerForMenuContext(element);
		if (element != null)
			BarsHelper.BindToCommonPropertiesFromParentElement(element, this, ItemContainerTemplateSelectorProperty);
		base.PrepareContainerForItemOverride(element, item);
	}
}
