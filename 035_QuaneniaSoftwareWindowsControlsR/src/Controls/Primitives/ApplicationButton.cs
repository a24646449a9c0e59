using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using QuaneniaSoftware.Windows.Media;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Rect = System.Windows.Rect;
using Popup = System.Windows.Controls.Primitives.Popup;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {

	/// <summary>
	/// Represents a control that looks similar to the spliid button that contains popup content and displays a special menu button
	///  when within a Backstage.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class ApplicationButton : PopupButton, IPopupAnchor {

		// Private instance members
		private DateTime lastMouseDownDateTime = DateTime.MinValue;
		/// <summary>
		/// Position of the previous mouse down, used to check whether a second click landed close
		/// enough to count as a double-click.
		/// </summary>
		private Point lastMouseDownLocation;

		/// <summary>
		/// Identifies the <see cref="IsPopupEnabledProperty"/> dependency property key.
		/// </summary>
		private static readonly DependencyPropertyKey IsPopupEnabledPropertyKey =
			DependencyProperty.RegisterReadOnly(nameof(IsPopupEnabled), typeof(bool), typeof(ApplicationButton),
			new FrameworkPropertyMetadata(true));

		/// <summary>
		/// Identifies the <see cref="IsPopupEnabled"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsPopupEnabledProperty = IsPopupEnabledPropertyKey.DependencyProperty;

		/// <summary>
		/// Initializes the <see cref="ApplicationButton"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static ApplicationButton() {

			// Override metadata
			AutomationProperties.NameProperty.OverrideMetadata(typeof(ApplicationButton), new FrameworkPropertyMetadata("ApplicationButton"));
			// Key tip goes near the bottom: for a 30-high button its Y is Math.Round(19.8) = 20,
			// and its X stays at the default location.
			KeyTipService.CustomKeyTipPlacementCallbackProperty.OverrideMetadata(typeof(ApplicationButton), new FrameworkPropertyMetadata(new CustomKeyTipPlacementCallback(CustomKeyTipPlacementCallback)));
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ApplicationButton), new FrameworkPropertyMetadata(typeof(ApplicationButton)));
			PopupControlService.PopupHasBorderProperty.OverrideMetadata(typeof(ApplicationButton), new FrameworkPropertyMetadata(false));
			// Custom placement sends popup positioning through PopupPlacementCallback, set in the
			// constructor.
			PopupControlService.PopupPlacementProperty.OverrideMetadata(typeof(ApplicationButton), new FrameworkPropertyMetadata(PlacementMode.Custom));
			AutoDisableWhenPopupContentIsDisabledProperty.OverrideMetadata(typeof(ApplicationButton), new FrameworkPropertyMetadata(false));
			CloneService.CanCloneToQuickAccessToolBarProperty.OverrideMetadata(typeof(ApplicationButton), new FrameworkPropertyMetadata(false));
			RibbonControlService.ContextProperty.OverrideMetadata(typeof(ApplicationButton), new FrameworkPropertyMetadata(ControlContext.ApplicationButton));
			EventManager.RegisterClassHandler(typeof(ApplicationButton), AccessKeyManager.AccessKeyPressedEvent, new AccessKeyPressedEventHandler(RibbonControlService.OnAccessKeyPressed));

		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ApplicationButton"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		public ApplicationButton() {
			// The lambda runs the instance callback, so placement reads this button's current flow
			// direction and shadow thickness.
			CustomPopupPlacementCallback = (popupSize, targetSize, offset) => PopupPlacementCallback(popupSize, targetSize, offset);
		}

		bool IPopupAnchor.IsBackstageAnchor {
			get {
				var owningRibbon = VisualTreeHelperExtended.GetAncestor(this, typeof(Ribbon)) as Ribbon;
				// True only when the ribbon's application menu is a Backstage; false with no
				// ribbon or no menu.
				return owningRibbon?.ApplicationMenu != null && owningRibbon.ApplicationMenu is Backstage;
			}
		}

		/// <summary>
		/// Applies the template to the control.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			// Before the first layout RenderSize is zero, so placement is left to
			// OnRenderSizeChanged.
			if ((RenderSize.Width > 0) && (RenderSize.Height > 0))
				UpdatePopupPlacement(RenderSize);
		}

		/// <summary>
		/// Called when this class's ActualWidth and ActualHeight properties change values.
		/// </summary>
		/// <param name="sizeInfo">Details of the old and new size involved in the change.</param>
		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo) {
			if (sizeInfo == null)
				throw new ArgumentNullException(nameof(sizeInfo));

			base.OnRenderSizeChanged(sizeInfo);

			UpdatePopupPlacement(sizeInfo.NewSize);
		}

		/// <summary>
		/// A custom key tip positioning algorithm to position the key tip at the bottom of the element, near the left.
		/// </summary>
		/// <param name="keyTipSize">The size of the key tip visual element.</param>
		/// <param name="ownerElement">The owning element.</param>
		/// <param name="defaultLocation">The default location of the key tip.</param>
		/// <returns>The location to place the key tip.</returns>
		private static Point CustomKeyTipPlacementCallback(System.Windows.Size keyTipSize, UIElement ownerElement, Point defaultLocation) =>
			new Point(defaultLocation.X, Math.Round(ownerElement.RenderSize.Height * 0.66));

		/// <summary>
		/// Performs additional logic when the hosting popup has been closed.
		/// </summary>
		protected override void OnPopupClosed() {
			base.OnPopupClosed();

			// Close the application menu
			var owningRibbon = VisualTreeHelperExtended.GetAncestor(this, typeof(Ribbon)) as Ribbon;
			if (owningRibbon?.ApplicationMenu != null) {
				if (owningRibbon.ApplicationMenu is Backstage backstage) {
					if (backstage.IsOpen) {
						// Closing is queued at Loaded priority and IsOpen is checked again, since
						// the backstage may already be closed by the time it runs.
						Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new System.Windows.Threading.DispatcherOperationCallback(d => {
							if ((backstage.IsOpen))
								backstage.Close(false);
							return null;
						}), null);
					}
				}
			}
		}

		/// <summary>
		/// Performs additional logic when the hosting popup has been opened.
		/// </summary>
		protected override void OnPopupOpened() {
			base.OnPopupOpened();

			// Set the popup content
			var ribbon = VisualTreeHelperExtended.GetAncestor(this, typeof(Ribbon)) as Ribbon;
			if (ribbon?.ApplicationMenu != null) {
				// Content is cleared first so a Backstage never appears inside this button's
				// popup.
				PopupContent = null;
				if (ribbon.ApplicationMenu is Backstage backstage) {
					backstage.Open();

					// Focus moves once the opened backstage has loaded, so it reaches the first
					// element inside it.
					Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new System.Windows.Threading.DispatcherOperationCallback(arg => {
						ribbon.ApplicationMenu.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
						return null;
					}), this);
				} else if (ribbon.ApplicationMenu is ApplicationMenu appMenu) {
					PopupContent = appMenu;

					// Send priority runs this ahead of other queued work, so the menu is updated
					// from this button right after the popup opens.
					Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new System.Windows.Threading.DispatcherOperationCallback(arg => {
						appMenu.UpdateApplicationButton(this);
						return null;
					}), this);
				}
			}
		}

		/// <summary>
		/// Performs additional logic before the hosting popup is opened.
		/// </summary>
		/// <returns>
		/// <c>True</c> if the popup opening should be cancelled; otherwise, <c>false</c>.
		/// </returns>
		protected override bool OnPopupOpening() {
			var ribbon = VisualTreeHelperExtended.GetAncestor(this, typeof(Ribbon)) as Ribbon;
			// A Backstage opens as its own full view, so the dropdown popup is turned off for it;
			// with no ribbon or menu the previous value stays.
			if (ribbon?.ApplicationMenu != null)
				IsPopupEnabled = !(ribbon.ApplicationMenu is Backstage);

			return base.OnPopupOpening();
		}

		/// <summary>
		/// Called when the left mouse down event is called; performs special processing if within the element's 
		///  <see cref="Ribbon.GetDoubleClickBounds"/> area.
		/// </summary>
		/// <param name="e">The event data.</param>
		/// <param name="isFromVirtualButton">
		/// <c>True</c> if the event is virtual from a <see cref="BackstageButtonBase"/> navigation button; otherwise, <c>false</c>.
		/// </param>
		internal void ProcessMouseDown(MouseButtonEventArgs e, bool isFromVirtualButton) {
			Rect renderBounds = new Rect(new Point(0, 0), RenderSize);

			var previousMouseDownLocation = lastMouseDownLocation;
			// The old location is kept before it is overwritten, because the double-click check
			// compares the two.
			lastMouseDownLocation = e.GetPosition(this);

			if (!e.Handled && renderBounds.Contains(lastMouseDownLocation)) { // Only if the mouse actually hit the button
				if (!BrowserInteropHelper.IsBrowserHosted) {
					// Close the owning window if double-clicked
					bool shouldClose = DateTime.Now.Subtract(lastMouseDownDateTime).TotalMilliseconds < 500; // Track in case the user double-clicked and dragged slightly

					if (shouldClose) {
						// Check the mouse down location
						Rect doubleClickBounds = Ribbon.GetDoubleClickBounds(previousMouseDownLocation);

						// A second click outside the bounds built around the first one is not a
						// double-click.
						if (!doubleClickBounds.Contains(lastMouseDownLocation))
							shouldClose = false;
					}
					
					if (shouldClose) {
						var ribbon = VisualTreeHelperExtended.GetAncestor(this, typeof(Ribbon)) as Ribbon;
						if (ribbon != null) {
							// Also raise event
							if (!ribbon.NotifyApplicationButtonMouseDoubleClick()) {
								var window = VisualTreeHelperExtended.GetAncestor(ribbon, typeof(Window)) as Window;
								if (window != null) {
									window.Close();
									// Return right after closing, so no popup opens and the click
									// time is not recorded on a closing window.
									return;
								}
							}
						}
					}
				}

				if (isFromVirtualButton) {
					e.Handled = true;
					// A click from a backstage navigation button only closes the menu and does not
					// go through normal button handling.
					IsPopupOpen = false; // Close the menu
				} else
					base.OnMouseLeftButtonDown(e);

				// The time is stored only for clicks that hit the button and did not close the
				// window.
				lastMouseDownDateTime = DateTime.Now;
			}
		}

		/// <summary>
		/// Provides class handling for the <see cref="UIElement.MouseLeftButtonDown"/> routed event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
			ProcessMouseDown(e, false);
		}

		/// <summary>
		/// Called before notification of a pending <see cref="KeyTipService.AccessKeyPressedEvent"/> routed event.
		/// </summary>
		/// <param name="keyTipAccessText">The key tip access text.</param>
		/// <returns>
		/// <c>True</c> to indicate that this instance has processed the event; <c>false</c> to allow the parent ribbon to
		/// continue normal processing.
		/// </returns>
		protected override bool OnKeyTipAccessed(string keyTipAccessText) {
			var result = base.OnKeyTipAccessed(keyTipAccessText);
			// Key tip mode starts only when the base did not handle the access, and waits until
			// the opened content has loaded.
			if (!result) {
				Dispatcher.BeginInvoke(
					System.Windows.Threading.DispatcherPriority.Loaded,
					new System.Windows.Threading.DispatcherOperationCallback(arg => {
						// Show key tips on the popup content
						var owningRibbon = VisualTreeHelperExtended.GetAncestor(this, typeof(Ribbon)) as Ribbon;
						if (owningRibbon != null)
							KeyTipService.Current.StartKeyTipMode(owningRibbon, this);

						// Move the focus to a Backstage control
						ApplicationButton.FocusFirstBackstageControl();
						return null;
					}),
					this);
			}

			return result;
		}

		/// <summary>
		/// Called when handling an access key event on this instance.  Also raises the <see cref="KeyTipService.AccessKeyPressedEvent"/>
		/// routed event.
		/// </summary>
		/// <param name="e">The access key event data.</param>
		protected override void OnAccessKey(AccessKeyEventArgs e) {
			if (e == null)
				throw new ArgumentNullException(nameof(e));

			// Check if access keys are displayed
			if ((!e.IsMultiple) && ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)) {
				base.OnAccessKey(e);
				Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input,
					new System.Windows.Threading.DispatcherOperationCallback(d => {
						// Show key tips on the popup content
						var owningRibbon = VisualTreeHelperExtended.GetAncestor(this, typeof(Ribbon)) as Ribbon;
						if (owningRibbon != null)
							KeyTipService.Current.StartKeyTipMode(owningRibbon, this);

						// Move the focus to a Backstage control
						ApplicationButton.FocusFirstBackstageControl();
						return null;
					}), true);
			}
		}

		/// <summary>
		/// Updates the placement of the popup so that it's auto-width is constrained to the width of the element's visual.
		/// </summary>
		/// <param name="size">The size of the element.</param>
		private void UpdatePopupPlacement(System.Windows.Size size) {
			System.Windows.Controls.Primitives.Popup? popup = ((IPopupAnchor)this).Popup;
			if (popup == null)
				return;

			var isApplicationMenu = VisualTreeHelperExtended.GetAncestor(this, typeof(Ribbon)) is Ribbon ribbon && ribbon.ApplicationMenu is ApplicationMenu;
			// A 7-pixel left margin is used only with an ApplicationMenu, not with a Backstage or
			// no menu.
			Margin = new Thickness(isApplicationMenu ? 7 : 0, 0, 0, 0);
			// A zero-height rectangle one pixel up and left, as wide as the button, anchors the
			// popup at the button's top edge; the callback adds the button height.
			popup.PlacementRectangle = new Rect(-1, -1, size.Width, 0d);
		}

        /// <summary>
        /// Gets or sets whether the popup is enabled.
        /// </summary>
        /// <value>
        /// <c>True</c> if the popup is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsPopupEnabled {
            get => (bool)GetValue(IsPopupEnabledProperty);
			private set {
				SetValue(IsPopupEnabledPropertyKey, value);
			}
		}

		/// <summary>
		/// Attempts to find the associated popup.
		/// </summary>
		internal override Popup? GetTemplatePopup() {
			// While disabled, no template popup is returned, so the button behaves as if it had
			// none.
			if (!IsPopupEnabled)
				return null;

			return base.GetTemplatePopup();
		}

		/// <summary>
		/// The popup placement callback method.
		/// </summary>
		/// <param name="size">The size of the popup.</param>
		/// <param name="targetSize">The size of the target.</param>
		/// <param name="offset">The desired <see cref="CustomPopupPlacement.Offset" />.</param>
		private System.Windows.Controls.Primitives.CustomPopupPlacement[] PopupPlacementCallback(Size size, Size targetSize, Point offset) {
			// Adjust the offset based on the size of the element and the flow direction
			offset.X = offset.X - ((FlowDirection == FlowDirection.RightToLeft ? size.Width : 0) +
				PopupControlService.GetShadowThickness(this).Left);
			
			// For a 24-high target with offset (0, 0) and no shadow, the popup sits at (0, 24)
			// left to right, or at (-popupWidth, 24) right to left.
			offset.Y += targetSize.Height;
			
			return new System.Windows.Controls.Primitives.CustomPopupPlacement[] {
								new System.Windows.Controls.Primitives.CustomPopupPlacement(offset, System.Windows.Controls.Primitives.PopupPrimaryAxis.None)	
							};
		}

		/// <summary>
		/// Focuses the first <see cref="Backstage" /> control, e.g.: on the popup content.
		/// </summary>
		private static void FocusFirstBackstageControl() {
			// Does nothing unless keyboard focus is on a BackstageTab inside a Backstage; then
			// focus moves to the next element after it.
			var tab = Keyboard.FocusedElement as BackstageTab;
			if (tab != null) {
				var backstage = System.Windows.Controls.ItemsControl.ItemsControlFromItemContainer(tab) as Backstage;
				if (backstage != null)
					backstage.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
			}
		}

	}
}
