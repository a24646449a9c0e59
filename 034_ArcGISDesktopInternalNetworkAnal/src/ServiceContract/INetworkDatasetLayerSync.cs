#pragma warning disable 108

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Callback raised when a network dataset layer's renderers change; rendererXmls carries the new
  /// renderers.
  /// </summary>
  [ComImport]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  [Guid("5E9E22AF-E453-4972-9D37-4D5598A7C8F8")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface INetworkDatasetLayerSync
  {
    void OnLayerRenderersChanged(int repositoryID, int layerID, string layerPath, [In] string[] rendererXmls);
  }
}
