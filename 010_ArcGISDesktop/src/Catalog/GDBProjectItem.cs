using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Catalog
{
  /// <summary>
  /// A database that the project connects to (its "GDB" container holds it): a file, mobile or enterprise
  /// geodatabase, a database connection or a SQLite database, told apart by its type ID.
  /// </summary>
  public class GDBProjectItem : ProjectItem, IProjectItemEdit
  {
    internal const string ContainerTypeName = "GDB";

    protected internal GDBProjectItem(ItemInfoValue iiv)
      : base(iiv)
    {
      IsContainer = true;
      ContainerType = ContainerTypeName;
    }

    internal GDBProjectItem(string name, string path)
      : this(new ItemInfoValue
      {
        name = name,
        title = name,
        catalogPath = path,
        physicalPath = path,
        typeID = GetTypeID(path),
        type = "Database"
      })
    {
    }

    /// <summary>The database's type ID by its path: a folder ending .gdb, a .geodatabase, a .sqlite or a .sde connection file.</summary>
    internal static string GetTypeID(string path)
    {
      switch (System.IO.Path.GetExtension(path ?? string.Empty).ToLowerInvariant())
      {
        case ".gdb":
          return "database_fgdb";
        case ".geodatabase":
          return "database_mgdb";
        case ".sqlite":
          return "database_sqlite";
        default:
          return "database_egdb";
      }
    }

    /// <summary>Whether the connection is to a cloud data warehouse; null until the connection has been read.</summary>
    public bool? IsCloudDataWarehouse { get; internal set; }

    /// <summary>A file, mobile or enterprise geodatabase.</summary>
    public bool IsGeodatabase() => TypeID == "database_fgdb" || TypeID == "database_mgdb" || TypeID == "database_egdb";

    public bool IsSqliteDatabase() => TypeID == "database_sqlite";

    private WorkspaceFactory GetWorkspaceFactory()
    {
      switch (TypeID)
      {
        case "database_fgdb":
          return WorkspaceFactory.FileGDB;
        case "database_mgdb":
        case "database_sqlite":
          return WorkspaceFactory.SQLite;
        default:
          return WorkspaceFactory.SDE;
      }
    }

    /// <summary>The connection that a layer or table of the database is made with.</summary>
    public CIMDataConnection GetDatConnection()
    {
      return new CIMStandardDataConnection
      {
        WorkspaceConnectionString = "DATABASE=" + Path,
        WorkspaceFactory = GetWorkspaceFactory()
      };
    }

    /// <summary>Opens the geodatabase (on the engine's thread); null for a SQLite database, which no geodatabase connection opens.</summary>
    public Datastore GetDatastore()
    {
      var uri = new Uri(Path);
      switch (TypeID)
      {
        case "database_fgdb":
          return new Geodatabase(new FileGeodatabaseConnectionPath(uri));
        case "database_mgdb":
          return new Geodatabase(new MobileGeodatabaseConnectionPath(uri));
        case "database_sqlite":
          return null;
        default:
          return new Geodatabase(new DatabaseConnectionFile(uri));
      }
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
