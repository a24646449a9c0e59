/*
 * Declares a COM interface whose one method takes a map member ID and returns an IFieldValuesEdit
 * object.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

#nullable enable
namespace ServiceContracts
{
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("F5681646-7A3C-4F24-AC44-3A3969B3BD43")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IFeatureDetails
  {
    IFieldValuesEdit AddFeature(int mapMemberId);
  }
}
