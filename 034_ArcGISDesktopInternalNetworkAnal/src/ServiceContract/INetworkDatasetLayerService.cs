#pragma warning disable 108

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Layer service addressed by map and layer paths. Its Guid and method order must match the
  /// native vtable.
  /// </summary>
  [ComImport]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  [Guid("12D669CD-9B01-4CF7-B07E-A7362655CC95")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface INetworkDatasetLayerService
  {

    /// <summary>
    /// Returns one travel mode context string per input layer path, in the same order.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)]
    string[] QuerySymbologyTravelModeContexts(int projectID,string mapPath, string[] layerPaths);

    [return: MarshalAs(UnmanagedType.BStr)]
    string QuerySymbologyTravelModeContext(int projectID, string mapPath, string layerPath);

    void SetSymbologyTravelModeContext(int projectID, string mapPath, string layerPath, string travelModeContextXml);

    void SetSymbologyAreRestrictionStatusRenderersClassifiedByPreferenceLevel(int projectID, string mapPath, string layerPath, [MarshalAs(UnmanagedType.I1)] bool updatedToggleValue);

    /// <summary>
    /// Returns a string describing the renderer after the type change has been applied.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string SetRendererTypeOfNetworkDatasetLayerRendererTarget([In] int projectID, string mapPath, string layerPath, int rendererTargetIndex, string rendererType);

    /// <summary>
    /// Legend edits identify their target by a group index and a class index within that group.
    /// </summary>
    void ReplaceRendererOfNetworkDatasetLayerRendererTarget([In] int repositoryID, string mapPath, string layerPath, [In] int rendererTargetIndex, string rendererXml);

    void UpdateNetworkDatasetLayerLegendClassSymbol([In] int repositoryID, string mapPath, string layerPath, [In] int legendGroupIndex, [In] int legendClassIndex, string symbolXml);

    void UpdateNetworkDatasetLayerLegendClassLabel([In] int repositoryID, string mapPath, string layerPath, [In] int legendGroupIndex, int legendClassIndex, string label);

    void UpdateNetworkDatasetLayerLegendClassDescription(int repositoryID, string mapPath, string layerPath, [In] int legendGroupIndex, [In] int legendClassIndex, string description);
  }
}
