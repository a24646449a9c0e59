/*
 * Carries the route solver's stop reorder choice across COM; a defaulted struct holds Undefined
 * (0), which is distinct from None (1).
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  internal enum NARouteStopReorderType
  {
    Undefined = 0,
    None = 1,
    All = 2,
    AllButFirstAndLast = 3,
    AllButFirst = 4,
    AllButLast = 5
  }

  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct NARouteProperties
  {
    #region members for esriNetworkAnalysis.INARouteProperties

    public NARouteStopReorderType StopReorderType;
    #endregion
  }
}
