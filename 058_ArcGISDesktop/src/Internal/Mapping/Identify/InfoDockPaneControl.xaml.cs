/*
 * Provides the dock pane popup control, which reuses the shared info window base and only
 * redirects its splitter orientation and ratios to the PopupMain saved settings, so this layout
 * persists separately from the base's PopupAlt settings.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  /// <summary>
  /// the main control for Popup within the DockPane
  /// </summary>
  public class InfoDockPaneControl : InfoWindowControlBase
  {
    public InfoDockPaneControl()
    {
    }

    #region overrides
    /// <summary>
    /// The base constructor reads these overrides before this constructor body runs, so they must
    /// depend only on saved settings and not on fields of this class.
    /// </summary>
    protected override double SplitVerticalRatio
    {
      get { return Properties.Settings.Default.PopupMainSplitVerticalRatio; }
      set { Properties.Settings.Default.PopupMainSplitVerticalRatio = value; }
    }

    protected override double SplitHorizontalRatio
    {
      get { return Properties.Settings.Default.PopupMainSplitHorizontalRatio; }
      set { Properties.Settings.Default.PopupMainSplitHorizontalRatio = value; }
    }

    protected override bool SplitVertically
    {
      get { return Properties.Settings.Default.PopupMainSplitVertically; }
      set { Properties.Settings.Default.PopupMainSplitVertically = value; }
    }
    #endregion

    #region interogating functionality
    /// <summary>
    /// Borwser control for the currently selected feature
    /// </summary>
    public InfoBrowserControl BrowserControl => _browserCtrl;
    #endregion
  }
}
