namespace ArcGIS.Desktop.Core
{
  internal partial class ProjectPaneVM
  {
    /// <summary>
    /// The container that the catalog view shows, the parent of the items selected in it (for example an
    /// investigation's queries folder); null when no container is shown.
    /// </summary>
    public Item CurrentParentItem => CurrentRoot?.ProjectItem;
  }
}
