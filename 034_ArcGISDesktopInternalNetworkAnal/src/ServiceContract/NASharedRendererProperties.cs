/*
 * Carries shared renderer settings across COM: a dynamic symbology mode, plus two XML strings for
 * solver colors and a color ramp, each marshalled as a BSTR.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct NASharedRendererProperties
  {
    #region members for esriNetworkAnalysis.INASharedRendererProperties
    public NALayerDynamicSymbologyMode DynamicSymbologyMode;
    [MarshalAs(UnmanagedType.BStr)]
    public string SolverColorXML;
    [MarshalAs(UnmanagedType.BStr)]
    public string SolverColorRampXML;
    #endregion
  }
}
