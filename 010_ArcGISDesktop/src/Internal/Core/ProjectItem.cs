/*
 * Base project item that passes its construction inputs to Item, reports its name, type and path
 * with empty data, and offers empty hooks for being added to or removed from a project.
 */
namespace ArcGIS.Desktop.Internal.Core
{
  public class ProjectItem : Desktop.Core.Item, Desktop.Core.IProjectItem
  {
    protected ProjectItem()
      : base() 
    { }

    protected ProjectItem(string name, string path, string type) 
      : base(name, path, type) 
    { }

    protected ProjectItem(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv) 
      : base(iiv) 
    { }

    /// <summary>
    /// Data is always empty here; an override can fill it.
    /// </summary>
    public virtual Desktop.Core.ProjectItemInfo GetInfo()
    {
      return new Desktop.Core.ProjectItemInfo()
      {
        Name = Name,
        Type = Type,
        Path = Path,
        Data = string.Empty,
      };      
    }

    /// <summary>
    /// Both hooks do nothing by default.
    /// </summary>
    public virtual void OnAddToProject() 
    { }
    public virtual void OnRemoveFromProject() 
    { }
  }
}
