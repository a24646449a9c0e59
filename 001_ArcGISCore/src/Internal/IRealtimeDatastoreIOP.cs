/*
 * Opens and inspects native realtime datastores. Open takes the datastore type, a service URL, an
 * instance ID and credentials and returns a workspace handle, which the other four calls take as
 * their first argument.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  #region RealtimeDatastore

  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("1B6A5269-8194-40E6-BA30-4AD359C897B5")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface IRealtimeDatastoreIOP
  {
    IntPtr RealtimeDatastore_Open(ArcGIS.Core.Data.Realtime.RealtimeDatastoreType type, string serviceURL, string instanceID, string user, string password);
    /// <summary>
    /// The password given to Open is not among these out values; only the URL, instance ID and user
    /// come back.
    /// </summary>
    void RealtimeDatastore_GetConnectionProperties(IntPtr workspaceHandle, out string serviceURL, out string instanceID, out string user);
    void RealtimeDatastore_IsRealtimeWorkspace(IntPtr workspaceHandle, out bool isRealtimeWorkspace, out ArcGIS.Core.Data.Realtime.RealtimeDatastoreType realtimeWorkspaceType);
    IntPtr RealtimeDatastore_GetFilterSQLSyntax(IntPtr workspaceHandle);
    string[] RealtimeDatastore_GetTableNames(IntPtr workspaceHandle);
  }
  #endregion RealtimeDatastore
}
