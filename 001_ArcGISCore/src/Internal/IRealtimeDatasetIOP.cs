/*
 * Exposes the streaming controls of a native realtime dataset through its handle: a type check,
 * starting and stopping the stream, the connection state, row expiration settings, a filter where
 * clause and two subscription calls.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  #region RealtimeDataset

  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("89833FA5-534F-41EA-9C74-BE85ABDA0E3D")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface IRealtimeDatasetIOP
  {
    /// <summary>
    /// Answers through two out values rather than a return value, so the datastore type is filled
    /// in by the same call as the yes-or-no answer.
    /// </summary>
    void RealtimeDataset_IsRealtimeDataset(IntPtr datasetHandle, out bool isRealtimeDataset, out ArcGIS.Core.Data.Realtime.RealtimeDatastoreType realtimeWorkspaceType);
    void RealtimeDataset_StartStreaming(IntPtr datasetHandle);
    void RealtimeDataset_StopStreaming(IntPtr datasetHandle);
    ArcGIS.Core.Data.Realtime.StreamingConnectionState RealtimeDataset_GetStreamingConnectionState(IntPtr datasetHandle);
    ArcGIS.Core.Data.Realtime.RowExpirationMethod RealtimeDataset_GetRowExpirationMethod(IntPtr datasetHandle);
    void RealtimeDataset_SetRowExpirationMethod(IntPtr datasetHandle, ArcGIS.Core.Data.Realtime.RowExpirationMethod expirationMethod);
    /// <summary>
    /// The count and age limits are unsigned 64-bit values, and the age setter names its argument
    /// in seconds.
    /// </summary>
    UInt64 RealtimeDataset_GetExpirationMaxCount(IntPtr datasetHandle);
    void RealtimeDataset_SetExpirationMaxCount(IntPtr datasetHandle, UInt64 maxCount);
    UInt64 RealtimeDataset_GetExpirationMaxAge(IntPtr datasetHandle);
    void RealtimeDataset_SetExpirationMaxAge(IntPtr datasetHandle, UInt64 maxAgeSeconds);
    string RealtimeDataset_GetFilterWhereClause(IntPtr datasetHandle);
    void RealtimeDataset_SetFilterWhereClause(IntPtr datasetHandle, string filterWhereClause);
    /// <summary>
    /// Both subscription calls take a table handle and a filter handle instead of the dataset
    /// handle used above, and return a new native handle.
    /// </summary>
    IntPtr RealtimeDataset_SearchAndSubscribe(IntPtr tableHandle, IntPtr filterHandle, bool useRecyclingCursor);
    IntPtr RealtimeDataset_Subscribe(IntPtr tableHandle, IntPtr filterHandle, bool useRecyclingCursor);
  }
  #endregion RealtimeDataset
}
