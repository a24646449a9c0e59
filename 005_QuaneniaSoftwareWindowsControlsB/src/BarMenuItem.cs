using QuaneniaSoftware.Products.Logging;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Input;
using QuaneniaSoftware.Windows.Media;
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace QuaneniaSoftware.Windows.Controls.Bars {
	/// <summary>
	/// Represents a control that should appear on the <see cref="Menu"/>.
	/// </summary>
		[System.Windows.TemplatePartAttribute(Name = "PART_Popup", Type = typeof(System.Windows.Controls.Primitives.Popup))]
	[System.Windows.TemplatePartAttribute(Name = "PART_PopupContentHost", Type = typeof(QuaneniaSoftware.Windows.Controls.ResizablePopupContentHost))]
	[ToolboxItem(false)]
public class BarMenuItem : MenuItem, ISupportsCoerceKeyTipText, ISupportsCoerceLabel {

		private FrameworkElement barsCurrentSelection;
		/// <summary>
		/// Each timer field is null whenever no delayed open or close is pending.
		/// </summary>
		private DispatcherTimer closeSubmenuTimer;
		/// <summary>
		/// Set by IsItemItsOwnContainerOverride and consumed by the next
		/// GetContainerForItemOverride call.
		/// </summary>
		private object itemBeingGenerated;
		private DispatcherTimer openSubmenuTimer;
		private Popup popup;
		private static RoutedEvent previewClickEvent;

		private static readonly Logger logger = LoggerFactory.DefaultInstance.CreateLogger(typeof(BarMenuItem));

		// Internal read-only

		internal static readonly RoutedEvent BarsIsSelectedChangedEvent;

		// Public read-only

		/// <summary>
		/// Identifies the <strong>SubmenuOpening</strong> event that can be cancelled from within an event handler.
		/// </summary>
		public static readonly RoutedEvent SubmenuOpeningEvent;

		// Private read-only

		private static readonly DependencyProperty BarsIsSelectedProperty;

		// Public read-only

		/// <summary>
		/// Identifies the <strong>CanCloneToRibbonQuickAccessToolBar</strong> dependency property.
		/// </summary>
		/// <returns>
		/// The identifier for the <strong>CanCloneToRibbonQuickAccessToolBar</strong> dependency property.
		/// </returns>
		public static readonly DependencyProperty CanCloneToRibbonQuickAccessToolBarProperty;

		/// <summary>
		/// Identifies the <strong>CanEffectivelyExecute</strong> dependency property.
		/// </summary>
		/// <returns>
		/// The identifier for the <strong>CanEffectivelyExecute</strong> dependency property.
		/// </returns>
		public static readonly DependencyProperty CanEffectivelyExecuteProperty;
	
		/// <summary>
		/// Identifies the <strong>CanEffectivelyOpenSubMenu</strong> dependency property.
		/// </summary>
		/// <returns>
		/// The identifier for the <strong>CanEffectivelyOpenSubMenu</strong> dependency property.
		/// </returns>
		public static readonly DependencyProperty CanEffectivelyOpenSubMenuProperty;

		/// <summary>
		/// Identifies the <strong>CanSelectOnPointerOver</strong> dependency property.
		/// </summary>
		/// <returns>
		/// The identifier for the <strong>CanSelectOnPointerOver</strong> dependency property.
		/// </returns>
		public static readonly DependencyProperty CanSelectOnPointerOverProperty;
		
		/// <summary>
		/// Identifies the <strong>Description</strong> dependency property.
		/// </summary>
		/// <returns>
		/// The identifier for the <strong>Description</strong> dependency property.
		/// </returns>
		public static readonly DependencyProperty DescriptionProperty;

		/// <summary>
		/// Identifies the <strong>IsInputGestureTextVisible</strong> dependency property.
		/// </summary>
		/// <returns>
		/// The identifier for the <strong>IsInputGestureTextVisible</strong> dependency property.
		/// </returns>
		public static readonly DependencyProperty IsInputGestureTextVisibleProperty;

		/// <summary>
		/// Identifies the <strong>Key</strong> dependency property.
		/// </summary>
		/// <returns>
		/// The identifier for the <strong>Key</strong> dependency property.
		/// </returns>
		public static readonly DependencyProperty KeyProperty;

		/// <summary>
		/// Identifies the <strong>KeyTipText</strong> dependency property.
		/// </summary>
		/// <returns>
		/// The identifier for the <strong>KeyTipText</strong> dependency property.
		/// </returns>
		public static readonly DependencyProperty KeyTipTextProperty;

		/// <summary>
		/// Identifies the <strong>Label</strong> dependency property.
		/// </summary>
		/// <returns>
		/// The identifier for the <strong>Label</strong> dependency property.
		/// </returns>
		public static readonly DependencyProperty LabelProperty;

		/// <summary>
		/// Identifies the <strong>LargeImageSource</strong> dependency property.
		/// </summary>
		/// <returns>
		/// The identifier for the <strong>LargeImageSource</strong> dependency property.
		/// </returns>
		public static readonly DependencyProperty LargeImageSourceProperty;

		/// <summary>
		/// Identifies the <strong>PopupOpeningCommand</strong> dependency property.
		/// </summary>
		/// <returns>
		/// The identifier for the <strong>PopupOpeningCommand</strong> dependency property.
		/// </returns>
		public static readonly DependencyProperty PopupOpeningCommandProperty;

		/// <summary>
		/// Identifies the <strong>ScreenTipFooter</strong> dependency property.
		/// </summary>
		/// <returns>
		/// The identifier for the <strong>ScreenTipFooter</strong> dependency property.
		/// </returns>
		public static readonly DependencyProperty ScreenTipFooterProperty;
		
		/// <summary>
		/// Identifies the <strong>ScreenTipHeader</strong> dependency property.
		/// </summary>
		/// <returns>
		/// The identifier for the <strong>ScreenTipHeader</strong> dependency property.
		/// </returns>
		public static readonly DependencyProperty ScreenTipHeaderProperty;
		
		/// <summary>
		/// Identifies the <strong>SmallImageSource</strong> dependency property.
		/// </summary>
		/// <returns>
		/// The identifier for the <strong>SmallImageSource</strong> dependency property.
		/// </returns>
		public static readonly DependencyProperty SmallImageSourceProperty;

		/// <summary>
		/// Identifies the <strong>Title</strong> dependency property.
		/// </summary>
		/// <returns>
		/// The identifier for the <strong>Title</strong> dependency property.
		/// </returns>
		public static readonly DependencyProperty TitleProperty;

		/// <summary>
		/// Identifies the <strong>UseLargeSize</strong> dependency property.
		/// </summary>
		/// <returns>
		/// The identifier for the <strong>UseLargeSize</strong> dependency property.
		/// </returns>
		public static readonly DependencyProperty UseLargeSizeProperty;
		
		private const string PopupPartName = "PART_Popup";
		private const string PopupContentHostPartName = "PART_PopupContentHost";
		
		/// <summary>
		/// Occurs before the IsSubmenuOpen property changes to true.
		/// </summary>
		[Description("Occurs before the IsSubmenuOpen property changes to true.")]
		public event EventHandler<CancelRoutedEventArgs> SubmenuOpening {
			add { AddHandler(SubmenuOpeningEvent, value); }
			remove { RemoveHandler(SubmenuOpeningEvent, value); }
		}


		// Static constructor

		/// <summary>
		/// Initializes static members of the <see cref="BarMenuItem"/> class.
		/// </summary>
		static BarMenuItem() {
			// Register routed events
			BarsIsSelectedChangedEvent = EventManager.RegisterRoutedEvent("BarsIsSelectedChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<bool>), typeof(BarMenuItem));
			SubmenuOpeningEvent = EventManager.RegisterRoutedEvent("SubmenuOpening", RoutingStrategy.Bubble, typeof(EventHandler<CancelRoutedEventArgs>), typeof(BarMenuItem));

			// Register dependency properties

			BarsIsSelectedProperty = DependencyProperty.Register("BarsIsSelected", typeof(bool), typeof(BarMenuItem), new FrameworkPropertyMetadata(false, OnBarsIsSelectedPropertyValueChanged));
			// Cloning to the quick access toolbar is allowed by default for this type.
			CanCloneToRibbonQuickAccessToolBarProperty = BarControlService.CanCloneToRibbonQuickAccessToolBarProperty.AddOwner(typeof(BarMenuItem), new FrameworkPropertyMetadata(true));
			CanEffectivelyExecuteProperty = DependencyProperty.Register("CanEffectivelyExecute", typeof(bool), typeof(BarMenuItem), new FrameworkPropertyMetadata(true, OnCanEffectivelyExecutePropertyValueChanged));
			CanEffectivelyOpenSubMenuProperty = DependencyProperty.Register("CanEffectivelyOpenSubMenu", typeof(bool), typeof(BarMenuItem), new FrameworkPropertyMetadata(true, OnCanEffectivelyOpenSubMenuPropertyValueChanged));
			CanSelectOnPointerOverProperty = DependencyProperty.Register("CanSelectOnPointerOver", typeof(bool), typeof(BarMenuItem), new FrameworkPropertyMetadata(true));
			DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(BarMenuItem), new FrameworkPropertyMetadata(null));
			IsInputGestureTextVisibleProperty = BarControlService.IsInputGestureTextVisibleProperty.AddOwner(typeof(BarMenuItem), new FrameworkPropertyMetadata(false, OnIsInputGestureTextVisiblePropertyValueChanged));
			KeyProperty = BarControlService.KeyProperty.AddOwner(typeof(BarMenuItem));
			KeyTipTextProperty = KeyTipService.KeyTipTextProperty.AddOwner(typeof(BarMenuItem));
			LabelProperty = BarControlService.LabelProperty.AddOwner(typeof(BarMenuItem));
			LargeImageSourceProperty = BarControlService.LargeImageSourceProperty.AddOwner(typeof(BarMenuItem));
			PopupOpeningCommandProperty = DependencyProperty.Register("PopupOpeningCommand", typeof(ICommand), typeof(BarMenuItem), new FrameworkPropertyMetadata(null));
			ScreenTipFooterProperty = ScreenTipService.ScreenTipFooterProperty.AddOwner(typeof(BarMenuItem));
			ScreenTipHeaderProperty = ScreenTipService.ScreenTipHeaderProperty.AddOwner(typeof(BarMenuItem));
			SmallImageSourceProperty = BarControlService.SmallImageSourceProperty.AddOwner(typeof(BarMenuItem));
			TitleProperty = BarControlService.TitleProperty.AddOwner(typeof(BarMenuItem));
			UseLargeSizeProperty = DependencyProperty.Register("UseLargeSize", typeof(bool), typeof(BarMenuItem), new FrameworkPropertyMetadata(false));

			// Override properties
			CommandProperty.OverrideMetadata(typeof(BarMenuItem), new FrameworkPropertyMetadata(null, OnCommandPropertyValueChanged));
			// The coercion ties the gesture text to IsInputGestureTextVisible and the provider.
			// Changes to Command or IsInputGestureTextVisible re-run it.
			InputGestureTextProperty.OverrideMetadata(typeof(BarMenuItem), new FrameworkPropertyMetadata(null, OnInputGestureTextPropertyValueChanged, CoerceInputGestureTextPropertyValue));
			IsCheckableProperty.OverrideMetadata(typeof(BarMenuItem), new FrameworkPropertyMetadata(false, OnIsCheckableOpenPropertyValueChanged));
			BarControlService.IsMenuControlProperty.OverrideMetadata(typeof(BarMenuItem), new FrameworkPropertyMetadata(true));
			BarControlService.IsMenuItemHostProperty.OverrideMetadata(typeof(BarMenuItem), new FrameworkPropertyMetadata(true));
			IsSubmenuOpenProperty.OverrideMetadata(typeof(BarMenuItem), new FrameworkPropertyMetadata(false, OnIsSubmenuOpenPropertyValueChanged, CoerceIsSubmenuOpenPropertyValue));

			// Register class handlers
			EventManager.RegisterClassHandler(typeof(BarMenuItem), BarsIsSelectedChangedEvent, new RoutedPropertyChangedEventHandler<bool>(OnBarsIsSelectedChangedEvent));
			// Registered with handledEventsToo, so the flag is tracked even when another handler
			// marks these events handled.
			EventManager.RegisterClassHandler(typeof(BarMenuItem), FrameworkElement.ContextMenuOpeningEvent, new ContextMenuEventHandler(OnContextMenuOpeningEvent), true);
			EventManager.RegisterClassHandler(typeof(BarMenuItem), FrameworkElement.ContextMenuClosingEvent, new ContextMenuEventHandler(OnContextMenuClosingEvent), true);
			EventManager.RegisterClassHandler(typeof(BarMenuItem), KeyTipService.KeyTipInvokedEvent, new EventHandler<KeyTipInvokedEventArgs>(OnKeyTipInvokedEvent));
			EventManager.RegisterClassHandler(typeof(BarMenuItem), KeyTipService.KeyTipOpeningEvent, new EventHandler<KeyTipOpeningEventArgs>(OnKeyTipOpeningEvent));

			// Configure screen tip handling
			ScreenTipService.ConfigureScreenTipProperties<BarMenuItem>(null, true);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BarMenuItem"/> class.
		/// </summary>
		public BarMenuItem() {
			
			// This must be set for inheritance of resources to work properly
			DefaultStyleKey = typeof(BarMenuItem);
			
			// Forces KeyProperty to be coerced once for each new instance.
			CoerceValue(KeyProperty);
			
			// The handler is attached per instance and is skipped when the reflected event cannot
			// be found.
			AttachToPreviewClickEvent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BarMenuItem"/> class.
		/// </summary>
		/// <param name="label">The label.</param>
		public BarMenuItem(string label) : this() {
			Label = label;
		}

		private void AttachToPreviewClickEvent() {
			RoutedEvent routedEvent = PreviewClickEvent;
			if (routedEvent != null)
				AddHandler(routedEvent, new RoutedEventHandler(OnPreviewClick));
		}

		private FrameworkElement BarsCurrentSelection {
			get { return barsCurrentSelection; }
			// Keeps at most one direct child selected: the old item is deselected before the new
			// one is recorded and selected. Only BarMenuItem children have BarsIsSelected changed;
			// other elements are just tracked.
			set {
				if (barsCurrentSelection != value) {
					var oldItem = barsCurrentSelection as BarMenuItem;
					if (oldItem != null)
						oldItem.BarsIsSelected = false;

					barsCurrentSelection = value;

					var newItem = barsCurrentSelection as BarMenuItem;
					if (newItem != null)
						newItem.BarsIsSelected = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the menu item is selected.
		/// </summary>
		internal bool BarsIsSelected {
			get { return (bool)GetValue(BarsIsSelectedProperty); }
			set { SetValue(BarsIsSelectedProperty, value); }
		}

		private void CloseSubmenu() {
			
			// Close the submenu
			IsSubmenuOpen = false;
		}

		private static object CoerceInputGestureTextPropertyValue(DependencyObject obj, object value) {
			var item = (BarMenuItem)obj;
			// While IsInputGestureTextVisible is false, the gesture text is always coerced to
			// null, including text that was set explicitly.
			if (!item.IsInputGestureTextVisible)
				return null;
			// Null and empty text both fall back to the provider's display string. Without a
			// provider, the original null or empty value is kept.
			if ((value == null) || ((value is string) && (((string)value).Length == 0))) {
				var provider = BarControlService.Current.InputGestureDisplayStringProvider;
				if (provider != null)
					return provider.GetDisplayString(item);
			}
			return value;
		}

		private static object CoerceIsSubmenuOpenPropertyValue(DependencyObject obj, object value) {
			var item = (BarMenuItem)obj;
			// Opening is refused when the item cannot open a submenu, or when
			// RaiseSubmenuOpeningEvent reports a cancel. Closing is never blocked. The event and
			// PopupOpeningCommand run every time a true value is coerced, so they run again if the
			// property is re-coerced while already true.
			if ((true.Equals(value)) && ((!item.CanEffectivelyOpenSubMenu) || item.RaiseSubmenuOpeningEvent()))
				return false;
			return value;
		}

		/// <summary>
		/// Selection is always set; focus is taken only when canFocus is true. Hover passes
		/// CanSelectOnPointerOver, so with that false the item is still highlighted but does not
		/// take focus.
		/// </summary>
		private void FocusOrSelect(bool canFocus = true) {

			// Only set the selected & focus state if the container is not already focused/selected
			if ((canFocus) && (!IsKeyboardFocusWithin))
				Focus();
			if (!BarsIsSelected)
				BarsIsSelected = true;
		}

		private bool IgnoreNextMouseLeave { get; set; }
		private bool InContextMenu { get; set; }
		internal bool IsBaseOnClickBlocked { get; set; }

		private bool IsTopLevelInBarPopupButtonBase {
			get { return ((Role == MenuItemRole.TopLevelHeader) && (BarControlService.GetIsInPopupButton(this))); }
		}

		private bool IsTopLevelMenuItem {
			get {
				MenuItemRole role = Role;
				return ((role == MenuItemRole.TopLevelHeader) || (role == MenuItemRole.TopLevelItem)) && (!BarControlService.GetIsInPopupButton(this));
			}
		}

		/// <summary>
		/// The change event bubbles, so an item first receives its own change, which is skipped,
		/// and then changes from descendants. A child becomes the current selection only when this
		/// item is its direct ItemsControl owner. Marking the event handled stops it at the nearest
		/// item, so a grandchild never changes a grandparent's selection. A deselection clears the
		/// current selection only when it comes from that same element.
		/// </summary>
		private static void OnBarsIsSelectedChangedEvent(object sender, RoutedPropertyChangedEventArgs<bool> e) {

			// Ignore the element itself
			if (sender == e.OriginalSource)
				return;

			// Handle change
			var item = (BarMenuItem)sender;
			var container = e.OriginalSource as FrameworkElement;
			if (e.NewValue) {
				if (container != null) {

					// Make sure the item is a direct child before changing the current selection
					ItemsControl parentItemsControl = ItemsControl.ItemsControlFromItemContainer(container);
					if (item == parentItemsControl)
						item.BarsCurrentSelection = container;
				}
			} else {
				if (item.BarsCurrentSelection == container)
					item.BarsCurrentSelection = null;
			}
			e.Handled = true;
		}

		/// <summary>
		/// Highlight follows selection. Reselection cancels a pending close, and deselection
		/// schedules one, which SetTimerToCloseSubmenu skips when the submenu is already closed.
		/// The bubbling event is raised last, after local state is updated.
		/// </summary>
		private static void OnBarsIsSelectedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var control = (BarMenuItem)obj;
			bool oldValue = (bool)e.OldValue;
			bool newValue = (bool)e.NewValue;

			// Update highlight state
			control.IsHighlighted = newValue;

			// Set timer to close submenu
			if (control.BarsIsSelected)
				StopTimer(ref control.closeSubmenuTimer);
			else
				control.SetTimerToCloseSubmenu();

			// Notify parents
			control.RaiseEvent(new RoutedPropertyChangedEventArgs<bool>(oldValue, newValue, BarMenuItem.BarsIsSelectedChangedEvent));
		}

		private static void OnCanEffectivelyExecutePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((BarMenuItem)obj).CoerceValue(IsEnabledProperty);
		}

		private static void OnCanEffectivelyOpenSubMenuPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((BarMenuItem)obj).CoerceValue(IsEnabledProperty);
		}

		private static void OnCommandPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((BarMenuItem)obj).CoerceValue(InputGestureTextProperty);

			// Set the ToolTip automatically if requested
			ScreenTipService.RequestCoerceToolTipPropertyValue(obj);

			// Update the label
			if (obj is ISupportsCoerceLabel)
				BarControlService.RequestCoerceLabelPropertyValue(obj);

			// Update the key tips
			if (obj is ISupportsCoerceKeyTipText)
				KeyTipService.RequestCoerceKeyTipTextPropertyValue(obj);
		}

		private static void OnContextMenuClosingEvent(object sender, ContextMenuEventArgs e) {
			((BarMenuItem)sender).InContextMenu = false;
		}

		private static void OnContextMenuOpeningEvent(object sender, ContextMenuEventArgs e) {
			var control = (BarMenuItem)sender;
			// Only items that can open a submenu record this state. OnLostKeyboardFocus uses it to
			// keep the selection, and any IsSubmenuOpen change clears it.
			if (control.CanEffectivelyOpenSubMenu)
				control.InContextMenu = true;
		}

		private static void OnInputGestureTextPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {

			// Need to re-set the ToolTip to pick up InputGestureText change
			((BarMenuItem)obj).CoerceValue(ToolTipProperty);
		}

		private static void OnIsCheckableOpenPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((BarMenuItem)obj).UpdateEnabledProperties();
		}

		private static void OnIsInputGestureTextVisiblePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((BarMenuItem)obj).CoerceValue(InputGestureTextProperty);
		}

		private static void OnIsSubmenuOpenPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var control = (BarMenuItem)obj;

			// Reset context menu open flag
			control.InContextMenu = false;

			// Stop the timers
			StopTimer(ref control.openSubmenuTimer);
			StopTimer(ref control.closeSubmenuTimer);

			// Cancel the next MouseLeave so that the submenu doesn't close (this still gets raised somehow when IsOpen is set to false even though the mouse didn't leave)
			if ((false.Equals(e.NewValue)) && (control.IsMouseOver) && (control.CanEffectivelyOpenSubMenu))
				control.IgnoreNextMouseLeave = true;

			// Clear the current selection, when closing or opening
			control.BarsCurrentSelection = null;

			// Scroll the selection into view if needed
			if (true.Equals(e.NewValue))
				control.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)(() => {
					BarsHelper.ScrollSelectedGalleryItemIntoView(control.PopupContentHost, true);
				}));

			// Enable or disable IsEnabled on ScreenTip if necessary
			ScreenTipService.RequestCoerceIsEnabledPropertyValue(control);
		}

		private static void OnKeyTipInvokedEvent(object sender, KeyTipInvokedEventArgs e) {
			((BarMenuItem)sender).OnKeyTipInvoked(e);
		}

		private static void OnKeyTipOpeningEvent(object sender, KeyTipOpeningEventArgs e) {
			((BarMenuItem)sender).OnKeyTipOpening(e);
		}

		private void OnPreviewClick(object sender, RoutedEventArgs e) {
			// Move focus to the root popup anchor
			if ((e.OriginalSource == this) && (!StaysOpenOnClick) && (IsKeyboardFocusWithin)) {
				MenuItemRole role = Role;
				if ((role == MenuItemRole.TopLevelItem) || (role == MenuItemRole.SubmenuItem)) {
					UIElement parentPopupAnchorElement;
					InvocationFocusBehavior invocationFocusBehavior;
					BarsHelper.GetRootPopupAnchorInvocationFocusBehavior(this, out parentPopupAnchorElement, out invocationFocusBehavior);
					// When focus should return to the editor and this item is outside the main
					// focus scope, focus is restored there and the method returns without calling
					// CloseAllPopups.
					if ((invocationFocusBehavior == InvocationFocusBehavior.RestoreFocusToEditor) && (!VisualTreeHelperExtended.IsInMainFocusScope(this))) {
						BarsFocusManager.RestoreFocusToMainFocusScope(false);
						return;
					}
					if (PopupManager.RootPopupAnchor != null) {
						IPopupAnchor rootPopupAnchor = PopupManager.RootPopupAnchor;
						// The root anchor is focused before the popups close. It is refocused only
						// if that first call returned true and closing the popups moved keyboard
						// focus.
						bool pushEditor = PopupManager.FocusPopupAnchor(rootPopupAnchor, false);
						var focusedElement = Keyboard.FocusedElement;
						PopupManager.CloseAllPopups();
						if ((pushEditor) && (focusedElement != Keyboard.FocusedElement))
							PopupManager.FocusPopupAnchor(rootPopupAnchor, false);
					}
				}
			}
		}

		private bool OpenSubmenu(bool focusFirstItem) {
			if (CanEffectivelyOpenSubMenu) {
				IsSubmenuOpen = true;
				// Coercion may refuse the open, so the state is re-read before focus moves. The
				// return value depends only on CanEffectivelyOpenSubMenu, so it is true even when
				// a SubmenuOpening handler cancelled.
				if ((IsSubmenuOpen) && (focusFirstItem)) {
					Popup?.Child?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
				}
				return true;
			}
			return false;
		}

		private Popup Popup {
			get { return popup; }
			set { popup = value; }
		}

		/// <summary>
		/// Gets the resizable popup content host.
		/// </summary>
		internal ResizablePopupContentHost PopupContentHost { get; private set; }

		/// <summary>
		/// Looks up MenuItem's static PreviewClickEvent field through reflection, scanning its
		/// public and non-public static fields on each access. Any reflection failure is swallowed
		/// and the last value found is returned. That value is null if no lookup has ever
		/// succeeded, and then AttachToPreviewClickEvent adds no handler, so OnPreviewClick never
		/// runs.
		/// </summary>
		private static RoutedEvent PreviewClickEvent {
			get {
				try {
					FieldInfo[] fields = typeof(MenuItem).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
					if (fields != null) {
						foreach (FieldInfo @field in fields) {
							if (@field.Name == "PreviewClickEvent") {
								previewClickEvent = @field.GetValue(null) as RoutedEvent;
								break;
							}
						}
					}
				}
				catch { }
				return previewClickEvent;
			}
		}

		/// <summary>
		/// PopupOpeningCommand is executed before anyone can cancel, so it runs even when the open
		/// is then cancelled. The virtual OnSubmenuOpening runs before routed handlers, so handlers
		/// see any Cancel it set. The root bar control is consulted only when nothing has cancelled
		/// yet, and it can only turn the result into a cancel.
		/// </summary>
		private bool RaiseSubmenuOpeningEvent() {

			// Invoke the popup opening command
			CommandHelper.Invoke(this, PopupOpeningCommand, CommandParameter, CommandOperation.Execute);
			
			// Raise the submenu opening event
			var e = new CancelRoutedEventArgs(SubmenuOpeningEvent, this);
			this.OnSubmenuOpening(e);
			RaiseEvent(e);
			if (e.Cancel == false) {

				// Give the root bar control a chance to cancel (like BarPopupButton 'ManagedListMode')
				var barControl = BarControlService.GetRootBarControl(this);
				if (barControl != null)
					e.Cancel = !barControl.NotifyMenuOpening(this);
			}

			// Return if cancelled
			return e.Cancel;
		}

		/// <summary>
		/// With the submenu closed there is nothing to close, so this cancels a pending open
		/// instead. Leaving an item before the show delay elapses therefore keeps its submenu from
		/// opening.
		/// </summary>
		private void SetTimerToCloseSubmenu() {

			// Close immediately and abort timer if the submenu is not open
			if (!IsSubmenuOpen) {
				StopTimer(ref openSubmenuTimer);
				return;
			}

			// Initialize timer
			if (closeSubmenuTimer == null) {
				closeSubmenuTimer = new DispatcherTimer(DispatcherPriority.Normal);
				closeSubmenuTimer.Tick += ((sender, e) => {
					// The timer is stopped and released before closing. The IsSubmenuOpen change
					// callback also stops both timers, so no tick fires after the state changes.
					StopTimer(ref closeSubmenuTimer);
					CloseSubmenu();
				});
			} else
				closeSubmenuTimer.Stop();
			StartTimer(closeSubmenuTimer);
		}

		/// <summary>
		/// If the submenu is already open, a pending close is cancelled instead, so re-entering the
		/// item keeps it open.
		/// </summary>
		private void SetTimerToOpenSubmenu() {

			// Close immediately and abort timers if the submenu is open
			if (IsSubmenuOpen) {
				StopTimer(ref closeSubmenuTimer);
				return;
			}

			// Initialize timer
			if (openSubmenuTimer == null) {
				openSubmenuTimer = new DispatcherTimer(DispatcherPriority.Normal);
				openSubmenuTimer.Tick += ((sender, e) => {
					StopTimer(ref openSubmenuTimer);
					OpenSubmenu(false);
				});
			} else
				openSubmenuTimer.Stop();
			StartTimer(openSubmenuTimer);
		}

		private static void StartTimer(DispatcherTimer timer) {
			// Both delays use the system menu show delay, in milliseconds. The interval is reset
			// on every start, so a changed system setting applies at the next hover.
			timer.Interval = TimeSpan.FromMilliseconds(SystemParameters.MenuShowDelay);
			timer.Start();
		}

		/// <summary>
		/// Releasing the timer makes the next SetTimerTo... call create a new one with its own Tick
		/// handler.
		/// </summary>
		private static void StopTimer(ref DispatcherTimer timer) {
			if (timer != null) {
				timer.Stop();
				timer = null;
			}
		}

		internal void UpdateIsPressed() {
			// Pressed requires the left button down, the pointer over the item, and the pointer
			// inside the local bounds. For a 120×24 item, a pointer at (130, 10) is outside the
			// rect, so IsPressed is false.
			var rect = new Rect(new Point(0, 0), RenderSize);
			IsPressed = ((Mouse.LeftButton == MouseButtonState.Pressed) && (IsMouseOver) && (rect.Contains(Mouse.GetPosition(this))));
		}

		/// <summary>
		/// Gets or sets whether it can be cloned by SuperTools for the RibbonQuickAccessToolBar.
		/// </summary>
		/// <value>
		/// <c>true</c> if it can be cloned by SuperTools for the RibbonQuickAccessToolBar; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// This flag only works on controls that implement the <see cref="ISupportsRibbonQuickAccessToolBarCloning"/> interface (like 
		/// <see cref="BarButtonItem"/>, <see cref="BarCheckBoxItem"/>, and <see cref="BarMenuItem"/>).
		/// </remarks>
		public bool CanCloneToRibbonQuickAccessToolBar {
			get { return (bool)GetValue(CanCloneToRibbonQuickAccessToolBarProperty); }
			set { SetValue(CanCloneToRibbonQuickAccessToolBarProperty, value); }
		}
		
		/// <summary>
		/// Gets whether effective value of the <see cref="ICommand"/> indicates whether the menu item can be clicked.
		/// </summary>
		public bool CanEffectivelyExecute {
			get { return (bool)GetValue(CanEffectivelyExecuteProperty); }
			protected set { SetValue(CanEffectivelyExecuteProperty, value); }
		}

		/// <summary>
		/// Gets whether the menu item can effectively open a sub-menu.
		/// </summary>
		public bool CanEffectivelyOpenSubMenu {
			get { return (bool)GetValue(CanEffectivelyOpenSubMenuProperty); }
			protected set { SetValue(CanEffectivelyOpenSubMenuProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether it should be selected when the mouse pointer is over it.
		/// </summary>
		/// <value>
		/// <c>true</c> if it should be selected when the mouse pointer is over it; otherwise, <c>false</c>.
		/// </value>
		public bool CanSelectOnPointerOver {
			get { return (bool)GetValue(CanSelectOnPointerOverProperty); }
			set { SetValue(CanSelectOnPointerOverProperty, value); }
		}

		/// <summary>
		/// Called to clear the specified container for the specified item.
		/// </summary>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item) {
			// Undoes the bindings made in PrepareContainerForItemOverride before the base clears
			// the container.
			if (element != null) {

				// Clear cloned properties from the item
				BarsHelper.ClearCommonParentElementPropertyBindings(element, ItemContainerTemplateSelectorProperty);
			}

			base.ClearContainerForItemOverride(element, item);
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>
		/// The description.
		/// </value>
		[Localizability(LocalizationCategory.Text)]
		public string Description {
			get { return (string)GetValue(DescriptionProperty); }
			set { SetValue(DescriptionProperty, value); }
		}

		/// <summary>
		/// Creates or identifies the element that is used to display the specified item.
		/// </summary>
		/// <returns>
		/// The element that is used to display the given item.
		/// </returns>
		protected override DependencyObject GetContainerForItemOverride() {
			// WPF's generator calls IsItemItsOwnContainerOverride for an item just before asking
			// for its container, and that override stores the item here. The field is cleared on
			// read so a later call cannot reuse a stale item. When it is null, the selector and
			// WrapItem receive null.
			object item = this.itemBeingGenerated;
			this.itemBeingGenerated = null;

			// Attempt to create a custom container
			ItemContainerTemplateSelector itemContainerTemplateSelector = BarControlService.GetItemContainerTemplateSelector(this);
			if (itemContainerTemplateSelector == null)
				itemContainerTemplateSelector = ItemContainerTemplateSelector;
			// Container precedence is as follows. First a container from the attached selector on
			// BarControlService, else from this item's own ItemContainerTemplateSelector, wrapped
			// as a menu control wrapper. Failing that, a wrapper for the raw item. Failing that, a
			// plain container from the base MenuItem.
			DependencyObject container = (itemContainerTemplateSelector == null ? null :
				BarsHelper.CreateItemsControlContainer(itemContainerTemplateSelector, this, item));

			// Auto-wrap as menu control wrapper
			container = BarMenuControlWrapper.WrapContainer(container);

			return (
				container ??
				BarMenuControlWrapper.WrapItem(item) ??
				base.GetContainerForItemOverride()
			);
		}

		/// <summary>
		/// When overridden in a derived class, gets or sets a value indicating whether the control can respond to user interaction.
		/// </summary>
		protected override bool IsEnabledCore {
			get {
				UpdateEnabledProperties();
				// Both flags are recomputed on every read. Their change callbacks call
				// CoerceValue(IsEnabledProperty), which reads this property again. The second pass
				// computes the same values, so no further change fires and the recursion stops.
				// The item is enabled if it can either execute or open a submenu.
				return (CanEffectivelyExecute) || (CanEffectivelyOpenSubMenu);
			}
		}

		/// <summary>
		/// Gets or sets whether the <see cref="MenuItem.InputGestureText"/> should be automatically displayed from a <see cref="RoutedCommand"/>.
		/// </summary>
		/// <value>
		/// <c>true</c> if the <see cref="MenuItem.InputGestureText"/> should be automatically displayed from a <see cref="RoutedCommand"/>; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the <see cref="MenuItem.InputGestureText"/> has been set by the user, that value will always be returned regardless of this property.
		/// </remarks>
		public bool IsInputGestureTextVisible {
			get { return (bool)GetValue(IsInputGestureTextVisibleProperty); }
			set { SetValue(IsInputGestureTextVisibleProperty, value); }
		}

		/// <summary>
		/// Determines if the specified item is (or is eligible to be) its own container.
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item) {
			// Dependency objects flagged by BarControlService.GetIsMenuControl are used as their
			// own containers, in addition to whatever the base accepts. Only items that still need
			// a generated container are recorded for GetContainerForItemOverride.
			bool result = (base.IsItemItsOwnContainerOverride(item) || ((item is DependencyObject) && (BarControlService.GetIsMenuControl((DependencyObject)item))));
			if (!result)
				this.itemBeingGenerated = item;
			return result;
		}

		/// <summary>
		/// Gets or sets the key for command binding.
		/// </summary>
		[Localizability(LocalizationCategory.NeverLocalize)]
		public string Key {
			get { return (string)GetValue(KeyProperty); }
			set { SetValue(KeyProperty, value); }
		}

		/// <summary>
		/// Gets or sets the text that is displayed when the tool is in a key tip mode.
		/// </summary>
		/// <value>
		/// The text that is displayed when the tool is in a key tip mode.
		/// </value>
		[Localizability(LocalizationCategory.Label)]
		public string KeyTipText {
			get { return (string)GetValue(KeyTipTextProperty); }
			set { SetValue(KeyTipTextProperty, value); }
		}

		/// <summary>
		/// Gets or sets the label.
		/// </summary>
		/// <value>
		/// The label.
		/// </value>
		[Localizability(LocalizationCategory.Label)]
		public string Label {
			get { return (string)GetValue(LabelProperty); }
			set { SetValue(LabelProperty, value); }
		}

		/// <summary>
		/// Gets or sets the large image source.
		/// </summary>
		/// <value>
		/// The large image source.
		/// </value>
		public ImageSource LargeImageSource {
			get { return (ImageSource)GetValue(LargeImageSourceProperty); }
			set { SetValue(LargeImageSourceProperty, value); }
		}
		
		/// <summary>
		/// Invoked when the control template is applied.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			
			// Provide access to template parts
			this.Popup = this.GetTemplateChild(PopupPartName) as Popup;
			this.PopupContentHost = this.GetTemplateChild(PopupContentHostPartName) as ResizablePopupContentHost;
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.Controls.Primitives.ButtonBase.Click"/> routed event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event
		/// </summary>
		protected override void OnClick() {
			// Nothing happens when the item cannot execute. With IsBaseOnClickBlocked set, the
			// command is executed directly with CommandParameter and the base MenuItem click
			// handling is skipped.
			if (CanEffectivelyExecute == false)
				return;

			// Run the base method (fire command)
			if (IsBaseOnClickBlocked)
				Command?.Execute(CommandParameter);
			else
				base.OnClick();
		}

		/// <summary>
		/// Returns class-specific <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/> implementations for the WPF infrastructure.
		/// </summary>
		/// <returns>
		/// The class-specific subclass of <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/>.
		/// </returns>
		protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer() {
			return new BarMenuItemAutomationPeer(this);
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Input.Keyboard.GotKeyboardFocus"/> attached event using the event data that is provided.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e) {
			
			// Top-Level item clicked/open
			if (IsTopLevelMenuItem) {
				base.OnGotKeyboardFocus(e);
				return;
			}

			// Reselect the selection if the popup has closed and the menu item never lost logical focus
			var barsCurrentSelection = BarsCurrentSelection;
			// Reached only for non-top-level items, which skip the base handler entirely. If the
			// submenu is open with a remembered selection but focus is not inside the popup
			// content, focus goes back to that selection.
			if ((barsCurrentSelection != null) && (IsSubmenuOpen)) {
				var child = BarsHelper.TryGetChild(popup);
				if ((child != null) && (!child.IsKeyboardFocusWithin))
					barsCurrentSelection.Focus();
			}
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.FrameworkElement.Initialized"/> event. This method is invoked whenever <see cref="P:System.Windows.FrameworkElement.IsInitialized"/> is set to true internally.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.RoutedEventArgs"/> that contains the event data.</param>
		protected override void OnInitialized(EventArgs e) {
			base.OnInitialized(e);

			// Update enabled properties
			UpdateEnabledProperties();
		}

		/// <summary>
		/// Invoked just before the <see cref="E:System.Windows.UIElement.IsKeyboardFocusWithinChanged"/> event is raised by this element. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
		protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e) {

			// Top-Level item clicked/open
			if (IsTopLevelMenuItem) {
				base.OnIsKeyboardFocusWithinChanged(e);
				return;
			}

			// Ensure the selection is up-to-date matching the keyboard focus
			if ((IsKeyboardFocusWithin) && (!BarsIsSelected))
				BarsIsSelected = true;
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Controls.ItemsControl.ItemsChanged"/> event. This method is invoked whenever the <see cref="P:System.Windows.Controls.MenuItem.Items"/> property has been modified.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> object that contains the event data.</param>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e) {
			base.OnItemsChanged(e);
			UpdateEnabledProperties();
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Input.Keyboard.KeyDown"/> attached event using the event data that is provided.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnKeyDown(KeyEventArgs e) {

			// Top-Level header/item
			if (IsTopLevelMenuItem) {
				base.OnKeyDown(e);
				return;
			}

			// Deal with key handling
			if (!e.Handled) {
				switch (e.Key) {

					// Escape/Left
					case System.Windows.Input.Key.Escape:
					case System.Windows.Input.Key.Left:
						// Escape and Left close the submenu only for a top-level header inside a
						// popup button. In every case the key still reaches the base handler
						// afterwards.
						if ((IsTopLevelInBarPopupButtonBase) && (IsSubmenuOpen)) {
							IsSubmenuOpen = false;
							e.Handled = true;
						}
						break;

					// Right
					case System.Windows.Input.Key.Right:
						// Right opens the submenu and focuses its first item. Handled takes
						// OpenSubmenu's result.
						if ((IsTopLevelInBarPopupButtonBase) && (!IsSubmenuOpen) && (CanEffectivelyOpenSubMenu))
							e.Handled = OpenSubmenu(true);
						break;
				}
			}

			base.OnKeyDown(e);
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Controls.Primitives.KeyTipControl.KeyTipInvoked"/> event using the event data that is provided.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected virtual void OnKeyTipInvoked(KeyTipInvokedEventArgs e) {

			// Execute the command if necessary
			if (e.OriginalSource == this) {
				e.Handled = true;

				// For a menu item with children, just scope and open the menu
				if (this.HasItems) {
					// Items with children open their popup and scope key tips to its child.
					// Leaving that scope closes the submenu and returns focus here. TargetScope is
					// null when the template has no PART_Popup.
					this.OpenSubmenu(true);
					e.TargetScope = this.Popup?.Child;
					e.PopScopeAction = () => {
						this.IsSubmenuOpen = false;
						this.Focus();
					};
				} else {
					// Leaf items allow focus restore and go through OnClick, so the
					// CanEffectivelyExecute gate applies to key tips too.
					e.CanRestoreFocus = true;
					OnClick();
				}
			}
		}

		/// <summary>
		/// Raises the <strong>KeyTipOpening</strong> event using the event data that is provided.
		/// </summary>
		/// <param name="e">The <see cref="KeyTipOpeningEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyTipOpening(KeyTipOpeningEventArgs e) {
			
			// Update alignment as necessary
			if (e.OriginalSource == this) {
				if (this.IsTopLevelMenuItem) {
					e.HorizontalAlignment = KeyTipHorizontalAlignment.KeyTipCenterAtTargetCenter;
					e.VerticalAlignment = KeyTipVerticalAlignment.KeyTipTopAtTargetBottom;
					e.VerticalOffset = -3;
				} else {
					e.HorizontalAlignment = KeyTipHorizontalAlignment.KeyTipLeftAtTargetLeft;
					e.HorizontalOffset = 14;
					e.VerticalAlignment = KeyTipVerticalAlignment.KeyTipBottomAtTargetBottom;
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Input.Keyboard.KeyUp"/> attached event using the event data that is provided.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnKeyUp(KeyEventArgs e) {
			base.OnKeyUp(e);

			// Handle some keys ourselves and mark as handled
			if (!e.Handled) {
				// Apps (context menu) key
				if (e.Key == System.Windows.Input.Key.Apps) {
					// Runs after the base handler, and only while the Apps key is still unhandled.
					// Without a root bar control the key stays unhandled.
					IRootBarControl rootBarControl = BarControlService.GetRootBarControl(this);
					if (rootBarControl != null)
						e.Handled = rootBarControl.OpenContextMenuForElement(this);
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Input.Keyboard.LostKeyboardFocus"/> attached event using the event data that is provided.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			// Top-Level item clicked/open
			if (IsTopLevelMenuItem) {
				base.OnLostKeyboardFocus(e);
				return;
			}

			// Fix highlight issue on keyboard focus
			base.OnLostKeyboardFocus(e);
			// Only losses by this element itself are handled. The check is deferred to Input
			// priority so focus has settled first. Selection is kept while a context menu is open,
			// or when focus has moved to one of this item's descendants.
			if (e.OriginalSource == this) {
				Dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)(() => {
					if ((!this.IsKeyboardFocusWithin) && (!InContextMenu)) {
						var focusedElement = Keyboard.FocusedElement;
						if ((focusedElement == null) || (!VisualTreeHelperExtended.IsDescendant(this, focusedElement as DependencyObject)))
							BarsIsSelected = false;
					}
				}));
			}
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Input.Mouse.MouseEnter"/> attached event using the event data that is provided.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnMouseEnter(MouseEventArgs e) {
			
			// Top-Level item clicked/open
			if (IsTopLevelMenuItem) {
				base.OnMouseEnter(e);
				return;
			}
			
			// Update selection
			FocusOrSelect(this.CanSelectOnPointerOver);
			
			// Set timer to open submenu
			if (CanEffectivelyOpenSubMenu) {
				// Ignore mouse enter on drop-down button portion of split menu item
				var splitMenuItem = e.Source as BarSplitMenuItem;
				// When IsOverChromeArea reports true for a split menu item, no open timer is
				// started.
				if ((splitMenuItem == null) || (!splitMenuItem.IsOverChromeArea(e)))
					SetTimerToOpenSubmenu();
			}

			// Update IsPressed
			UpdateIsPressed();
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Input.Mouse.MouseLeave"/> attached event using the event data that is provided.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnMouseLeave(MouseEventArgs e) {

			// Top-Level item clicked/open
			if (IsTopLevelMenuItem) {
				base.OnMouseLeave(e);
				return;
			}

			// Ignore the mouse-leave because the submenu just opened
			if (IgnoreNextMouseLeave) {
				IgnoreNextMouseLeave = false;
				return;
			}

			// Only clear selection if submenu is not using as context
			if (!IsSubmenuOpen) {
				// An open submenu keeps the item selected. Otherwise, when focus was inside, it
				// moves to the parent ItemsControl so the menu keeps keyboard focus. A null parent
				// leaves focus where it is.
				BarsIsSelected = false;

				// For preserving keyboard focus state
				if (IsKeyboardFocusWithin) {
					var parent = ItemsControl.ItemsControlFromItemContainer(this);
					if (parent != null) {
						parent.Focus();
					}
				}
			}
			
			// Update IsPressed
			UpdateIsPressed();
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.Input.MouseButtonEvent.MouseDown"/> routed event is raised on this element. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data. The event data reports that the left mouse button was pressed.</param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
			
			// Top-Level item clicked/open
			if (IsTopLevelMenuItem) {
				base.OnMouseLeftButtonDown(e);
				return;
			}
			
			// Clicking on a top menu item when the submenu is open should close the submenu
			if ((Role == MenuItemRole.TopLevelHeader) && (IsSubmenuOpen)) {

				// Hack XAML MouseDown event assigned to MenuItem
				UpdateIsPressed();

				// Mark as handled to prevent bar from closing
				e.Handled = true;
			}

			base.OnMouseLeftButtonDown(e);
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.Input.MouseButtonEvent.MouseRightButtonDown"/> routed event is raised on this element. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data. The event data reports that the right mouse button was pressed.</param>
		protected override void OnMouseRightButtonDown(MouseButtonEventArgs e) {
			// Non-top-level items neither call the base handler nor mark the event handled.
			if (IsTopLevelMenuItem) {
				base.OnMouseRightButtonDown(e);
				return;
			}
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.Input.MouseButtonEvent.MouseRightButtonUp"/> routed event is raised on this element. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data. The event data reports that the right mouse button was released.</param>
		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e) {
			if (IsTopLevelMenuItem) {
				base.OnMouseRightButtonUp(e);
				return;
			}
		}

		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);

			// Update child effective enabled properties
			if (e.Property == MenuItem.IsSubmenuOpenProperty) {
				// Child enabled state is refreshed whenever this submenu opens or closes. Only
				// entries in Items that are themselves BarMenuItem instances are updated, not
				// containers generated for data items.
				foreach (object item in this.Items) {
					var menuItem = item as BarMenuItem;
					if (menuItem != null)
						menuItem.UpdateEnabledProperties();
				}
			}

			// Ensure enabled properties are up-to-date
			if (e.Property == MenuItem.RoleProperty)
				UpdateEnabledProperties();
		}

		/// <summary>
		/// Raised just before the <see cref="IsSubmenuOpen"/> property changes to true.  The event can be cancelled.
		/// </summary>
		/// <param name="e">The <see cref="CancelRoutedEventArgs"/> instance containing the event data.</param>
		protected virtual void OnSubmenuOpening(CancelRoutedEventArgs e) { }

		/// <summary>
		/// Invoked whenever an unhandled ToolTipOpeningEvent attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnToolTipOpening(ToolTipEventArgs e) {
			
			// Allow ScreenTip handling
			ScreenTipService.Current.NotifyToolTipOpening(this, e);
			
			// Run base method (calls OnToolTipOpening on each item until reaching ToolTip property)
			base.OnToolTipOpening(e);

			// Check IsEnabled
			if ((!e.Handled) && (!ToolTipService.GetIsEnabled(this)))
				e.Handled = true;
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.FrameworkElement.VisualParentChanged"/> event.
		/// </summary>
		/// <param name="oldParent">The <see cref="T:System.Object"/> that represents the previous parent of this element. May be null if this element was not previously the child element of another element.</param>
		protected override void OnVisualParentChanged(DependencyObject oldParent) {
			base.OnVisualParentChanged(oldParent);
			
			// Update enabled properties
			UpdateEnabledProperties();
		}

		/// <summary>
		/// Gets or sets the command this menu item should execute before opening the popup.
		/// </summary>
		/// <returns>The <see cref="T:System.Windows.Input.ICommand"/> this <see cref="T:System.Windows.Controls.MenuItem"/> fires when it is clicked. The default is null.</returns>
		public ICommand PopupOpeningCommand {
			get { return (ICommand)GetValue(PopupOpeningCommandProperty); }
			set { SetValue(PopupOpeningCommandProperty, value); }
		}
		
		/// <summary>
		/// Called when the specified container is prepared to display the specified item.
		/// </summary>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {

			// Validate the container
			BarsHelper.ValidateContainerForMenuContext(element);

			// Validation runs first. The container is then bound to common properties of this
			// item, including ItemContainerTemplateSelectorProperty.
			if (element != null) {
				
				// Clone properties to the item
				BarsHelper.BindToCommonPropertiesFromParentElement(
					element,
					this,
					ItemContainerTemplateSelectorProperty
				);
			}

			base.PrepareContainerForItemOverride(element, item);
		}

		/// <summary>
		/// Gets or sets screen tip footer content.
		/// </summary>
		/// <returns>Content for the screen tip footer.</returns>
		public object ScreenTipFooter {
			get { return GetValue(ScreenTipFooterProperty); }
			set { SetValue(ScreenTipFooterProperty, value); }
		}

		/// <summary>
		/// Gets or sets screen tip header content.
		/// </summary>
		/// <returns>Content for the screen tip header.</returns>
		public object ScreenTipHeader {
			get { return GetValue(ScreenTipHeaderProperty); }
			set { SetValue(ScreenTipHeaderProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets the small image source.
		/// </summary>
		/// <value>
		/// The small image source.
		/// </value>
		public ImageSource SmallImageSource {
			get { return (ImageSource)GetValue(SmallImageSourceProperty); }
			set { SetValue(SmallImageSourceProperty, value); }
		}

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>
		/// The title.
		/// </value>
		[Localizability(LocalizationCategory.Title)]
		public string Title {
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		/// <summary>
		/// Creates and returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </returns>
		public override string ToString() {
			// For example "QuaneniaSoftware.Windows.Controls.Bars.BarMenuItem[Label='Open']". A
			// null label gives Label=''.
			return GetType().FullName + "[Label='" + Label + "']";
		}

		/// <summary>
		/// Updates certain enabled properties.
		/// </summary>
		protected virtual void UpdateEnabledProperties() {

			// Items are based on Command property
			MenuItemRole role = Role;
			// Leaf roles can execute but never open a submenu. Header roles never execute and may
			// open one. A null command counts as executable, so a leaf with no command stays
			// enabled.
			if ((role == MenuItemRole.TopLevelItem) || (role == MenuItemRole.SubmenuItem)) {
				ICommand command = Command;
				CanEffectivelyExecute = ((command == null) || (CommandHelper.CanExecute(this, command, CommandParameter)));
				CanEffectivelyOpenSubMenu = false;
			} else {
				
				// Use special popup opening command if specified, otherwise use command
				ICommand popupCommand = PopupOpeningCommand ?? Command;
				CanEffectivelyExecute = false;
				// A header opens only when it is not checkable, has items, and PopupOpeningCommand
				// (or Command when that is null) is absent or can execute. Example: a header with
				// three items, no PopupOpeningCommand and a Command whose CanExecute is false
				// cannot open. With CanEffectivelyExecute also false, it becomes disabled.
				CanEffectivelyOpenSubMenu = ((!IsCheckable) && ((popupCommand == null) || (CommandHelper.CanExecute(this, popupCommand, CommandParameter))) && (HasItems));
			}
		}

		/// <summary>
		/// Gets or sets whether the item should use the large size.
		/// </summary>
		/// <value>
		/// <c>true</c> if the item should use the large size; otherwise, <c>false</c>.
		/// </value>
		public bool UseLargeSize {
			get { return (bool)GetValue(UseLargeSizeProperty); }
			set { SetValue(UseLargeSizeProperty, value); }
		}
	}
}
