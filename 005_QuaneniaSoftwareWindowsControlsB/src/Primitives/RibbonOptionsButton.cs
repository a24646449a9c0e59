using System.Windows;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using System.Windows.Automation.Peers;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
  /// <summary>
  /// Represents a button used in <see cref="Ribbon"/> controls to access the options.
  /// </summary>
  [System.ComponentModel.ToolboxItem(false)]
  public class RibbonOptionsButton : BarPopupButtonBase, ISupportsCoerceKeyTipText {

    #region Public Static Read-Only Fields

    /// <summary>
    /// Identifies the <c>UserInterfaceDensity</c> dependency property.
    /// </summary>
    public static readonly DependencyProperty UserInterfaceDensityProperty;
    #endregion

    #region Public Constructors

    /// <summary>
    /// Initializes the <see cref="RibbonOptionsButton"/> type.
    /// </summary>
    static RibbonOptionsButton() {
      // Register properties
      RibbonOptionsButton.UserInterfaceDensityProperty = ThemeProperties.UserInterfaceDensityProperty.AddOwner(typeof(RibbonOptionsButton), new FrameworkPropertyMetadata(UserInterfaceDensity.Normal));

      // Configure ScreenTip properties
      ScreenTipService.ConfigureScreenTipProperties<RibbonOptionsButton>();
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonOptionsButton"/> class.
    /// </summary>
    public RibbonOptionsButton() {
      // Makes theming find the style keyed to this type and not the base button's style.
      this.DefaultStyleKey = typeof(RibbonOptionsButton);
    }
    #endregion

    // Implementation
    
    #region Private Properties
    
    /// <summary>
    /// Gets the owning ribbon.
    /// </summary>
    private Ribbon Ribbon {
      // Null when this button is not under a Ribbon; the popup handler then does nothing.
      get { return BarControlService.GetRootBarControl(this) as Ribbon; }
    }
    #endregion

    #region Public Properties
    
    /// <summary>
    /// Gets or sets the <see cref="UserInterfaceDensity"/>.
    /// </summary>
    /// <value>The <see cref="UserInterfaceDensity"/>.</value>
    public UserInterfaceDensity UserInterfaceDensity {
      get { return (UserInterfaceDensity)this.GetValue(RibbonOptionsButton.UserInterfaceDensityProperty); }
      set { this.SetValue(RibbonOptionsButton.UserInterfaceDensityProperty, value); }
    }
    #endregion

    #region Protected Methods

    /// <summary>
    /// Returns an <see cref="AutomationPeer"/> for use by the automation infrastructure.
    /// </summary>
    /// <returns>The class-specific <see cref="AutomationPeer"/> subclass to return.</returns>
    protected override AutomationPeer OnCreateAutomationPeer() {
      return new RibbonOptionsButtonAutomationPeer(this);
    }
    
    /// <summary>
    /// Raised when the <see cref="KeyTip"/> is opening.
    /// </summary>
    /// <param name="e">A <see cref="KeyTipOpeningEventArgs"/> that contains the event data.</param>
    protected override void OnKeyTipOpening(KeyTipOpeningEventArgs e) {
      // Only this button's own key tip is moved below it; key tips coming from descendants keep
      // their position.
      if (e.OriginalSource == this)
        e.VerticalAlignment = KeyTipVerticalAlignment.KeyTipTopAtTargetBottom;
    }
    
    /// <summary>
    /// Raised before <see cref="BarPopupButtonBase.HasOpenPopup"/> becomes <c>true</c>.
    /// </summary>
    /// <param name="e">A <see cref="CancelRoutedEventArgs"/> that contains the event data.</param>
    protected override void OnPopupOpening(CancelRoutedEventArgs e) {
      base.OnPopupOpening(e);
      // Builds the menu only when the opening was not cancelled, and does so after the base
      // handler has had its say.
      if (!(e?.Handled == true))
        this.Ribbon?.InitializeOptionsButtonMenu(this);
    }
    #endregion
  }
}
