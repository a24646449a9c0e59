/*
 * Declares a COM interface that returns a native geometry pointer, reports Z/M/ID flags and
 * accepts per-part coordinates as parallel arrays.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("FDCC214E-E2B6-4799-B4FC-052D4B8126A2")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IFeatureGetDataInterop
  {
    nint GetGeometry();

    /// <summary>
    /// The ref parameters let the callee write all three flags into the caller's variables.
    /// </summary>
    void GetAttributes(ref bool pZAware, ref bool pMAware, ref bool pIdAware);

    void SetData(int getID, int partID, int count, double[] xs, double[] ys, double[] zs, double[] ms, int[] ids);
  }
}
