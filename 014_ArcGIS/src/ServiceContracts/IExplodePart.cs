/*
 * Declares a COM interface naming one feature by layer and 64-bit ID, with a part location
 * returned as a native pointer.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

#nullable enable
namespace ServiceContracts
{
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("04B43A96-411A-4908-BE34-D92DA9E8AF0B")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IExplodePart
  {
    int LayerID();

    long FeatureID();

    nint PartLocation();
  }
}
