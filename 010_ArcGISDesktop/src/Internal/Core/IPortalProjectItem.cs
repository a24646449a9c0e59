namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Funtions for implementing PortalItems in other project API
  /// </summary>
  public interface IPortalProjectItem
  {
    /// <summary>
    /// Hooks a portal item uses in other project APIs when it is pulled or deleted.
    /// </summary>
    void OnPull();
    void Delete();
  }
}
