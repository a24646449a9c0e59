#pragma warning disable 108

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Callback interface through which the native side reports solver property changes for the given
  /// layers.
  /// </summary>
  [ComImport]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  [Guid("93381BDA-F5DB-4404-B215-0AA4EBB630F1")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface INetworkAnalysisTransportationServiceSync
  {
    /// <summary>
    /// layerIDs comes after the property type here, unlike the setter methods on the service
    /// interface.
    /// </summary>
    void OnUpdatedSolverProperties(int projectID, int mapID,  NAPropertyType naPropertyType, int[] layerIDs);
  }
}
