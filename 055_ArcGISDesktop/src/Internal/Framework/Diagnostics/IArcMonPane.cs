namespace ArcGIS.Desktop.Internal.Framework.Diagnostics
{
  /// <summary>
  /// Implement this interface to provide new information panes in ArcMon.  ArcMon will discover
  /// new panes via reflection.
  /// </summary>
  public interface IArcMonPane
  {
    /// <summary>
    /// Called by ArcMon when the user creates a new tab based on the implemented pane.
    /// </summary>
    /// <returns></returns>
    System.Windows.FrameworkElement OnCreate();

    /// <summary>
    /// Called by ArcMon to alert the tab that it is or is no longer selected by the user.
    /// </summary>
    /// <param name="isActive">
    /// true when the tab has been selected, or false when it has been unselected
    /// </param>
    void OnActivateTab(bool isActive);

    /// <summary>
    /// Called by ArcMon when the tab based on the implemented pane has been closed.
    /// </summary>
    void OnDestroy();

    /// <summary>
    /// Called by ArcMon when the user chooses to refresh the pane.
    /// By default, this action is associated with the F5 key.
    /// </summary>
    void OnRefresh();
  }
}
