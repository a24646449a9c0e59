namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// A window of the application's frame: a pane or a dock pane. The last one activated is the
  /// application's active window (FrameworkApplication.ActiveWindow).
  /// </summary>
  public interface IFrameworkWindow
  {
    /// <summary>Brings the window to the front and makes it the active window.</summary>
    void Activate();
  }
}
