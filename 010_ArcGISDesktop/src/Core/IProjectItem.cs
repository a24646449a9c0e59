namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interface definition for interacting with a Project Item
  /// </summary>
  public interface IProjectItem
  {
    /// <summary>
    /// Returns the information about the Project Item
    /// </summary>
    /// <returns>Item Information</returns>
    /// <remarks>DataStore, LocalPath, Path</remarks>
    ProjectItemInfo GetInfo();

    /// <summary>
    /// Both hooks take no arguments and return nothing, so any state they need comes from the item
    /// itself.
    /// </summary>
    void OnAddToProject();

    void OnRemoveFromProject();
  }
}
