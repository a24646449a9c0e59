/*
 * Asynchronous helpers that design view contents use for data access. They inspect tables through
 * a data connection and convert between data, workspace and item connections. They also query
 * workspace details with an optional Progressor, read domains, fields and version info, and start
 * tasks without awaiting them.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Containers
{
  /// <summary>
  /// Certain main-thread QueuedTask functionality was consolidated here for use by all Design View contents.
  /// </summary>
  internal interface IDesignViewUtil
  {
    #region DesignView

    Task<bool> IsTableEmptyAsync(CIMDataConnection connection);

    Task<bool> IsTableReadOnlyAsync(CIMDataConnection connection);

    Task<string> QueryFeatureClassLengthAreaFieldNameAsync(CIMDataConnection connection);

    Task<CIMDataConnection> GetRasterTableConnectionAsync(BasicRasterLayer rLayer);

    Task<string> GetWorkspacePathFromWorkspaceConnectionAsync(CIMWorkspaceConnection connection);

    Task<CIMWorkspaceConnection> GetWorkspaceConnectionFromDataConnectionAsync(CIMDataConnection dataConnection);

    Task<CIMWorkspaceConnection> GetWorkspaceConnectionFromItemInfoAsync(ItemInfoValue itemInfo);

    /// <summary>
    /// These workspace queries take a Progressor that the caller provides for reporting progress
    /// during the query.
    /// </summary>
    Task<string> QueryWorkspaceFromWorkspaceConnectionAsync(CIMWorkspaceConnection wkspConnection, Progressor progressor);

    Task<INativePropertySet> QueryWorkspaceConnectionPropertiesAsync(CIMWorkspaceConnection wkspConnection, Progressor progressor);

    Task<List<string>> QueryWorkspaceKeywordsAsync(CIMWorkspaceConnection wkspConnection, Progressor progressor);

    /// <summary>
    /// The tuple carries a string and two booleans, which callers read by position as Item1, Item2
    /// and Item3.
    /// </summary>
    Task<System.Tuple<string, bool, bool>> QueryWorkspaceConnectedUserAsync(CIMWorkspaceConnection wkspConnection, Progressor progressor);

    Task<string> QueryWorkspaceConnectionDBMSAsync(CIMWorkspaceConnection wkspConnection, Progressor progressor);

    Task<Domain[]> GetWorkspaceDomainsFromConnectionAsync(CIMWorkspaceConnection connection);

    /// <summary>
    /// The three FromSource methods accept an untyped object, so any kind of source item can be
    /// passed without a cast at the call site.
    /// </summary>
    Task<string> GetGPTablePathFromSource(object sourceItem);

    Task<CIMDataConnection> GetDataConnectionFromSource(object sourceItem);

    Task<CIMWorkspaceConnection> GetWorkspaceConnectionFromSource(object sourceItem);

    Task<Field> ReadFieldAsync(CIMDataConnection connection, string fieldName);

    /// <summary>
    /// Unlike the Task-returning members above, this method and GetPrimaryConnection are
    /// synchronous and return the connection directly.
    /// </summary>
    CIMWorkspaceConnection CreateWorkspaceConnection(CIMDataConnection sourceConnection);

    CIMDataConnection GetPrimaryConnection(CIMDataConnection connection);

    /// <summary>
    /// The progressor parameter is optional and defaults to null, so callers may omit it.
    /// </summary>
    Task<IVersionInfoInterop[]> GetVersionInfoInterops(
        CIMWorkspaceConnection cIMWorkspaceConnection,
        Progressor progressor = null);

    Task<IVersionInfoInterop> GetDefaultVersionInfoInterop(CIMWorkspaceConnection cIMWorkspaceConnection);

    #endregion DesignView

    /// <summary>
    /// Non await-able task invoking
    /// </summary>
    void NonAwaitCall(Func<Task> function);

    /// <summary>
    /// Non await-able task invoking
    /// </summary>
    void NonAwaitCall(Task task);
  }
}
