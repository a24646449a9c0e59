namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// see also binding modification in PaneTemplateSelector.cs 
  /// </summary>
  public enum ProjectItemSortOrder
  {
    /// <summary>
    /// None leaves items in their default order.
    /// </summary>
    None,
    DisplayNameAscending,
    DisplayNameDescending,
    LastModifiedTimeAscending,
    LastModifiedTimeDescending,
    Name
  }
}
