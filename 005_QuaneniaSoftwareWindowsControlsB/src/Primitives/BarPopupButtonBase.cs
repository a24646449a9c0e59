using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	/// <summary>
	/// The base of the bar controls that open a popup: its items are shown as a menu in the popup of its template,
	/// which opens from the indicator area, the keyboard or its key tip.
	/// </summary>
	[TemplatePart(Name = PopupPartName, Type = typeof(Popup))]
	[TemplatePart(Name = IndicatorAreaPartName, Type = typeof(FrameworkElement))]
	[TemplatePart(Name = PopupContentHostPartName, Type = typeof(ResizablePopupContentHost))]
	public abstract class BarPopupButtonBase : ItemsControl, IPopupAnchor {

		private const string IndicatorAreaPartName = "PART_IndicatorArea";
		private const string PopupContentHostPartName = "PART_PopupContentHost";
		private const string PopupPartName = "PART_Popup";

		private object itemBeingGenerated;

		/// <summary>Identifies the <see cref="IsPopupOpen"/> dependency property.</summary>
		public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(nameof(IsPopupOpen), typeof(bool), typeof(BarPopupButtonBase),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsPopupOpenPropertyValueChanged, CoerceIsPopupOpenPropertyValue));

		/// <summary>Identifies the <see cref="KeyTipText"/> dependency property.</summary>
		public static readonly DependencyProperty KeyTipTextProperty = KeyTipService.KeyTipTextProperty.AddOwner(typeof(BarPopupButtonBase));

		/// <summary>Identifies the <see cref="Label"/> dependency property.</summary>
		public static readonly DependencyProperty LabelProperty = BarControlService.LabelProperty.AddOwner(typeof(BarPopupButtonBase));

		/// <summary>Identifies the <see cref="LargeImageSource"/> dependency property.</summary>
		public static readonly DependencyProperty LargeImageSourceProperty = BarControlService.LargeImageSourceProperty.AddOwner(typeof(BarPopupButtonBase));

		/// <summary>Identifies the <see cref="SmallImageSource"/> dependency property.</summary>
		public static readonly DependencyProperty SmallImageSourceProperty = BarControlService.SmallImageSourceProperty.AddOwner(typeof(BarPopupButtonBase));

		/// <summary>Identifies the <see cref="PopupOpening"/> routed event.</summary>
		public static readonly RoutedEvent PopupOpeningEvent = PopupButton.PopupOpeningEvent.AddOwner(typeof(BarPopupButtonBase));

		/// <summary>Identifies the <see cref="PopupOpened"/> routed event.</summary>
		public static readonly RoutedEvent PopupOpenedEvent = PopupButton.PopupOpenedEvent.AddOwner(typeof(BarPopupButtonBase));

		/// <summary>Identifies the <see cref="PopupClosed"/> routed event.</summary>
		public static readonly RoutedEvent PopupClosedEvent = PopupButton.PopupClosedEvent.AddOwner(typeof(BarPopupButtonBase));

		static BarPopupButtonBase() {
			BarControlService.IsInPopupButtonProperty.OverrideMetadata(typeof(BarPopupButtonBase), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));
			BarControlService.IsMenuItemHostProperty.OverrideMetadata(typeof(BarPopupButtonBase), new FrameworkPropertyMetadata(true));
			FocusableProperty.OverrideMetadata(typeof(BarPopupButtonBase), new FrameworkPropertyMetadata(true));
			KeyboardNavigation.IsTabStopProperty.OverrideMetadata(typeof(BarPopupButtonBase), new FrameworkPropertyMetadata(true));
			EventManager.RegisterClassHandler(typeof(BarPopupButtonBase), KeyTipService.KeyTipInvokedEvent, new EventHandler<KeyTipInvokedEventArgs>((s, e) => ((BarPopupButtonBase)s).OnKeyTipInvoked(e)));
			EventManager.RegisterClassHandler(typeof(BarPopupButtonBase), KeyTipService.KeyTipOpeningEvent, new EventHandler<KeyTipOpeningEventArgs>((s, e) => ((BarPopupButtonBase)s).OnKeyTipOpening(e)));
			EventManager.RegisterClassHandler(typeof(BarPopupButtonBase), MenuItem.ClickEvent, new RoutedEventHandler(OnMenuItemClickEvent));
		}

		/// <summary>Occurs before the popup opens; a handler may cancel it.</summary>
		public event EventHandler<CancelRoutedEventArgs> PopupOpening {
			add => this.AddHandler(PopupOpeningEvent, value);
			remove => this.RemoveHandler(PopupOpeningEvent, value);
		}

		/// <summary>Occurs after the popup opened.</summary>
		public event RoutedEventHandler PopupOpened {
			add => this.AddHandler(PopupOpenedEvent, value);
			remove => this.RemoveHandler(PopupOpenedEvent, value);
		}

		/// <summary>Occurs after the popup closed.</summary>
		public event RoutedEventHandler PopupClosed {
			add => this.AddHandler(PopupClosedEvent, value);
			remove => this.RemoveHandler(PopupClosedEvent, value);
		}

		/// <summary>Gets whether the popup is open.</summary>
		public bool HasOpenPopup => this.IsPopupOpen && (this.Popup?.IsOpen ?? true);

		/// <summary>Gets or sets whether the popup is open.</summary>
		public bool IsPopupOpen {
			get => (bool)this.GetValue(IsPopupOpenProperty);
			set => this.SetValue(IsPopupOpenProperty, value);
		}

		/// <summary>Gets or sets the key tip text.</summary>
		public string KeyTipText {
			get => (string)this.GetValue(KeyTipTextProperty);
			set => this.SetValue(KeyTipTextProperty, value);
		}

		/// <summary>Gets or sets the label.</summary>
		public string Label {
			get => (string)this.GetValue(LabelProperty);
			set => this.SetValue(LabelProperty, value);
		}

		/// <summary>Gets or sets the large image.</summary>
		public ImageSource LargeImageSource {
			get => (ImageSource)this.GetValue(LargeImageSourceProperty);
			set => this.SetValue(LargeImageSourceProperty, value);
		}

		/// <summary>Gets or sets the small image.</summary>
		public ImageSource SmallImageSource {
			get => (ImageSource)this.GetValue(SmallImageSourceProperty);
			set => this.SetValue(SmallImageSourceProperty, value);
		}

		/// <summary>Gets or sets whether the popup was opened with the keyboard, so that focus moves into it.</summary>
		public bool WasPopupOpenedWithKeyboard { get; set; }

		/// <summary>Gets the area of the template that opens the popup.</summary>
		protected FrameworkElement IndicatorArea { get; private set; }

		/// <summary>Gets the popup of the template.</summary>
		protected internal Popup Popup { get; private set; }

		/// <summary>Gets the host of the popup's content.</summary>
		internal ResizablePopupContentHost PopupContentHost { get; private set; }

		/// <summary>When overridden in a derived class, gets whether the selected gallery item takes focus when the popup opens.</summary>
		protected virtual bool CanFocusSelectedGalleryItemOnPopupOpen => true;

		bool IPopupAnchor.IsKeyboardFocusWithinPopup => this.Popup?.Child?.IsKeyboardFocusWithin ?? false;

		bool IPopupAnchor.IsPopupOpen {
			get => this.IsPopupOpen;
			set => this.IsPopupOpen = value;
		}

		UIElement IPopupAnchor.PopupChild => this.Popup?.Child;

		ContextMenu IPopupAnchor.PopupMenu => null;

		bool IPopupAnchor.PopupStaysOpen => this.Popup?.StaysOpen ?? false;

		bool IPopupAnchor.SupportsAltDownToOpen => true;

		private static object CoerceIsPopupOpenPropertyValue(DependencyObject obj, object value) {
			// A disabled button, or one that isn't shown, keeps its popup closed.
			var button = (BarPopupButtonBase)obj;
			return (true.Equals(value) && !(button.IsEnabled && (button.IsLoaded || button.IsVisible))) ? false : value;
		}

		private static void OnIsPopupOpenPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var button = (BarPopupButtonBase)obj;
			if ((bool)e.NewValue) {
				var openingArgs = new CancelRoutedEventArgs(PopupOpeningEvent, button);
				button.OnPopupOpening(openingArgs);
				if (openingArgs.Cancel) {
					button.SetCurrentValue(IsPopupOpenProperty, false);
					return;
				}

				button.UpdatePopupPlacement();
				PopupManager.OpenPopup(button);
				button.OnPopupOpened(new RoutedEventArgs(PopupOpenedEvent, button));

				// Focus moves into a popup opened with the keyboard once its content is laid out.
				if (button.WasPopupOpenedWithKeyboard)
					button.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(button.FocusPopupContent));
			}
			else {
				PopupManager.ClosePopup(button);
				button.WasPopupOpenedWithKeyboard = false;
				button.OnPopupClosed(new RoutedEventArgs(PopupClosedEvent, button));
			}

			if (UIElementAutomationPeer.FromElement(button) is BarPopupButtonBaseAutomationPeer peer)
				peer.RaiseExpandCollapseAutomationEvent((bool)e.OldValue, (bool)e.NewValue);
		}

		private static void OnMenuItemClickEvent(object sender, RoutedEventArgs e) {
			// A menu item that opens no submenu closes the popup it was clicked in.
			var button = (BarPopupButtonBase)sender;
			if ((e.OriginalSource is MenuItem menuItem) && !menuItem.HasItems && !menuItem.StaysOpenOnClick)
				button.IsPopupOpen = false;
		}

		private void FocusPopupContent() {
			var child = this.Popup?.Child;
			if ((child == null) || !this.IsPopupOpen || child.IsKeyboardFocusWithin)
				return;

			if (this.CanFocusSelectedGalleryItemOnPopupOpen)
				BarsHelper.ScrollSelectedGalleryItemIntoView(child, true);
			if (!child.IsKeyboardFocusWithin)
				child.FocusWithin();
		}

		/// <inheritdoc/>
		public override void OnApplyTemplate() {
			if (this.IndicatorArea != null)
				this.IndicatorArea.MouseLeftButtonDown -= this.OnIndicatorAreaMouseLeftButtonDown;

			base.OnApplyTemplate();

			this.Popup = this.GetTemplateChild(PopupPartName) as Popup;
			this.PopupContentHost = this.GetTemplateChild(PopupContentHostPartName) as ResizablePopupContentHost;
			this.IndicatorArea = this.GetTemplateChild(IndicatorAreaPartName) as FrameworkElement;
			if (this.IndicatorArea != null)
				this.IndicatorArea.MouseLeftButtonDown += this.OnIndicatorAreaMouseLeftButtonDown;
		}

		/// <inheritdoc/>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item) {
			if (element != null)
				BarsHelper.ClearCommonParentElementPropertyBindings(element);
			base.ClearContainerForItemOverride(element, item);
		}

		/// <inheritdoc/>
		protected override DependencyObject GetContainerForItemOverride() {
			var item = this.itemBeingGenerated;
			this.itemBeingGenerated = null;
			var selector = BarControlService.GetItemContainerTemplateSelector(this);
			return BarMenuControlWrapper.WrapContainer(selector == null ? null : BarsHelper.CreateItemsControlContainer(selector, this, item)) ?? BarMenuControlWrapper.WrapItem(item) ?? new BarMenuItem();
		}

		/// <inheritdoc/>
		protected override bool IsItemItsOwnContainerOverride(object item) {
			var result = (item is MenuItem) || (item is Separator) || ((item is DependencyObject obj) && BarControlService.GetIsMenuControl(obj));
			if (!result)
				this.itemBeingGenerated = item;
			return result;
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new BarPopupButtonBaseAutomationPeer(this);

		/// <summary>Called when the indicator area is pressed: the popup toggles.</summary>
		protected virtual void OnIndicatorAreaMouseDown(MouseButtonEventArgs e) {
			if (e == null)
				throw new ArgumentNullException(nameof(e));

			if (!this.SetFocusForIndicatorAreaMouseDown())
				this.Focus();
			this.WasPopupOpenedWithKeyboard = false;
			this.IsPopupOpen = !this.IsPopupOpen;
			e.Handled = true;
		}

		/// <inheritdoc/>
		protected override void OnKeyDown(KeyEventArgs e) {
			if (!e.Handled) {
				var key = (e.Key == Key.System) ? e.SystemKey : e.Key;
				var altDown = (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt;
				if ((key == Key.F4 && !altDown) || ((key == Key.Down || key == Key.Up) && altDown) || ((key == Key.Enter || key == Key.Space) && !this.IsPopupOpen)) {
					this.WasPopupOpenedWithKeyboard = !this.IsPopupOpen;
					this.IsPopupOpen = !this.IsPopupOpen;
					e.Handled = true;
				}
				else if ((key == Key.Escape) && this.IsPopupOpen) {
					this.IsPopupOpen = false;
					this.Focus();
					e.Handled = true;
				}
			}
			base.OnKeyDown(e);
		}

		/// <summary>Called when the key tip of the button is typed: the popup opens and key tips go on in its content.</summary>
		protected virtual void OnKeyTipInvoked(KeyTipInvokedEventArgs e) {
			if ((e == null) || (e.OriginalSource != this))
				return;

			this.WasPopupOpenedWithKeyboard = true;
			this.IsPopupOpen = true;
			e.Handled = true;
			e.TargetScope = this.Popup?.Child;
			e.PopScopeAction = () => {
				this.IsPopupOpen = false;
				this.Focus();
			};
		}

		/// <summary>Called before the key tip of the button, or of an element within it, shows.</summary>
		protected virtual void OnKeyTipOpening(KeyTipOpeningEventArgs e) {
		}

		/// <inheritdoc/>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
			// Without an indicator area in the template the whole button opens the popup.
			if (!e.Handled && (this.IndicatorArea == null) && (e.OriginalSource is DependencyObject source) && !(this.Popup?.Child?.IsDescendant(source) ?? false))
				this.OnIndicatorAreaMouseDown(e);
			base.OnMouseLeftButtonDown(e);
		}

		/// <summary>Raises the <see cref="PopupClosed"/> event.</summary>
		protected virtual void OnPopupClosed(RoutedEventArgs e) => this.RaiseEvent(e);

		/// <summary>Raises the <see cref="PopupOpened"/> event.</summary>
		protected virtual void OnPopupOpened(RoutedEventArgs e) => this.RaiseEvent(e);

		/// <summary>Raises the <see cref="PopupOpening"/> event; a handler may cancel the opening.</summary>
		protected virtual void OnPopupOpening(CancelRoutedEventArgs e) => this.RaiseEvent(e);

		/// <inheritdoc/>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			BarsHelper.ValidateContainerForMenuContext(element);
			base.PrepareContainerForItemOverride(element, item);
			BarsHelper.BindToCommonPropertiesFromParentElement(element, this);
		}

		/// <summary>When overridden in a derived class, gives keyboard focus for a press in the indicator area.</summary>
		/// <returns><see langword="true"/> if focus has been handled and normal focus management should not take place; otherwise, <see langword="false"/>.</returns>
		protected virtual bool SetFocusForIndicatorAreaMouseDown() => this.Focus();

		/// <summary>When overridden in a derived class, updates the placement of the popup before it opens.</summary>
		protected virtual void UpdatePopupPlacement() {
			var popup = this.Popup;
			if (popup != null) {
				popup.PlacementTarget = this;
				popup.Placement = PlacementMode.Bottom;
			}
		}

		private void OnIndicatorAreaMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			if (!e.Handled)
				this.OnIndicatorAreaMouseDown(e);
		}
	}
}
