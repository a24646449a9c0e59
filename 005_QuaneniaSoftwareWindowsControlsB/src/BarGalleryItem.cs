using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Input;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Bars {
	/// <summary>
	/// Represents an individual item in a <see cref="BarGalleryBase"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class BarGalleryItem : ContentControl {

		/// <summary>
		/// Identifies the <see cref="HasHighlight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasHighlightProperty = DependencyProperty.Register("HasHighlight", typeof(bool), typeof(BarGalleryItem), new FrameworkPropertyMetadata((bool)false, new PropertyChangedCallback(BarGalleryItem.OnHasHighlightPropertyValueChanged)));

		/// <summary>
		/// Identifies the <see cref="IsHighlighted"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsHighlightedProperty = DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(BarGalleryItem), new FrameworkPropertyMetadata((bool)false, null, new CoerceValueCallback(BarGalleryItem.CoerceIsHighlightedPropertyValue)));

		/// <summary>
		/// Identifies the <see cref="IsPressed"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsPressedProperty = DependencyProperty.Register("IsPressed", typeof(bool), typeof(BarGalleryItem), new FrameworkPropertyMetadata((bool)false));

		/// <summary>
		/// Identifies the <see cref="IsSelected"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = System.Windows.Controls.Primitives.Selector.IsSelectedProperty.AddOwner(typeof(BarGalleryItem), new FrameworkPropertyMetadata((bool)false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		/// <summary>
		/// Identifies the <see cref="KeyTipText"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty KeyTipTextProperty = KeyTipService.KeyTipTextProperty.AddOwner(typeof(BarGalleryItem));

		/// <summary>
		/// Identifies the <see cref="Label"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelProperty = BarControlService.LabelProperty.AddOwner(typeof(BarGalleryItem));

		/// <summary>
		/// Identifies the <see cref="LayoutBehavior"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LayoutBehaviorProperty = DependencyProperty.Register("LayoutBehavior", typeof(BarGalleryItemLayoutBehavior), typeof(BarGalleryItem), new FrameworkPropertyMetadata(BarGalleryItemLayoutBehavior.Default, FrameworkPropertyMetadataOptions.AffectsParentMeasure, new PropertyChangedCallback(BarGalleryItem.OnLayoutBehaviorPropertyValueChanged)));

		/// <summary>
		/// Identifies the <see cref="ScreenTipFooter"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipFooterProperty = ScreenTipService.ScreenTipFooterProperty.AddOwner(typeof(BarGalleryItem));

		/// <summary>
		/// Identifies the <see cref="ScreenTipHeader"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScreenTipHeaderProperty = ScreenTipService.ScreenTipHeaderProperty.AddOwner(typeof(BarGalleryItem));

		/// <summary>
		/// Identifies the <see cref="UseAccentedBorder"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UseAccentedBorderProperty = DependencyProperty.Register("UseAccentedBorder", typeof(bool), typeof(BarGalleryItem), new FrameworkPropertyMetadata((bool)false, null, new CoerceValueCallback(BarGalleryItem.CoerceUseAccentedBorderPropertyValue)));

		/// <summary>
		/// Identifies the <see cref="UseMenuItemAppearance"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UseMenuItemAppearanceProperty = DependencyProperty.Register("UseMenuItemAppearance", typeof(bool), typeof(BarGalleryItem), new FrameworkPropertyMetadata((bool)false, null, new CoerceValueCallback(BarGalleryItem.CoerceUseMenuItemAppearancePropertyValue)));

		/// <summary>
		/// Initializes the <see cref="BarGalleryItem"/> class.
		/// </summary>
		static BarGalleryItem() {
			ScreenTipService.ConfigureScreenTipProperties<BarGalleryItem>(null, true);
			EventManager.RegisterClassHandler(typeof(BarGalleryItem), KeyTipService.KeyTipInvokedEvent, new EventHandler<KeyTipInvokedEventArgs>(BarGalleryItem.OnKeyTipInvokedEvent));
			EventManager.RegisterClassHandler(typeof(BarGalleryItem), KeyTipService.KeyTipOpeningEvent, new EventHandler<KeyTipOpeningEventArgs>(BarGalleryItem.OnKeyTipOpeningEvent));
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="BarGalleryItem"/> class.
		/// </summary>
		public BarGalleryItem() {
			// The default style is looked up by this exact type, so a subclass without its own key
			// uses this style.
			this.DefaultStyleKey = typeof(BarGalleryItem);
		}

		/// <summary>
		/// Coerces the <see cref="IsHighlighted"/> property value.
		/// </summary>
		private static object CoerceIsHighlightedPropertyValue(DependencyObject obj, object value) {
			// While HasHighlight is true, IsHighlighted always reads true; any value set locally
			// is kept and shows again once HasHighlight clears.
			if (!((BarGalleryItem)obj).HasHighlight)
				return value;
			return true;
		}

		/// <summary>
		/// Coerces the <see cref="UseAccentedBorder"/> property value.
		/// </summary>
		private static object CoerceUseAccentedBorderPropertyValue(DependencyObject obj, object value) {
			// The MenuItem layout always turns the accented border off, whatever value was set.
			if (((BarGalleryItem)obj).LayoutBehavior == BarGalleryItemLayoutBehavior.MenuItem)
				return false;
			return value;
		}

		/// <summary>
		/// Coerces the <see cref="UseMenuItemAppearance"/> property value.
		/// </summary>
		private static object CoerceUseMenuItemAppearancePropertyValue(DependencyObject obj, object value) {
			// The MenuItem layout always forces the menu item appearance on; other layouts keep
			// the set value.
			if (((BarGalleryItem)obj).LayoutBehavior == BarGalleryItemLayoutBehavior.MenuItem)
				return true;
			return value;
		}

		/// <summary>
		/// Returns the owner <see cref="BarComboBox"/>, if any.
		/// </summary>
		private BarComboBox GetOwnerComboBox() {
			// Walks gallery, then ItemsPresenter, then its templated parent drop-down button, then
			// that button's templated parent; any break in the chain gives null.
			if (ParentGallery is BarMenuGallery barMenuGallery) {
				var itemsPresenter = barMenuGallery.GetAncestor<System.Windows.Controls.ItemsPresenter>();
				if (itemsPresenter != null) {
					if (itemsPresenter.TemplatedParent is BarComboBoxDropDownButton barComboBoxDropDownButton) {
						if (barComboBoxDropDownButton.TemplatedParent is BarComboBox barComboBox)
							return barComboBox;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Called after the <see cref="HasHighlight"/> property value has changed.
		/// </summary>
		private static void OnHasHighlightPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var item = (BarGalleryItem)obj;
			// The IsHighlighted coercion reads HasHighlight, so it must run again here or
			// IsHighlighted would keep its old coerced value.
			item.CoerceValue(BarGalleryItem.IsHighlightedProperty);
			// The gallery gets the new highlight state so it can track which item is highlighted;
			// an item outside a gallery skips this.
			if (item.ParentGallery != null) 
				item.ParentGallery.UpdateHighlightedItem(item, (bool)e.NewValue);
		}

		/// <summary>
		/// Called after the <see cref="LayoutBehavior"/> property value has changed.
		/// </summary>
		private static void OnLayoutBehaviorPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var item = (BarGalleryItem)obj;
			// Both coercions read LayoutBehavior, so they must run again whenever it changes.
			item.CoerceValue(BarGalleryItem.UseAccentedBorderProperty);
			item.CoerceValue(BarGalleryItem.UseMenuItemAppearanceProperty);
		}

		/// <summary>
		/// Called when the <see cref="KeyTipService.KeyTipInvokedEvent"/> event has been raised.
		/// </summary>
		private static void OnKeyTipInvokedEvent(object sender, KeyTipInvokedEventArgs e) {
			((BarGalleryItem)sender).OnKeyTipInvoked(e);
		}

		/// <summary>
		/// Called when the <see cref="KeyTipService.KeyTipOpeningEvent"/> event has been raised.
		/// </summary>
		private static void OnKeyTipOpeningEvent(object sender, KeyTipOpeningEventArgs e) {
			((BarGalleryItem)sender).OnKeyTipOpening(e);
		}

		/// <summary>
		/// Gets the <see cref="BarGalleryBase"/> to which this item belongs.
		/// </summary>
		/// <value>The <see cref="BarGalleryBase"/> to which this item belongs.</value>
		private BarGalleryBase ParentGallery {
			get {
				// Null when this item is not a container generated by a BarGalleryBase, so every
				// caller must allow for a missing gallery.
				return (ItemsControl.ItemsControlFromItemContainer(this) as BarGalleryBase);
			}
		}

		/// <summary>
		/// Performs the click action.
		/// </summary>
		private void PerformClick() {
			// A gallery that stays open on click only closes an owning combo box popup; other open
			// popups are left as they are.
			if (this.ParentGallery?.StaysOpenOnClick == true) {
				var ownerComboBox = this.GetOwnerComboBox();
				if ((ownerComboBox != null) && (ownerComboBox.IsPopupOpen)) {
					// Focus goes to the combo box before its popup closes, so focus does not stay
					// inside the popup being hidden.
					ownerComboBox.Focus();
					ownerComboBox.IsPopupOpen = false;
				}
			}
			else {
				// A ribbon gallery supplies its own focus behavior; other galleries take it from
				// the root popup anchor.
				InvocationFocusBehavior invocationFocusBehavior;
				if (ParentGallery is RibbonGallery ribbonGallery) 
					invocationFocusBehavior = ribbonGallery.InvocationFocusBehavior;
				else {
					UIElement targetElement;
					BarsHelper.GetRootPopupAnchorInvocationFocusBehavior(this, out targetElement, out invocationFocusBehavior);
				}

				// Check if the calling popup anchor is a BarComboBox
				if ((invocationFocusBehavior == InvocationFocusBehavior.FocusAndRestore) && (!this.IsInMainFocusScope())) {
					// The anchor is read before focus is restored, and its popup is closed
					// afterwards only if it is still open.
					var anchorComboBoxButton = PopupManager.TopmostPopupAnchor as BarComboBoxDropDownButton;

					BarsFocusManager.RestoreFocusToMainFocusScope(false);
					if ((anchorComboBoxButton != null) && (anchorComboBoxButton.IsPopupOpen))
						anchorComboBoxButton.IsPopupOpen = false;
				}
				else {
					// Focus returns to the root anchor before all popups close, so focus is not
					// left inside a closed popup.
					var rootPopupAnchor = PopupManager.RootPopupAnchor;
					if (rootPopupAnchor != null) {
						PopupManager.FocusPopupAnchor(rootPopupAnchor, false);
						PopupManager.CloseAllPopups();
					}
					else {
						// Self only takes effect when no popup anchor is open.
						if (invocationFocusBehavior == InvocationFocusBehavior.Self)
							this.Focus();
					}
				}
			}

			// The gallery is told of the click on every path, after popups have closed and focus
			// has moved.
			this.ParentGallery?.NotifyItemClick(this);
		}
		
		/// <summary>
		/// Gets a value indicating if the mouse pointer or keyboard has highlighted this item.
		/// </summary>
		public bool HasHighlight {
			get { return (bool)this.GetValue(BarGalleryItem.HasHighlightProperty); }
			internal set { this.SetValue(BarGalleryItem.HasHighlightProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating if the control identifies as highlighted.
		/// </summary>
		public bool IsHighlighted {
			get { return (bool)this.GetValue(BarGalleryItem.IsHighlightedProperty); }
			set { this.SetValue(BarGalleryItem.IsHighlightedProperty, value); }
		}

		/// <summary>
		/// Gets a value indicating if the control is pressed.
		/// </summary>
		public bool IsPressed {
			get { return (bool)this.GetValue(BarGalleryItem.IsPressedProperty); }
			private set { this.SetValue(BarGalleryItem.IsPressedProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating if the associated content is selected.
		/// </summary>
		public bool IsSelected {
			get { return (bool)this.GetValue(BarGalleryItem.IsSelectedProperty); }
			set { this.SetValue(BarGalleryItem.IsSelectedProperty, value); }
		}

		/// <summary>
		/// Gets or sets the Key Tip text for an element.
		/// </summary>
		[Localizability(LocalizationCategory.Label)]
		public string KeyTipText {
			get { return (string)this.GetValue(BarGalleryItem.KeyTipTextProperty);  }
			set { this.SetValue(BarGalleryItem.KeyTipTextProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="BarGalleryItem"/> label.
		/// </summary>
		/// <value>The <see cref="BarGalleryItem"/> label.</value>
		/// <returns>The item label.</returns>
		[Localizability(LocalizationCategory.Label)]
		public string Label {
			get { return (string)this.GetValue(BarGalleryItem.LabelProperty); }
			set { this.SetValue(BarGalleryItem.LabelProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating how the gallery item handles sizing, layout, and
		/// overall look.
		/// </summary>
		public BarGalleryItemLayoutBehavior LayoutBehavior {
			get { return (BarGalleryItemLayoutBehavior)this.GetValue(BarGalleryItem.LayoutBehaviorProperty); }
			set { this.SetValue(BarGalleryItem.LayoutBehaviorProperty, value); }
		}

		/// <summary>
		/// Called when a <see cref="AutomationPeer"/> object for this <b>BarGalleryItemAutomationPeer</b> object is required.
		/// </summary>
		/// <returns>A <see cref="BarGalleryItemAutomationPeer"/> object for this control.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new BarGalleryItemAutomationPeer(this);
		}

		/// <summary>
		/// Raises the <see cref="UIElement.GotKeyboardFocus"/> routed event.
		/// </summary>
		/// <param name="e">The <see cref="KeyboardFocusChangedEventArgs"/> instance containing the event data.</param>
		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			base.OnGotKeyboardFocus(e);
			this.HasHighlight = true;
		}

		/// <summary>
		/// Raises the <see cref="UIElement.KeyDown"/> routed event.
		/// </summary>
		/// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e) {
			// Only keys aimed at the item itself count, not keys from focusable content inside it.
			if ((!e.Handled) && (e.OriginalSource == this)) {
				switch (e.Key) {

					case Key.Enter:
						e.Handled = true;
						this.PerformClick();
						break;

					case Key.Space:
						// Alt+Space is left unhandled so it can reach the window; only a plain
						// Space presses the item.
						if ((Keyboard.Modifiers & ModifierKeys.Alt) != ModifierKeys.Alt) {
							this.IsPressed = true;
							e.Handled = true;
						}
						break;

					case Key.Up:
						// Up and Down are marked handled even when no element takes focus, so they
						// never bubble out of the gallery.
						this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
						e.Handled = true;
						break;

					case Key.Down:
						this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
						e.Handled = true;
						break;
				}
			}

			base.OnKeyDown(e);
		}

		/// <summary>
		/// Called when the <see cref="KeyTipInvokedEvent"/> event occurs.
		/// </summary>
		/// <param name="e">The <see cref="KeyTipInvokedEventArgs"/> instance containing the event data.</param>
		protected virtual void OnKeyTipInvoked(KeyTipInvokedEventArgs e) {
			// Only a key tip aimed at this item clicks it, and focus may be restored afterwards.
			if (e.OriginalSource == this) {
				e.Handled = true;
				e.CanRestoreFocus = true;
				this.PerformClick();
			}
		}

		/// <summary>
		/// Called when the <see cref="KeyTipOpeningEvent"/> event occurs.
		/// </summary>
		/// <param name="e">The <see cref="KeyTipOpeningEventArgs"/> instance containing the event data.</param>
		protected virtual void OnKeyTipOpening(KeyTipOpeningEventArgs e) {
			if (e.OriginalSource == this) {
				// Places the key tip at the item's bottom-left, shifted 16 units right of its left
				// edge.
				e.HorizontalAlignment = KeyTipHorizontalAlignment.KeyTipLeftAtTargetLeft;
				e.HorizontalOffset = 16;
				e.VerticalAlignment = KeyTipVerticalAlignment.KeyTipBottomAtTargetBottom;
			}
		}

		/// <summary>
		/// Raises the <see cref="UIElement.KeyUp"/> routed event.
		/// </summary>
		/// <param name="e">The <see cref="KeyEventArgs"/> that contains the event data.</param>
		protected override void OnKeyUp(KeyEventArgs e) {
			// Releasing Space always clears the pressed state, but with Alt held it does not
			// click.
			if ((e.OriginalSource == this) && (e.Key == Key.Space)) {
				this.IsPressed = false;
				if ((Keyboard.Modifiers & ModifierKeys.Alt) != ModifierKeys.Alt) {
					e.Handled = true;
					this.PerformClick();
				}
			}
			base.OnKeyUp(e);
		}

		/// <summary>
		/// Raises the <see cref="UIElement.LostKeyboardFocus"/> routed event.
		/// </summary>
		/// <param name="e">The <see cref="KeyboardFocusChangedEventArgs"/> instance containing the event data.</param>
		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			base.OnLostKeyboardFocus(e);
			// Highlight is cleared only when this item loses focus itself, not when focus leaves
			// content inside it.
			if (e?.OriginalSource == this)
				this.HasHighlight = false;
		}

		/// <summary>
		/// Called before the <see cref="UIElement.MouseLeave"/> event occurs.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		protected override void OnMouseLeave(MouseEventArgs e) {
			// Clearing the press on leave means a button release outside the item, or after coming
			// back, does not click.
			this.HasHighlight = false;
			this.IsPressed = false;
			e.Handled = true;
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Called when an unhandled <see cref="E:System.Windows.Input.Mouse.MouseDown"/> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data. The event data reports that the left mouse button was pressed.</param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
			// Outside a gallery the item is never pressed by the mouse, so a mouse release never
			// clicks it.
			if ((!e.Handled) && (this.ParentGallery != null)) {
				this.IsPressed = true;
				e.Handled = true;
			}
			base.OnMouseLeftButtonDown(e);
		}

		/// <summary>
		/// Called before the <see cref="E:System.Windows.UIElement.MouseLeftButtonUp"/> event occurs.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data. The event data reports that the left mouse button was released.</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e) {
			// A click needs both the press and the release on this item; the pressed state is
			// cleared on every release.
			if ((!e.Handled) && (this.IsPressed)) {
				e.Handled = true;
				this.PerformClick();
			}
			this.IsPressed = false;
			base.OnMouseLeftButtonUp(e);
		}

		/// <summary>
		/// Called before the <see cref="E:System.Windows.UIElement.MouseMove"/> event occurs.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.Input.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e) {
			// Highlight follows the pointer only while it is over the item.
			if (this.IsMouseOver)
				this.HasHighlight = true;
			base.OnMouseMove(e);
		}

		/// <summary>
		/// Gets or sets the footer for the ScreenTip.
		/// </summary>
		public object ScreenTipFooter {
			get { return GetValue(ScreenTipFooterProperty); }
			set { SetValue(ScreenTipFooterProperty, value); }
		}

		/// <summary>
		/// Gets the header for the ScreenTip.
		/// </summary>
		/// <value>The header for the ScreenTip.</value>
		/// <returns>The header for the Tool Tip; default is null.</returns>
		public object ScreenTipHeader {
			get { return this.GetValue(ScreenTipHeaderProperty); }
			set { this.SetValue(ScreenTipHeaderProperty, value); }
		}

		/// <summary>
		/// Returns a string that represents the string representation of this control.
		/// </summary>
		/// <returns>A string that represents the string representation of this control.</returns>
		public override string ToString() {
			// A null label shows as an empty string between the quotes.
			return base.GetType().FullName + "[Label='" + this.Label + "']";
		}

		/// <summary>
		/// Gets or sets a value indicating whether the border is drawn with the accent color.
		/// </summary>
		public bool UseAccentedBorder {
			get { return (bool)this.GetValue(BarGalleryItem.UseAccentedBorderProperty); }
			set { this.SetValue(BarGalleryItem.UseAccentedBorderProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating if the control uses the menu item appearance.
		/// </summary>
		public bool UseMenuItemAppearance {
			get { return (bool)this.GetValue(BarGalleryItem.UseMenuItemAppearanceProperty); }
			set { this.SetValue(BarGalleryItem.UseMenuItemAppearanceProperty, value); }
		}
	}
}
