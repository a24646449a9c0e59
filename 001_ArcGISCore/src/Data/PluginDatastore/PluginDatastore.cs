using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.PluginDatastore
{
  /// <summary>
  /// A data store read through a plug-in data source: the plug-in named by its identifier opens the
  /// data source's path and serves its tables.
  /// </summary>
  public sealed class PluginDatastore : Datastore
  {
    private readonly PluginDatasourceConnectionPath _connectionPath;

    public PluginDatastore(PluginDatasourceConnectionPath connectionPath) : base(Open(connectionPath))
    {
      _connectionPath = connectionPath;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal PluginDatastore(IntPtr workspaceHandle) : base(workspaceHandle)
    {
    }

    private static IntPtr Open(PluginDatasourceConnectionPath connectionPath)
    {
      if (connectionPath == null)
        throw new ArgumentNullException(nameof(connectionPath));
      Uri path = connectionPath.DatasourcePath;
      try
      {
        IntPtr handle = Interop.PluginDatastore.PluginDatastore_Open(connectionPath.PluginIdentifier, path.IsAbsoluteUri ? path.LocalPath : path.OriginalString);
        if (handle == IntPtr.Zero)
          throw new GeodatabaseNotFoundOrOpenedException();
        return handle;
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>The plug-in's identifier and the path of the data source.</summary>
    public override Connector GetConnector()
    {
      ValidateCall();
      if (_connectionPath != null)
        return _connectionPath;
      try
      {
        return new PluginDatasourceConnectionPath(Interop.PluginDatastore.PluginDatastore_GetPluginIdentifier(Handle),
          new Uri(Interop.Geodatabase.Geodatabase_GetPath(Handle), UriKind.RelativeOrAbsolute));
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>Opens a table of the data source by name: a feature class where the table has a shape.</summary>
    public Table OpenTable(string name)
    {
      ValidateCall();
      try
      {
        IntPtr tableHandle = Interop.Geodatabase.Geodatabase_GetTable(Handle, name, out bool isFeatureClass, out Guid _);
        return GeodatabaseUtil.CreateTableWrapper(tableHandle, isFeatureClass, this);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
  }

  /// <summary>
  /// Where a plug-in data store is: the identifier of the plug-in that reads it and the path of its data source.
  /// </summary>
  public sealed class PluginDatasourceConnectionPath : Connector
  {
    public PluginDatasourceConnectionPath(string pluginIdentifier, Uri datasourcePath)
    {
      PluginIdentifier = pluginIdentifier ?? throw new ArgumentNullException(nameof(pluginIdentifier));
      DatasourcePath = datasourcePath ?? throw new ArgumentNullException(nameof(datasourcePath));
    }

    /// <summary>The identifier of the plug-in data source.</summary>
    public string PluginIdentifier { get; }

    /// <summary>The path of the data source.</summary>
    public Uri DatasourcePath { get; }
  }
}
