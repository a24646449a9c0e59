using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
	
	/// <summary>
	/// Represents a generic button that causes a <see cref="Popup"/> to open when selected.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class StandaloneToolBarOverflowButton : PopupButton {

		#region Static Members
		
		/// <summary>Identifies the <see cref="KeyTipText"/> dependency property.</summary>
		public static readonly DependencyProperty KeyTipTextProperty;

		/// <summary>Initializes the <see cref="StandaloneToolBarOverflowButton"/> class.</summary>
		static StandaloneToolBarOverflowButton() {
			// AddOwner shares the attached key tip property, so the key tip service reads this
			// button's text through the same property.
			KeyTipTextProperty = KeyTipService.KeyTipTextProperty.AddOwner(typeof(StandaloneToolBarOverflowButton));

			ScreenTipService.ConfigureScreenTipProperties<StandaloneToolBarOverflowButton>(null, true);

			// Class handlers send the key tip events to the virtual methods, so subclasses can
			// override them without adding handlers.
			EventManager.RegisterClassHandler(typeof(StandaloneToolBarOverflowButton), KeyTipService.KeyTipInvokedEvent, new EventHandler<KeyTipInvokedEventArgs>(OnKeyTipInvokedEvent));
			EventManager.RegisterClassHandler(typeof(StandaloneToolBarOverflowButton), KeyTipService.KeyTipOpeningEvent, new EventHandler<KeyTipOpeningEventArgs>(OnKeyTipOpeningEvent));
		}
		#endregion

		#region Constructors

		/// <summary>Initializes a new instance of the <see cref="StandaloneToolBarOverflowButton"/> class.</summary>
		public StandaloneToolBarOverflowButton() : base() {
			this.DefaultStyleKey = typeof(StandaloneToolBarOverflowButton);
		}
		#endregion

		#region Event Handlers

		/// <summary>Called when a <see cref="KeyTipInvokedEvent"/> occurs.</summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">A <see cref="KeyTipInvokedEventArgs"/> that contains the event data.</param>
		private static void OnKeyTipInvokedEvent(object sender, KeyTipInvokedEventArgs e) {
			((StandaloneToolBarOverflowButton)sender).OnKeyTipInvoked(e);
		}

		/// <summary>Called when a <see cref="KeyTipOpeningEvent"/> occurs.</summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">A <see cref="KeyTipOpeningEventArgs"/> that contains the event data.</param>
		private static void OnKeyTipOpeningEvent(object sender, KeyTipOpeningEventArgs e) {
			((StandaloneToolBarOverflowButton)sender).OnKeyTipOpening(e);
		}
		#endregion
		
		#region Public Properties

		/// <summary>Gets or sets the key tip text for this object.</summary>
		/// <value>The key tip text for this object.</value>
		[Localizability(LocalizationCategory.Label)]
		public string KeyTipText {
			get { return (string)this.GetValue(KeyTipTextProperty); }
			set { this.SetValue(KeyTipTextProperty, value); }
		}
		#endregion
		
		#region Overridable Methods
		
		/// <summary>
		/// Returns class-specific <see cref="AutomationPeer"/> subclass to return in the <see cref="M:AutomationPeer.GetPattern(PatternInterface)"/> method.
		/// </summary>
		/// <returns>The class-specific <see cref="AutomationPeer"/> subclass to return.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new StandaloneToolBarOverflowButtonAutomationPeer(this);
		}

		/// <summary>Raises the <see cref="KeyTipService.KeyTipInvokedEvent"/> routed event.</summary>
		/// <param name="e">A <see cref="KeyTipInvokedEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyTipInvoked(KeyTipInvokedEventArgs e) {
			// The events route, so only the ones raised for this button itself are handled, not
			// those bubbling up from descendants.
			if (e.OriginalSource == this) {
				this.FocusWithin();
				this.IsPopupOpen = true;
				e.Handled = true;

				// Key tip scope moves into the opened menu, or into the popup's child when there
				// is no menu, so the next keys target the hidden items.
				e.TargetScope = (this.PopupMenu as UIElement) ?? this.Popup?.Child;
				// Leaving the scope closes the popup and puts focus back on this button so
				// keyboard navigation keeps going from here.
				e.PopScopeAction = () => {
					this.FocusWithin();
					this.IsPopupOpen = false;
					this.Focus();
				};
			}
		}

		/// <summary>Raises the <see cref="KeyTipService.KeyTipOpeningEvent"/> routed event.</summary>
		/// <param name="e">A <see cref="KeyTipOpeningEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyTipOpening(KeyTipOpeningEventArgs e) {
			// Disabled buttons show no key tip.
			if (e.OriginalSource == this)
				e.IsVisible = this.IsEnabled;
		}
		#endregion
	}
}
