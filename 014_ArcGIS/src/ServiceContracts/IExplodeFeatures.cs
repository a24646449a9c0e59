/*
 * Declares a COM interface giving one layer ID, an array of 64-bit feature IDs and a keep-original
 * flag.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

#nullable enable
namespace ServiceContracts
{
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("02AE8A35-82F5-4BAF-B4BB-E32A48E2C223")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IExplodeFeatures
  {
    int LayerID();

    long[] FeatureIDs();

    bool KeepOriginalFeature();
  }
}
