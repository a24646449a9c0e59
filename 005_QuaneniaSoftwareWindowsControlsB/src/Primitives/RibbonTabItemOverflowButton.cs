using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Themes;

#if true
namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
	/// <summary>Represents the button user interface (UI) for an <see cref="OverflowPresenter"/> control.</summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class RibbonTabItemOverflowButton : BarPopupButtonBase, ISupportsCoerceKeyTipText {

		#region Static Members

		/// <summary>Identifies the <see cref="UserInterfaceDensity"/> dependency property.</summary>
		public static readonly DependencyProperty UserInterfaceDensityProperty;

		/// <summary>Initializes the <see cref="RibbonTabItemOverflowButton"/> class.</summary>
		static RibbonTabItemOverflowButton() {
			// Styling
			UserInterfaceDensityProperty = ThemeProperties.UserInterfaceDensityProperty.AddOwner(typeof(RibbonTabItemOverflowButton), new FrameworkPropertyMetadata(default(UserInterfaceDensity)));

			ScreenTipService.ConfigureScreenTipProperties<RibbonTabItemOverflowButton>(null, true);
			BarControlService.IsOverflowMenuItemHostProperty.OverrideMetadata(typeof(RibbonTabItemOverflowButton), new FrameworkPropertyMetadata(true));

			KeyTipTextProperty.OverrideMetadata(typeof(RibbonTabItemOverflowButton), new FrameworkPropertyMetadata("00"));
		}

		#endregion

		#region Constructors

		/// <summary>Initializes a new instance of the <see cref="RibbonTabItemOverflowButton"/> class.</summary>
		public RibbonTabItemOverflowButton() {
			this.DefaultStyleKey = typeof(RibbonTabItemOverflowButton);
		}
		#endregion

		#region Internal Properties

		/// <summary>Gets the owning <see cref="RibbonTabItem"/> instance.</summary>
		/// <value>The owning <see cref="RibbonTabItem"/> instance.</value>
		internal RibbonTabItem Owner {
			get { return this.TemplatedParent as RibbonTabItem; }
		}
		#endregion
		
		#region Private Properties

		/// <summary>Gets the root <see cref="Ribbon"/> for the bar control.</summary>
		private Ribbon Ribbon {
			get { return BarControlService.GetRootBarControl(this) as Ribbon; }
		}
		#endregion

		#region Public Properties

		/// <summary>Gets or sets how density is used to determine when various features of the user interface are displayed at a certain size.</summary>
		/// <value>A value that indicates whether and when various features of the user interface are displayed.</value>
		public UserInterfaceDensity UserInterfaceDensity {
			get { return (UserInterfaceDensity)this.GetValue(UserInterfaceDensityProperty); }
			set { this.SetValue(UserInterfaceDensityProperty, value); }
		}
		#endregion

		#region Overridable Methods

		/// <summary>Override this method to react to the timing when the popup is closed.</summary>
		/// <param name="e">A <see cref="RoutedEventArgs"/> that contains the event data.</param>
		protected override void OnPopupClosed(RoutedEventArgs e) {
			// Use a dispatcher to clean up underlying objects because if we do it immediately, the
			// item object will be disposed but its container (needed so that the currently focused
			// element is restored (popup->toolbar->tab header)) will lose it's focus.  This is because
			// the underlying object is now reset, which causes the item container to be disconnected from
			// that underlying object and re-generated, then we refocus the item container.
			this.Dispatcher?.BeginInvoke(new Action(() => {
				// Clean up item references
				foreach (var item in this.Items.OfType<DependencyObject>())
					BindingOperations.ClearAllBindings(item);
			}), System.Windows.Threading.DispatcherPriority.Input);

			base.OnPopupClosed(e);
		}

		/// <summary>Returns class-specific <see cref="System.Windows.Automation.Peers.AutomationPeer"/> subclass to return in the <see cref="M:System.Windows.Automation.Peers.AutomationPeer.GetPattern(System.Windows.Automation.Peers.PatternInterface)"/> method.</summary>
		/// <returns>The class-specific <see cref="System.Windows.Automation.Peers.AutomationPeer"/> subclass to return.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new RibbonTabItemOverflowButtonAutomationPeer(this);
		}

		/// <summary>Raises the <see cref="KeyTipService.KeyTipOpeningEvent"/> routed event.</summary>
		/// <param name="e">A <see cref="KeyTipOpeningEventArgs"/> that contains the event data.</param>
		protected override void OnKeyTipOpening(KeyTipOpeningEventArgs e) {
			if (e.OriginalSource == this)
				e.VerticalAlignment = KeyTipVerticalAlignment.KeyTipTopAtTargetBottom;
		}

		/// <summary>Raises the <see cref="ControlBase.PopupOpening"/> routed event.</summary>
		protected override void OnPopupOpening(QuaneniaSoftware.Windows.CancelRoutedEventArgs e) {
			base.OnPopupOpening(e);

			if (e?.Handled != true)
				this.Ribbon?.InitializeRibbonTabItemOverflowButtonMenu(this);
		}
		#endregion
	}
}
#endif
