namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Used for computing drop target positions in a list
  /// </summary>
  public interface IDropTarget
  {
    /// <summary>
    /// Called while dragging, before OnDrop, for the same target.
    /// </summary>
    void OnDragOver(DropInfo dropInfo);
    void OnDrop(DropInfo dropInfo);
  }
}
