namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives
{
	using System;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Automation.Peers;
	using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;

	/// <summary>
	/// Represents the button that displays a menu of hidden items in the overflow item container of a <see cref="RibbonQuickAccessToolBar"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class RibbonQuickAccessToolBarOverflowButton : PopupButton
	{
		/// <summary>
		/// Identifies the <see cref="KeyTipText"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty KeyTipTextProperty = KeyTipService.KeyTipTextProperty.AddOwner(typeof(RibbonQuickAccessToolBarOverflowButton));

		/// <summary>
		/// Initializes the <see cref="RibbonQuickAccessToolBarOverflowButton"/> class.
		/// </summary>
		static RibbonQuickAccessToolBarOverflowButton() {
			// Setup metadata for the dependency properties
			BarControlService.IsInRibbonQuickAccessToolBarProperty.OverrideMetadata(typeof(RibbonQuickAccessToolBarOverflowButton), new FrameworkPropertyMetadata(true));
			// Sets the screen tip defaults for this button type through the shared service. The
			// second argument is true.
			ScreenTipService.ConfigureScreenTipProperties<RibbonQuickAccessToolBarOverflowButton>(null, true);

			// Configure class event handler routing
			EventManager.RegisterClassHandler(typeof(RibbonQuickAccessToolBarOverflowButton), KeyTipService.KeyTipInvokedEvent, new EventHandler<KeyTipInvokedEventArgs>(OnKeyTipInvokedEvent));
			// Both handlers are registered at class level, so each instance gets them without any
			// per-instance wiring. The handlers ignore events that bubble up from child elements.
			EventManager.RegisterClassHandler(typeof(RibbonQuickAccessToolBarOverflowButton), KeyTipService.KeyTipOpeningEvent, new EventHandler<KeyTipOpeningEventArgs>(OnKeyTipOpeningEvent));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonQuickAccessToolBarOverflowButton"/> class.
		/// </summary>
		public RibbonQuickAccessToolBarOverflowButton() : base() {
			// Without this, the button would take the base PopupButton template instead of its own
			// style.
			this.DefaultStyleKey = typeof(RibbonQuickAccessToolBarOverflowButton);
		}

		/// <summary>
		/// Occurs when a key tip is invoked for the object.
		/// </summary>
		/// <param name="sender">The object where the event handler is attached.</param>
		/// <param name="e">An <see cref="KeyTipInvokedEventArgs"/> that contains the event data.</param>
		private static void OnKeyTipInvokedEvent(object sender, KeyTipInvokedEventArgs e) {
			((RibbonQuickAccessToolBarOverflowButton)sender).OnKeyTipInvoked(e);
		}

		/// <summary>
		/// Occurs when the key tip is opening for a visual element decorated with key tips.  This gives the opportunity to cancel the operation or modify the key tip that shows.
		/// </summary>
		/// <param name="sender">The object where the event handler is attached.</param>
		/// <param name="e">An <see cref="KeyTipOpeningEventArgs"/> that contains the event data.</param>
		private static void OnKeyTipOpeningEvent(object sender, KeyTipOpeningEventArgs e) {
			((RibbonQuickAccessToolBarOverflowButton)sender).OnKeyTipOpening(e);
		}

		/// <summary>
		/// Gets or sets the key tip text for the element.
		/// </summary>
		/// <returns>The key tip text for the element.</returns>
		[Localizability(LocalizationCategory.Label)]
		public string KeyTipText {
			get { return (string)this.GetValue(RibbonQuickAccessToolBarOverflowButton.KeyTipTextProperty); }
			set { this.SetValue(RibbonQuickAccessToolBarOverflowButton.KeyTipTextProperty, value); }
		}

		/// <summary>
		/// Returns class-specific <see cref="AutomationPeer"/> implementations for WPF infrastructure.
		/// </summary>
		/// <returns>The class-specific subclass of <see cref="AutomationPeer"/> for this control.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new RibbonQuickAccessToolBarOverflowButtonAutomationPeer(this);
		}

		/// <summary>
		/// Called when a key tip has been invoked.
		/// </summary>
		/// <param name="e">A <see cref="KeyTipInvokedEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyTipInvoked(KeyTipInvokedEventArgs e) {
			// If the source is somewhere else, don't even consider handling it since we're bubbling up from child elements
			if (e.OriginalSource != this)
				return;

			// Focus is taken before the popup opens so that keyboard navigation starts from within
			// this button.
			this.FocusWithin();
			this.IsPopupOpen = true;

			e.Handled = true;
			// Passing the open menu, or failing that the popup content, as the target scope makes
			// the next key tips come from the overflow items instead of the toolbar. It is null if
			// neither exists yet.
			e.TargetScope = this.PopupMenu ?? this.Popup?.Child;

			// Runs when the user leaves the menu's key tip scope. Focus is moved inside before the
			// popup closes and then put back on the button, so keyboard focus stays on this button
			// instead of being lost with the closed popup.
			e.PopScopeAction = () => {
				this.FocusWithin();
				this.IsPopupOpen = false;
				this.Focus();
			};
		}

		/// <summary>
		/// Called when the key tip is opening for a visual element decorated with key tips.  This gives the opportunity to cancel the operation or modify the key tips that show.
		/// </summary>
		/// <param name="e">A <see cref="KeyTipOpeningEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyTipOpening(KeyTipOpeningEventArgs e) {
			// If the source is somewhere else, don't even consider handling it since we're bubbling up from child elements
			if (e.OriginalSource != this)
				return;

			// A disabled button still gets a key tip badge, but the badge is hidden so it can't be
			// invoked.
			e.IsVisible = this.IsEnabled;
		}
	}
}
