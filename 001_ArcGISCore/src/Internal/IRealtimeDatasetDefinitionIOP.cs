/*
 * Reads the realtime properties of a native dataset definition through its handle: the track ID
 * field name, the track type and the supported filter field names. The names arrive as a string
 * array, carried by default COM marshaling as a SAFEARRAY of BSTR.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  #region RealtimeDatasetDefinition

  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("7DFC658E-6D8C-4CB2-802A-EB585A8C6D6D")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface IRealtimeDatasetDefinitionIOP
  {
    string RealtimeDatasetDefinition_GetTrackIDField(IntPtr datasetDefinitionHandle);
    ArcGIS.Core.Data.TrackType RealtimeDatasetDefinition_GetTrackType(IntPtr datasetDefinitionHandle);
    string[] RealtimeDatasetDefinition_GetSupportedFilterFields(IntPtr datasetDefinitionHandle);
  }




  #endregion RealtimeDatasetDefinition
}
