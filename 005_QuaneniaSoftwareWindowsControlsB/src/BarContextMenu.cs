/*
 * A context menu that can show a mini toolbar just above or below its items and builds item
 * containers through template selectors. Setting MiniToolBarContent resolves a MiniToolBar, either
 * the content itself or a container made by the selector, and binds it to the menu's drop shadow,
 * style, text formatting and root bar control. When the menu opens by mouse, the toolbar is
 * measured and the menu is shifted by its height toward the pointer's half. Item generation passes
 * the pending item from IsItemItsOwnContainerOverride to GetContainerForItemOverride through one
 * shared field, so those two calls must stay paired.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
namespace QuaneniaSoftware.Windows.Controls.Bars {
	[TemplatePart(Name = BarContextMenu.MiniToolBarPresenterPartName, Type = typeof(ContentPresenter))]
	public class BarContextMenu : ContextMenu {
		/// <summary>
		/// Holds the item that IsItemItsOwnContainerOverride found to need a container;
		/// GetContainerForItemOverride reads it and then clears it to null.
		/// </summary>
		private object itemBeingGenerated;
		/// <summary>
		/// When true, the presenter shows a Border painted with a VisualBrush of the mini toolbar
		/// instead of the toolbar element itself.
		/// </summary>
		private bool useFauxMiniToolBar;
		public static readonly DependencyProperty IsMiniToolBarAboveProperty;
		public static readonly DependencyProperty MiniToolBarContentProperty;
		public static readonly DependencyProperty MiniToolBarProperty;
		public static readonly DependencyProperty MiniToolBarStyleProperty;
		private const string MiniToolBarPresenterPartName = "PART_MiniToolBarPresenter";
		/// <summary>
		/// Besides registering the properties, this makes menus of this type refuse their own
		/// context menu, act as menu item hosts by default, and handle every MenuItem click raised
		/// inside them.
		/// </summary>
		static BarContextMenu() {
			IsMiniToolBarAboveProperty = DependencyProperty.Register("IsMiniToolBarAbove", typeof(Boolean), typeof(BarContextMenu), new FrameworkPropertyMetadata(true));
			MiniToolBarContentProperty = DependencyProperty.Register("MiniToolBarContent", typeof(object), typeof(BarContextMenu), new FrameworkPropertyMetadata((Object)null, new PropertyChangedCallback(BarContextMenu.OnMiniToolBarContentPropertyValueChanged)));
			MiniToolBarProperty = DependencyProperty.Register("MiniToolBar", typeof(MiniToolBar), typeof(BarContextMenu), new FrameworkPropertyMetadata((Object)null, new PropertyChangedCallback(BarContextMenu.OnMiniToolBarPropertyValueChanged)));
			MiniToolBarStyleProperty = DependencyProperty.Register("MiniToolBarStyle", typeof(Style), typeof(BarContextMenu), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
			BarControlService.AllowContextMenuProperty.OverrideMetadata(typeof(BarContextMenu), new FrameworkPropertyMetadata(false));
			BarControlService.IsMenuItemHostProperty.OverrideMetadata(typeof(BarContextMenu), new FrameworkPropertyMetadata(true));
			EventManager.RegisterClassHandler(typeof(BarContextMenu), MenuItem.ClickEvent, new RoutedEventHandler(BarContextMenu.OnMenuItemClickEvent));
		}
		public  BarContextMenu() {
			this.DefaultStyleKey = typeof(BarContextMenu);
			// Keeps the attached ItemContainerTemplateSelector one-way in step with the menu's own
			// selector, which GetContainerForItemOverride then reads first.
			global::QuaneniaSoftware.Windows.DependencyObjectExtensions.BindToProperty(this, BarControlService.ItemContainerTemplateSelectorProperty, this, MenuBase.ItemContainerTemplateSelectorProperty, System.Windows.Data.BindingMode.OneWay, (System.Windows.Data.IValueConverter)null, (object)null);
		}
		internal ContentPresenter MiniToolBarPresenter { get; private set; }
		/// <summary>
		/// After a menu item click, if the placement target lies outside the main focus scope and
		/// keyboard focus sits in the target's own focus scope, focus is sent back to the main
		/// focus scope.
		/// </summary>
		private static void OnMenuItemClickEvent(object sender, RoutedEventArgs e) {
			BarContextMenu menu = (BarContextMenu)sender;
			if ((e.OriginalSource is MenuItem) && !global::QuaneniaSoftware.Windows.Media.VisualTreeHelperExtended.IsInMainFocusScope(menu.PlacementTarget)) {
				DependencyObject focusedElement = Keyboard.FocusedElement as DependencyObject;
				if ((focusedElement != null) && (FocusManager.GetFocusScope(focusedElement) == FocusManager.GetFocusScope(menu.PlacementTarget))) {
					BarsFocusManager.RestoreFocusToMainFocusScope(false);
				}
			}
		}
		private static void OnMiniToolBarContentPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((BarContextMenu)obj).UpdateMiniToolBarFromMiniToolBarContent();
		}
		/// <summary>
		/// Bindings on the outgoing toolbar are cleared first, so a replaced toolbar no longer
		/// follows this menu; the new one then follows the menu's root bar control, drop shadow,
		/// MiniToolBarStyle and text formatting mode.
		/// </summary>
		private static void OnMiniToolBarPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			BarContextMenu menu = (BarContextMenu)obj;
			MiniToolBar oldMiniToolBar = e.OldValue as MiniToolBar;
			if (oldMiniToolBar != null) {
				BarsHelper.ClearCommonParentElementPropertyBindings(oldMiniToolBar, new DependencyProperty[] { BarControlService.RootBarControlProperty });
				System.Windows.Data.BindingOperations.ClearBinding(oldMiniToolBar, MiniToolBar.HasDropShadowProperty);
				System.Windows.Data.BindingOperations.ClearBinding(oldMiniToolBar, FrameworkElement.StyleProperty);
				System.Windows.Data.BindingOperations.ClearBinding(oldMiniToolBar, TextOptions.TextFormattingModeProperty);
			}
			MiniToolBar newMiniToolBar = e.NewValue as MiniToolBar;
			if (newMiniToolBar != null) {
				BarsHelper.BindToCommonPropertiesFromParentElement(newMiniToolBar, menu, new DependencyProperty[] { BarControlService.RootBarControlProperty });
				global::QuaneniaSoftware.Windows.DependencyObjectExtensions.BindToProperty(newMiniToolBar, MiniToolBar.HasDropShadowProperty, menu, ContextMenu.HasDropShadowProperty, System.Windows.Data.BindingMode.OneWay, (System.Windows.Data.IValueConverter)null, (object)null);
				global::QuaneniaSoftware.Windows.DependencyObjectExtensions.BindToProperty(newMiniToolBar, FrameworkElement.StyleProperty, menu, BarContextMenu.MiniToolBarStyleProperty, System.Windows.Data.BindingMode.OneWay, (System.Windows.Data.IValueConverter)null, (object)null);
				global::QuaneniaSoftware.Windows.DependencyObjectExtensions.BindToProperty(newMiniToolBar, TextOptions.TextFormattingModeProperty, menu, TextOptions.TextFormattingModeProperty, System.Windows.Data.BindingMode.OneWay, (System.Windows.Data.IValueConverter)null, (object)null);
			}
		}
		/// <summary>
		/// A MiniToolBar given as content is used as is. Other content goes through the selector,
		/// and a MiniToolBar container gets the content as its DataContext. If neither yields a
		/// toolbar, MiniToolBar becomes null and the presenter falls back to the raw content.
		/// </summary>
		private void UpdateMiniToolBarFromMiniToolBarContent() {
			Object content = this.MiniToolBarContent;
			MiniToolBar miniToolBar = content as MiniToolBar;
			if (miniToolBar != null)
				this.MiniToolBar = miniToolBar;
			else {
				ItemContainerTemplateSelector selector = this.ItemContainerTemplateSelector;
				MiniToolBar container = (selector == null ? null : BarsHelper.CreateItemsControlContainer(selector, this, content)) as MiniToolBar;
				if (container != null) {
					container.DataContext = content;
					this.MiniToolBar = container;
				}
				else
					this.MiniToolBar = null;
			}
			ContentPresenter presenter = this.MiniToolBarPresenter;
			if (presenter != null)
				presenter.Content = (Object)this.MiniToolBar ?? content;
		}
		/// <summary>
		/// The toolbar is shown only while the menu is open, a toolbar exists and the opening was
		/// not by keyboard; otherwise the presenter is emptied and the offset reset.
		/// </summary>
		private void UpdateMiniToolBarPresenter() {
			UIElement element = this.MiniToolBar;
			if ((this.IsOpen && element != null) && !this.WasOpenedWithKeyboardShortcut) {
				// Example: ActualHeight 200 and pointer Y 80 gives 80 < 100, so the toolbar goes
				// above.
				Boolean isAbove = (Mouse.PrimaryDevice.GetPosition(this).Y < (this.ActualHeight / 2d));
				this.IsMiniToolBarAbove = isAbove;
				// Measuring with infinite space yields the toolbar's natural size, whose height
				// becomes the offset; a 30-high toolbar above gives VerticalOffset -30.
				element.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
				this.VerticalOffset = (isAbove ? -1 : 1) * element.DesiredSize.Height;
				if (this.UseFauxMiniToolBar)
					element = new Border {
					Width = element.DesiredSize.Width,
					Height = element.DesiredSize.Height,
					Background = new VisualBrush(element)
				};
			}
			else {
				this.IsMiniToolBarAbove = true;
				this.VerticalOffset = 0;
				element = null;
			}
			ContentPresenter presenter = this.MiniToolBarPresenter;
			if (presenter != null)
				presenter.Content = (Object)element;
		}
		/// <summary>
		/// The setter refreshes the presenter only when the value actually changes.
		/// </summary>
		internal Boolean UseFauxMiniToolBar {
			get { return this.useFauxMiniToolBar; }
			set {
				if (this.useFauxMiniToolBar != value) {
					this.useFauxMiniToolBar = value;
					this.UpdateMiniToolBarPresenter();
				}
			}
		}
		/// <summary>
		/// True when Shift is the only modifier and F10 is down, or when the current call stack
		/// text includes PopupControlService's ProcessKeyUp.
		/// </summary>
		private Boolean WasOpenedWithKeyboardShortcut {
			get {
				return (((Keyboard.Modifiers == ModifierKeys.Shift) && Keyboard.IsKeyDown(Key.F10)) || System.Environment.StackTrace.Contains("System.Windows.Controls.PopupControlService.ProcessKeyUp"));
			}
		}
		/// <summary>
		/// Removes the selector binding that PrepareContainerForItemOverride put on the container.
		/// </summary>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item) {
			if (element != null)
				BarsHelper.ClearCommonParentElementPropertyBindings(element, new DependencyProperty[] { MenuBase.ItemContainerTemplateSelectorProperty });
			base.ClearContainerForItemOverride(element, item);
		}
		/// <summary>
		/// Containers come first from the selector, wrapped for menu use, then from wrapping the
		/// pending item, and last from a new BarMenuItem.
		/// </summary>
		protected override DependencyObject GetContainerForItemOverride() {
			Object item = this.itemBeingGenerated;
			this.itemBeingGenerated = null;
			ItemContainerTemplateSelector selector = BarControlService.GetItemContainerTemplateSelector(this) ?? this.ItemContainerTemplateSelector;
			return BarMenuControlWrapper.WrapContainer(selector == null ? null : BarsHelper.CreateItemsControlContainer(selector, this, item)) ?? BarMenuControlWrapper.WrapItem(item) ?? new BarMenuItem();
		}
		protected override Boolean IsItemItsOwnContainerOverride(object item) {
			// Items the base accepts, or dependency objects marked as menu controls, serve as
			// their own containers; any other item is stored for the next container request.
			Boolean isOwnContainer = (base.IsItemItsOwnContainerOverride(item)) || ((item is DependencyObject) && BarControlService.GetIsMenuControl((DependencyObject)item));
			if (!isOwnContainer)
				this.itemBeingGenerated = item;
			return isOwnContainer;
		}
		/// <summary>
		/// Set only by UpdateMiniToolBarPresenter; it defaults to true and returns to true whenever
		/// the toolbar is hidden.
		/// </summary>
		public Boolean IsMiniToolBarAbove {
			get { return (Boolean)this.GetValue(BarContextMenu.IsMiniToolBarAboveProperty); }
			private set { this.SetValue(BarContextMenu.IsMiniToolBarAboveProperty, value); }
		}
		/// <summary>
		/// Read-only from outside; it is derived from MiniToolBarContent.
		/// </summary>
		public MiniToolBar MiniToolBar {
			get { return (MiniToolBar)this.GetValue(BarContextMenu.MiniToolBarProperty); }
			private set { this.SetValue(BarContextMenu.MiniToolBarProperty, value); }
		}
		public Object MiniToolBarContent {
			get { return this.GetValue(BarContextMenu.MiniToolBarContentProperty); }
			set { this.SetValue(BarContextMenu.MiniToolBarContentProperty, value); }
		}
		public Style MiniToolBarStyle {
			get { return (Style)this.GetValue(BarContextMenu.MiniToolBarStyleProperty); }
			set { this.SetValue(BarContextMenu.MiniToolBarStyleProperty, value); }
		}
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			// The presenter part is optional; the update methods skip it when it is absent.
			this.MiniToolBarPresenter = this.GetTemplateChild(BarContextMenu.MiniToolBarPresenterPartName) as ContentPresenter;
		}
		protected override void OnContextMenuOpening(ContextMenuEventArgs e) {
			base.OnContextMenuOpening(e);
			// An unhandled request is offered to the root bar control, which may open a context
			// menu for the original element.
			if (!e.Handled) {
				global::QuaneniaSoftware.Windows.Controls.Bars.Primitives.IRootBarControl rootBarControl = BarControlService.GetRootBarControl(this);
				if (rootBarControl != null)
					e.Handled = rootBarControl.OpenContextMenuForElement(e.OriginalSource as DependencyObject);
			}
		}
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new global::QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers.BarContextMenuAutomationPeer(this);
		}	
		protected override void OnKeyDown(KeyEventArgs e) {
			// Alt or F10 is swallowed when this menu is the popup menu of its PopupButton
			// placement target, so those keys do not act on the menu.
			if ((e.SystemKey == Key.LeftAlt) || (e.SystemKey == Key.RightAlt) || (e.SystemKey == Key.F10)) {
				PopupButton button = this.PlacementTarget as PopupButton;
				if ((button != null) && (button.PopupMenu == this)) {
					e.Handled = true;
					return;
				}
			}
			// These arrow keys apply only when the menu itself, not an item, holds focus: Up jumps
			// to the last item and Down to the first.
			if (!e.Handled && this.IsKeyboardFocused) {
				switch (e.Key) {
					case Key.Up:
						this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Last));
						e.Handled = true;
						return;
					case Key.Down:
						this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
						e.Handled = true;
						return;
				}
			}
			base.OnKeyDown(e);
		}
		protected override void OnOpened(RoutedEventArgs e) {
			// The faux mode is turned off before the base opens the menu, and the toolbar is
			// placed after base.OnOpened has run.
			this.UseFauxMiniToolBar = false;
			base.OnOpened(e);
			this.UpdateMiniToolBarPresenter();
		}
		protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			// The bars focus manager sees each incoming focus change before base handling does.
			BarsFocusManager.ProcessPreviewGotKeyboardFocus(e);
			base.OnPreviewGotKeyboardFocus(e);
		}
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			// The container is validated for menu use before it takes the menu's selector, so
			// nested items use the same selector.
			BarsHelper.ValidateContainerForMenuContext(element);
			if (element != null)
				BarsHelper.BindToCommonPropertiesFromParentElement(element, this, new DependencyProperty[] { MenuBase.ItemContainerTemplateSelectorProperty });
			base.PrepareContainerForItemOverride(element, item);
		}
	}
}
