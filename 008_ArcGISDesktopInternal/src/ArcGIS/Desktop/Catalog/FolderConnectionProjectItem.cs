using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Catalog
{
  /// <summary>
  /// A folder that the project connects to (its "FolderConnection" container holds it). Its children are the
  /// folder's files and folders, fetched from disk as the catalog browses it.
  /// </summary>
  public class FolderConnectionProjectItem : ProjectItem, IProjectItemEdit
  {
    internal const string ContainerTypeName = "FolderConnection";

    protected internal FolderConnectionProjectItem(ItemInfoValue iiv)
      : base(iiv)
    {
      IsContainer = true;
      ContainerType = ContainerTypeName;
    }

    internal FolderConnectionProjectItem(string name, string path)
      : this(new ItemInfoValue
      {
        name = name,
        title = name,
        catalogPath = path,
        physicalPath = path,
        typeID = "folder_general",
        type = "Folder"
      })
    {
    }

    /// <summary>Saved in the project under its container's type, so that the project opens it there again.</summary>
    public override ProjectItemInfo GetInfo()
    {
      return new ProjectItemInfo
      {
        Name = Name,
        Type = ContainerTypeName,
        Path = Path,
        Data = string.Empty,
      };
    }

    #region IProjectItemEdit

    void IProjectItemEdit.SetName(string newName) => Name = newName;

    void IProjectItemEdit.SetPath(string path)
    {
      Path = path;
      PhysicalPath = path;
    }

    void IProjectItemEdit.SetType(string type) => ContainerType = type;

    void IProjectItemEdit.SetDefault(bool isDefault) => IsDefault = isDefault;

    void IProjectItemEdit.SetInvalid(bool isInvalid) => IsInvalid = isInvalid;

    void IProjectItemEdit.SetSourceUri(string uri)
    {
    }

    void IProjectItemEdit.SetSourceModifiedTime(TimeInstant lastModifiedTime)
    {
    }

    #endregion
  }
}
