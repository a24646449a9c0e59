namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
    using QuaneniaSoftware.Windows;
    using QuaneniaSoftware.Windows.Controls;
    using QuaneniaSoftware.Windows.Controls.Bars;
    using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
    using QuaneniaSoftware.Windows.Themes;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Data;
    using System.Windows.Threading;

    /// <summary>
    /// Represents a control that displays toolbar item containers that don't fit in their container.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class RibbonGroupOverflowButton : BarPopupButtonBase {
        
        /// <summary>
        /// Identifies the <see cref="UserInterfaceDensity"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UserInterfaceDensityProperty = ThemeProperties
            .UserInterfaceDensityProperty.AddOwner(
                typeof(RibbonGroupOverflowButton),
                new FrameworkPropertyMetadata(
                    UserInterfaceDensity.Normal
                )
            );

        /// <summary>
        /// Static constructor.
        /// </summary>
        static RibbonGroupOverflowButton() {
            // This marks the button as a host for overflow menu items.
            BarControlService.IsOverflowMenuItemHostProperty.OverrideMetadata(
                typeof(RibbonGroupOverflowButton),
                new FrameworkPropertyMetadata(
                    true
                )
            );
            
            // Make sure tooltips work even when IsEnabled=False
            ScreenTipService.ConfigureScreenTipProperties<RibbonGroupOverflowButton>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGroupOverflowButton"/> class.
        /// </summary>
        public RibbonGroupOverflowButton() {
            this.DefaultStyleKey = typeof(RibbonGroupOverflowButton);
        }

        /// <summary>
        /// Gets the group that owns this control.
        /// </summary>
        internal RibbonGroup Owner {
            get { return this.TemplatedParent as RibbonGroup; }
        }

        /// <summary>
        /// Gets the ribbon that owns the command bar where this button exists.
        /// </summary>
        private Ribbon Ribbon {
            // This is null when the root bar control is not a Ribbon.
            get { return BarControlService.GetRootBarControl(this) as Ribbon; }
        }

        /// <summary>
        /// Called after the popup closes before any attached animations run.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnPopupClosed(RoutedEventArgs e) {
            // Bindings on the items are cleared at Input priority after the close, not right away.
            // This lets close handling and animations finish using the current bindings first.
            Dispatcher?.BeginInvoke(new Action(() => {
                // Items that are not DependencyObjects have no bindings and are skipped.
                foreach (var item in Items.OfType<DependencyObject>())
                    BindingOperations.ClearAllBindings(item);
            }), DispatcherPriority.Input);

            // The base close handling runs right away. The queued cleanup happens later on the
            // dispatcher.
            base.OnPopupClosed(e);
        }

        /// <summary>
        /// Returns an automation peer for use by the automation infrastructure.
        /// </summary>
        /// <returns>An automation peer for this instance.</returns>
        protected override AutomationPeer OnCreateAutomationPeer() {
            return new RibbonGroupOverflowButtonAutomationPeer(this);
        }
        
        /// <summary>
        /// Provides handling for the <see cref="BarControlService.KeyTipOpeningEvent"/> routed event that occurs when the user presses the alt key.
        /// </summary>
        /// <param name="e">A <see cref="KeyTipOpeningEventArgs"/> that contains the event data.</param>
        protected override void OnKeyTipOpening(KeyTipOpeningEventArgs e) {
            // Only key tips that start on this button are repositioned. Tips that bubble up from
            // other elements are left unhandled.
            if (ReferenceEquals(e.OriginalSource, this)) {
                // The tip's right edge sits at the button's horizontal center, and its top sits at
                // the button's bottom.
                e.HorizontalAlignment = KeyTipHorizontalAlignment.KeyTipRightAtTargetCenter;
                e.VerticalAlignment = KeyTipVerticalAlignment.KeyTipTopAtTargetBottom;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Called before the popup opens.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnPopupOpening(CancelRoutedEventArgs e) {
            base.OnPopupOpening(e);

            // The menu is filled only when the opening was not handled by the base or by a
            // handler. If no ribbon is found at the root, nothing is initialized.
            if (e?.Handled != true)
                this.Ribbon?.InitializeRibbonGroupOverflowButtonMenu(this);
        }

        /// <summary>
        /// Gets or sets the user interface density.
        /// </summary>
        public UserInterfaceDensity UserInterfaceDensity {
            get { return (UserInterfaceDensity)GetValue(UserInterfaceDensityProperty); }
            set { SetValue(UserInterfaceDensityProperty, value); }
        }
    }
}
