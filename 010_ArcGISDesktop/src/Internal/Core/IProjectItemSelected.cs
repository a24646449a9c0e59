namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Callback to notify the ProjectItem that it has been (un)selected.
  /// </summary>
  /// <remarks>This seems more efficient than using the selection change event.</remarks>
  public interface IProjectItemSelected
  {
    /// <summary>
    /// Called in pairs when the item gains or loses selection.
    /// </summary>
    void Selected();
    void Unselected();
  }
}
