using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Catalog
{
  /// <summary>
  /// A server that the project connects to (its "ServerConnection" container holds it), with the connection
  /// read from its connection file.
  /// </summary>
  public sealed class ServerConnectionProjectItem : ProjectItem, IProjectItemEdit
  {
    internal const string ContainerTypeName = "ServerConnection";

    internal ServerConnectionProjectItem(ItemInfoValue iiv, CIMProjectServerConnection serverConnection)
      : base(iiv)
    {
      ServerConnection = serverConnection;
      ContainerType = ContainerTypeName;
    }

    /// <summary>The connection (server URL, connection mode ...); null when the connection file could not be read.</summary>
    public CIMProjectServerConnection ServerConnection { get; }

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

    void IProjectItemEdit.SetPath(string path) => Path = path;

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
