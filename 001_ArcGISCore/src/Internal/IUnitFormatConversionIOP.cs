/*
 * Declares the COM contract for converting a direction value from one type and unit pair to
 * another, with the input and output each being either a double or a string.
 */
#nullable disable
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Members bind by vtable slot in declaration order, so reordering or inserting a method here
  /// shifts every later call; the Guid must stay equal to the native interface ID.
  /// </summary>
  [ComImport]
  [Guid("d32f1985-1b9d-4c0a-a64e-52fdc279521b")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  //The type 'ArcGIS.Core.Internal.IUnitFormatConversionIOP' has been marked as `EditorBrowsableState.Never` and as such should not be used by the user.
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IUnitFormatConversionIOP
  {
    double ConvertDoubleToDouble(double valueIn,
      int directionTypeIn, int directionUnitIn,
      int directionTypeOut, int directionUnitOut);

    double ConvertStringToDouble(string valueIn,
      int directionTypeIn, int directionUnitIn,
      int directionTypeOut, int directionUnitOut);

    string ConvertDoubleToString(double valueIn, int precision,
      int directionTypeIn, int directionUnitIn,
      int directionTypeOut, int directionUnitOut);

    string ConvertStringToString(string valueIn, int precision,
      int directionTypeIn, int directionUnitIn,
      int directionTypeOut, int directionUnitOut);
  }
}
