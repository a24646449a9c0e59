namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
  using System.Windows;
  using System.Windows.Automation.Peers;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;
  using System.Windows.Media;

  /// <summary>
  /// Represents an options button within a <see cref="DockableToolBar"/>.
  /// </summary>
  [System.ComponentModel.ToolboxItem(false)]
  public class DockableToolBarOptionsButton : BarPopupButtonBase {

    /// <summary>
    /// Identifies the <see cref="Orientation"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(DockableToolBarOptionsButton), new FrameworkPropertyMetadata(Orientation.Horizontal, new PropertyChangedCallback(OnOrientationPropertyValueChanged)));

    /// <summary>
    /// Initializes the <see cref="DockableToolBarOptionsButton"/> class.
    /// </summary>
    static DockableToolBarOptionsButton() {
      // Registers the screen tip properties for this type once, from the static constructor, so
      // every instance shares the same screen tip configuration.
      ScreenTipService.ConfigureScreenTipProperties<DockableToolBarOptionsButton>(null, true);

      // This button hosts the toolbar's overflow items, so the overridden default of true marks
      // every instance as an overflow menu item host without any per-instance setup.
      BarControlService.IsOverflowMenuItemHostProperty.OverrideMetadata(typeof(DockableToolBarOptionsButton), new FrameworkPropertyMetadata(true));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DockableToolBarOptionsButton"/> class.
    /// </summary>
    public DockableToolBarOptionsButton()
      : base() =>
      this.DefaultStyleKey = typeof(DockableToolBarOptionsButton);

    /// <summary>
    /// Called when the value of the <see cref="Orientation"/> dependency property has changed.
    /// </summary>
    /// <param name="obj">The object on which the property value has changed.</param>
    /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> containing event data.</param>
    private static void OnOrientationPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
      // The callback is only registered for this type's Orientation property, so the cast cannot
      // fail here.
      var control = (DockableToolBarOptionsButton)obj;
      control.UpdateForOrientationChange();
    }

    /// <summary>
    /// Gets the owning <see cref="DockableToolBar"/>.
    /// </summary>
    internal DockableToolBar Owner => this.TemplatedParent as DockableToolBar;

    /// <summary>
    /// Updates the visuals in response to an orientation change.
    /// </summary>
    private void UpdateForOrientationChange() {
      // The rotation follows this button's Orientation property, so a Vertical orientation turns
      // the indicator -90 degrees.
      // Nothing happens until the template supplies the indicator area.
      IndicatorArea?.LayoutTransform = new RotateTransform(this.Orientation == Orientation.Vertical ? -90d : 0d);
    }

    /// <summary>
    /// Builds the visual tree for the <see cref="DockableToolBarOptionsButton"/> control when a new template is applied.
    /// </summary>
    public override void OnApplyTemplate() {
      base.OnApplyTemplate();

      // The indicator area only exists once the template is applied, so any rotation requested
      // before this point was dropped and has to be reapplied here.
      this.UpdateForOrientationChange();
    }

    /// <summary>
    /// Returns a <see cref="DockableToolBarOptionsButtonAutomationPeer"/> for use in the UI Automation infrastructure.
    /// </summary>
    /// <returns>A new <see cref="DockableToolBarOptionsButtonAutomationPeer"/>.</returns>
    protected override AutomationPeer OnCreateAutomationPeer() => new QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers.DockableToolBarOptionsButtonAutomationPeer(this);

    /// <summary>
    /// Called when the menu is about to become visible.
    /// </summary>
    /// <param name="e">An <see cref="CancelRoutedEventArgs"/> containing event data.</param>
    protected override void OnPopupOpening(CancelRoutedEventArgs e) {
      base.OnPopupOpening(e);

      // If a base handler or listener has already handled the event, the host is not asked to fill
      // the menu.
      if (e?.Handled != true) {
        var owner = this.Owner;
        if (owner != null) {
          // Only a root bar control that is a DockableToolBarHost can fill the menu. Any other
          // root, or a button without an owning toolbar, leaves the menu as it is.
          var host = BarControlService.GetRootBarControl(owner) as DockableToolBarHost;
          host?.InitializeDockableToolBarOptionsMenu(this, owner);
        }
      }
    }

    /// <summary>
    /// Gets or sets the orientation of a <see cref="DockableToolBarOptionsButton"/>.
    /// </summary>
    /// <returns>A <see cref="System.Windows.Controls.Orientation"/> value that specifies the <see cref="DockableToolBarOptionsButton"/> orientation.
    /// The default is <b>Horizontal</b>.
    /// </returns>
    public Orientation Orientation {
      get => (Orientation)this.GetValue(OrientationProperty);
      set => this.SetValue(OrientationProperty, value);
    }

    /// <summary>
    /// Updates the popup placement.
    /// </summary>
    protected override void UpdatePopupPlacement() {
      var owner = this.Owner;
      var popup = this.Popup;

      // A horizontal toolbar opens the menu below the bar and a vertical one opens it to the
      // right. Without an owner or a popup, the placement set by the base class stays as it is.
      if ((owner != null) && (popup != null))
        popup.Placement = (owner.Orientation == Orientation.Horizontal ? PlacementMode.Bottom : PlacementMode.Right);
    }
  }
}
