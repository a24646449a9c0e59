using System.Windows;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using System.Windows.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
  /// <summary>
  /// Represents the button used to customize the <see cref="RibbonQuickAccessToolBar"/> displayed within a <see cref="Ribbon"/> control.
  /// </summary>
  [System.ComponentModel.ToolboxItem(false)]
  public class RibbonQuickAccessToolBarCustomizeButton : BarPopupButtonBase, ISupportsCoerceKeyTipText {

    #region Public Constructors

    /// <summary>
    /// Initializes the <see cref="RibbonQuickAccessToolBarCustomizeButton"/> type.
    /// </summary>
    static RibbonQuickAccessToolBarCustomizeButton() {
      // Override metadata
      BarControlService.IsInRibbonQuickAccessToolBarProperty.OverrideMetadata(typeof(RibbonQuickAccessToolBarCustomizeButton), new FrameworkPropertyMetadata(true));

      // Configure ScreenTip properties
      ScreenTipService.ConfigureScreenTipProperties<RibbonQuickAccessToolBarCustomizeButton>();
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonQuickAccessToolBarCustomizeButton"/> class.
    /// </summary>
    public RibbonQuickAccessToolBarCustomizeButton() {
      // Makes theming find the style keyed to this type.
      this.DefaultStyleKey = typeof(RibbonQuickAccessToolBarCustomizeButton);
    }
    #endregion

    // Implementation
    
    #region Private Properties
    
    /// <summary>
    /// Gets the owning ribbon.
    /// </summary>
    private Ribbon Ribbon {
      get { return BarControlService.GetRootBarControl(this) as Ribbon; }
    }
    #endregion

    #region Protected Methods

    /// <summary>
    /// Returns an <see cref="T:System.Windows.Automation.Peers.AutomationPeer" /> for use by the automation infrastructure.
    /// </summary>
    /// <returns>The class-specific subclass of <see cref="T:System.Windows.Automation.Peers.AutomationPeer" />.</returns>
    protected override AutomationPeer OnCreateAutomationPeer() {
      return new RibbonQuickAccessToolBarCustomizeButtonAutomationPeer(this);
    }
    
    /// <summary>
    /// Raised before <see cref="BarPopupButtonBase.HasOpenPopup"/> becomes <c>true</c>.
    /// </summary>
    /// <param name="e">A <see cref="CancelRoutedEventArgs"/> that contains the event data.</param>
    protected override void OnPopupOpening(CancelRoutedEventArgs e) {
      base.OnPopupOpening(e);
      // The customize menu is built only if opening was not cancelled and a Ribbon is found.
      if (!(e?.Handled == true))
        this.Ribbon?.InitializeQuickAccessToolBarCustomizeButtonMenu(this);
    }
    
    /// <summary>
    /// Raised when the <see cref="KeyTip"/> is opening.
    /// </summary>
    /// <param name="e">A <see cref="KeyTipOpeningEventArgs"/> that contains the event data.</param>
    protected override void OnKeyTipOpening(KeyTipOpeningEventArgs e) {
      if (e.OriginalSource == this) {
        // Only make visible if the customize properties are set
        e.IsVisible = (this.IsEnabled && this.Ribbon?.QuickAccessToolBar?.IsCustomizeButtonVisible == true);
      }
    }
    #endregion
  }
}
