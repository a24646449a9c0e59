using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Primitives;

namespace QuaneniaSoftware.Windows.Controls
{
	/// <summary>
	/// A button that opens a popup, either its <see cref="PopupContent"/> in the popup of its
	/// template or its <see cref="PopupMenu"/>; <see cref="PopupManager"/> keeps the open popups.
	/// </summary>
	[TemplatePart(Name = PopupPartName, Type = typeof(Popup))]
	public class PopupButton : Button, IPopupAnchor
	{
		private const string PopupPartName = "PART_Popup";

		private Popup popup;
		private bool wasPopupOpenedWithKeyboard;

		/// <summary>Identifies the <see cref="DisplayMode"/> dependency property.</summary>
		public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register(nameof(DisplayMode), typeof(PopupButtonDisplayMode), typeof(PopupButton),
			new FrameworkPropertyMetadata(PopupButtonDisplayMode.Merged));

		/// <summary>Identifies the <see cref="IsPopupOpen"/> dependency property.</summary>
		public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(nameof(IsPopupOpen), typeof(bool), typeof(PopupButton),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsPopupOpenPropertyValueChanged));

		/// <summary>Identifies the <see cref="PopupContent"/> dependency property.</summary>
		public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register(nameof(PopupContent), typeof(object), typeof(PopupButton),
			new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the <see cref="IsTransparencyModeEnabled"/> dependency property.</summary>
		public static readonly DependencyProperty IsTransparencyModeEnabledProperty = DependencyProperty.Register(nameof(IsTransparencyModeEnabled), typeof(bool), typeof(PopupButton),
			new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the <see cref="PopupMenu"/> dependency property.</summary>
		public static readonly DependencyProperty PopupMenuProperty = DependencyProperty.Register(nameof(PopupMenu), typeof(ContextMenu), typeof(PopupButton),
			new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the <see cref="PopupOpening"/> routed event.</summary>
		public static readonly RoutedEvent PopupOpeningEvent = EventManager.RegisterRoutedEvent(nameof(PopupOpening), RoutingStrategy.Bubble, typeof(EventHandler<CancelRoutedEventArgs>), typeof(PopupButton));

		/// <summary>Identifies the <see cref="PopupOpened"/> routed event.</summary>
		public static readonly RoutedEvent PopupOpenedEvent = EventManager.RegisterRoutedEvent(nameof(PopupOpened), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PopupButton));

		/// <summary>Identifies the <see cref="PopupClosed"/> routed event.</summary>
		public static readonly RoutedEvent PopupClosedEvent = EventManager.RegisterRoutedEvent(nameof(PopupClosed), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PopupButton));

		/// <summary>Initializes a new instance.</summary>
		public PopupButton()
		{
			this.DefaultStyleKey = typeof(PopupButton);
		}

		/// <summary>Occurs before the popup opens; a handler may cancel it.</summary>
		public event EventHandler<CancelRoutedEventArgs> PopupOpening
		{
			add => AddHandler(PopupOpeningEvent, value);
			remove => RemoveHandler(PopupOpeningEvent, value);
		}

		/// <summary>Occurs after the popup opened.</summary>
		public event RoutedEventHandler PopupOpened
		{
			add => AddHandler(PopupOpenedEvent, value);
			remove => RemoveHandler(PopupOpenedEvent, value);
		}

		/// <summary>Occurs after the popup closed.</summary>
		public event RoutedEventHandler PopupClosed
		{
			add => AddHandler(PopupClosedEvent, value);
			remove => RemoveHandler(PopupClosedEvent, value);
		}

		/// <summary>Gets or sets how the button shows its button and popup parts.</summary>
		public PopupButtonDisplayMode DisplayMode
		{
			get => (PopupButtonDisplayMode)GetValue(DisplayModeProperty);
			set => SetValue(DisplayModeProperty, value);
		}

		/// <summary>Gets or sets whether the popup is open.</summary>
		public bool IsPopupOpen
		{
			get => (bool)GetValue(IsPopupOpenProperty);
			set => SetValue(IsPopupOpenProperty, value);
		}

		/// <summary>Gets or sets the content of the popup.</summary>
		public object PopupContent
		{
			get => GetValue(PopupContentProperty);
			set => SetValue(PopupContentProperty, value);
		}

		/// <summary>Gets or sets the menu that opens instead of the popup content.</summary>
		public ContextMenu PopupMenu
		{
			get => (ContextMenu)GetValue(PopupMenuProperty);
			set => SetValue(PopupMenuProperty, value);
		}

		/// <summary>Whether the button draws with a transparent background until the pointer is over it (read by its style).</summary>
		public bool IsTransparencyModeEnabled
		{
			get => (bool)GetValue(IsTransparencyModeEnabledProperty);
			set => SetValue(IsTransparencyModeEnabledProperty, value);
		}

		/// <summary>Gets the popup of the template, if it has one.</summary>
		protected Popup Popup => this.popup;

		bool IPopupAnchor.IsKeyboardFocusWithinPopup => (this.PopupMenu?.IsKeyboardFocusWithin ?? false) || (this.popup?.Child?.IsKeyboardFocusWithin ?? false);

		bool IPopupAnchor.IsPopupOpen
		{
			get => this.IsPopupOpen;
			set => this.IsPopupOpen = value;
		}

		UIElement IPopupAnchor.PopupChild => (UIElement)this.PopupMenu ?? this.popup?.Child;

		ContextMenu IPopupAnchor.PopupMenu => this.PopupMenu;

		bool IPopupAnchor.PopupStaysOpen => this.popup?.StaysOpen == true && this.PopupMenu == null;

		bool IPopupAnchor.SupportsAltDownToOpen => true;

		bool IPopupAnchor.WasPopupOpenedWithKeyboard
		{
			get => this.wasPopupOpenedWithKeyboard;
			set => this.wasPopupOpenedWithKeyboard = value;
		}

		/// <inheritdoc/>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			this.popup = this.GetTemplateChild(PopupPartName) as Popup;
		}

		/// <inheritdoc/>
		protected override void OnClick()
		{
			switch (this.DisplayMode)
			{
				case PopupButtonDisplayMode.Merged:
				case PopupButtonDisplayMode.PopupOnly:
					// The popup part toggles; a merged button raises no click while it opens a popup.
					this.IsPopupOpen = !this.IsPopupOpen;
					break;
				default:
					base.OnClick();
					break;
			}
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer() => new PopupButtonAutomationPeer(this);

		/// <summary>Raises the <see cref="PopupOpened"/> event; derived buttons act on the opened popup here.</summary>
		protected virtual void OnPopupOpened(RoutedEventArgs e) => this.RaiseEvent(e);

		private static void OnIsPopupOpenPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var button = (PopupButton)obj;
			var isOpen = (bool)e.NewValue;
			if (isOpen)
			{
				var openingArgs = new CancelRoutedEventArgs(PopupOpeningEvent, button);
				button.RaiseEvent(openingArgs);
				if (openingArgs.Cancel || button.DisplayMode == PopupButtonDisplayMode.ButtonOnly)
				{
					button.IsPopupOpen = false;
					return;
				}

				var menu = button.PopupMenu;
				if (menu != null)
				{
					menu.PlacementTarget = button;
					menu.Placement = PlacementMode.Bottom;
					menu.IsOpen = true;
				}

				PopupManager.OpenPopup(button);
				button.OnPopupOpened(new RoutedEventArgs(PopupOpenedEvent, button));
			}
			else
			{
				if (button.PopupMenu != null)
					button.PopupMenu.IsOpen = false;

				PopupManager.ClosePopup(button);
				button.wasPopupOpenedWithKeyboard = false;
				button.RaiseEvent(new RoutedEventArgs(PopupClosedEvent, button));
			}

			if (UIElementAutomationPeer.FromElement(button) is PopupButtonAutomationPeer peer)
				peer.RaiseExpandCollapseAutomationEvent((bool)e.OldValue, isOpen);
		}
	}
}
