/*
 * Declares a COM interface for one operation's inputs: a layer, feature and part, cutter pointers
 * read by index, and untyped extra parameters.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

#nullable enable
namespace ServiceContracts
{
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("131CB2B9-84F5-42B2-9DAE-D3AF7F221CBB")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IExplodeAndDivide
  {
    int LayerID();

    long FeatureID();

    long PartIndex();

    int PolylineCuttersCount();

    /// <summary>
    /// Comes back as a native-sized pointer value, not a managed object.
    /// </summary>
    nint PolylineCutter(int index);

    object[] ParcelParameters();
  }
}
