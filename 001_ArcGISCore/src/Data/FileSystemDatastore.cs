using System;
using System.ComponentModel;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// A folder of data files of one kind: shapefiles, rasters, CAD drawings, TINs or LAS datasets.
  /// </summary>
  public sealed partial class FileSystemDatastore : Datastore
  {
    private readonly FileSystemDatastoreType _type;

    /// <summary>Opens the folder of the connection path as a data store of its kind.</summary>
    public FileSystemDatastore(FileSystemConnectionPath fileSystemConnectionPath)
      : this(Open(fileSystemConnectionPath), fileSystemConnectionPath.Type)
    {
    }

    private static IntPtr Open(FileSystemConnectionPath connectionPath)
    {
      if (connectionPath?.Path == null)
        throw new ArgumentNullException(nameof(connectionPath));
      string path = connectionPath.Path.IsAbsoluteUri ? connectionPath.Path.LocalPath : connectionPath.Path.OriginalString;
      try
      {
        var geodatabase = Interop.Geodatabase;
        IntPtr handle = connectionPath.Type switch
        {
          FileSystemDatastoreType.Raster => geodatabase.Geodatabase_OpenRasterWorkspace(path),
          FileSystemDatastoreType.Cad => geodatabase.Geodatabase_OpenCadWorkspace(path),
          FileSystemDatastoreType.Tin => geodatabase.Geodatabase_OpenTinWorkspace(path),
          FileSystemDatastoreType.LasDataset => geodatabase.Geodatabase_OpenLasDatasetWorkspace(path),
          _ => geodatabase.Geodatabase_OpenFromShapefile(path)
        };
        if (handle == IntPtr.Zero)
          throw new Exceptions.GeodatabaseNotFoundOrOpenedException();
        return handle;
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal FileSystemDatastore(IntPtr workspaceHandle, FileSystemDatastoreType type) : base(workspaceHandle)
    {
      _type = type;
    }

    public override Connector GetConnector()
    {
      ValidateCall();
      return new FileSystemConnectionPath(GetPath(), _type);
    }
  }

  /// <summary>The folder of a file system data store and the kind of files in it.</summary>
  public sealed class FileSystemConnectionPath : Connector
  {
    public FileSystemConnectionPath(Uri path, FileSystemDatastoreType type)
    {
      Path = path;
      Type = type;
    }

    public Uri Path { get; }
    public FileSystemDatastoreType Type { get; }
  }

  /// <summary>
  /// A database without geodatabase schema; its tables are read through queries.
  /// </summary>
  public sealed class Database : Datastore
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Database(IntPtr workspaceHandle) : base(workspaceHandle)
    {
    }

    public override Connector GetConnector()
    {
      ValidateCall();
      ConnectionInfo info = Interop.Geodatabase.Geodatabase_GetConnectionProperties(Handle);
      return new DatabaseConnectionProperties((EnterpriseDatabaseType)info.dbms)
      {
        Instance = info.instance,
        Database = info.database,
        User = info.user,
        Password = info.password,
        AuthenticationMode = (AuthenticationMode)info.authenticationMode,
        Version = info.version,
        Branch = info.branch,
        ProjectInstance = info.projectInstance
      };
    }

    /// <summary>Describes a SQL query, or a table by name, as a query layer of this database would read it.</summary>
    public QueryDescription GetQueryDescription(string queryStatement)
    {
      ValidateCall();
      try
      {
        return new QueryDescription(Interop.Database.Database_GetQueryDescription(Handle, queryStatement));
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
  }
}
