using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// A catalog item whose children are crawled from its item info as the catalog browses it (the files of a
  /// folder, the datasets of a database): the base of the file and connection items that add their own behaviour.
  /// </summary>
  public class ItemInfoCrawl : ItemInfo
  {
    public ItemInfoCrawl(ItemInfoValue iiv) : base(iiv)
    {
    }

    /// <summary>A folder above the item was renamed from one path to another; items that keep the path elsewhere follow it.</summary>
    protected internal virtual void OnFolderRename(string oldValue, string newValue)
    {
    }
  }

  /// <summary>
  /// A crawled item that is also a project item: saved in the project under its container's type.
  /// </summary>
  public class ProjectItemInfoCrawl : ItemInfoCrawl, IProjectItem
  {
    public ProjectItemInfoCrawl(ItemInfoValue iiv) : base(iiv)
    {
    }

    /// <summary>What the project saves of the item: its name, container type and path.</summary>
    public virtual ProjectItemInfo GetInfo()
    {
      return new ProjectItemInfo
      {
        Name = Name,
        Type = ContainerType,
        Path = Path,
        Data = string.Empty,
      };
    }

    public void SetName(string name) => Name = name;

    public void SetPath(string path)
    {
      Path = path;
      PhysicalPath = path;
    }

    public virtual void OnAddToProject()
    {
    }

    public virtual void OnRemoveFromProject()
    {
    }
  }
}
