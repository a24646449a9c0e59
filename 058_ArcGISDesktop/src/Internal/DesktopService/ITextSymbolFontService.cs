using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// The engine's text symbol font service: the fonts installed, the axes of variable fonts and
  /// the default font new text takes.
  /// </summary>
  [ComImport]
  [Guid("72DFAE72-AA36-4D5E-B42C-27117FC99645")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  interface ITextSymbolFontService
  {
    /// <summary>
    /// Four slots a font family: its name, its font type, an unused slot and its style names
    /// separated by commas.
    /// </summary>
    object[] QueryAvailableFontsInCIMFormat();

    /// <summary>The axes of the fonts (families and types in parallel), each axis's arrays in parallel.</summary>
    void QueryVariableFontAxisInfo(
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] familyNames,
      FontType[] fontTypes,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] tagNames,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] labelNames,
      out double[] defaultValues, out double[] lowerBounds, out double[] upperBounds, out bool[] hiddens);

    void QueryDefaultFont([MarshalAs(UnmanagedType.BStr)] out string familyName, [MarshalAs(UnmanagedType.BStr)] out string styleName);

    /// <summary>The variations' tags and values run in parallel.</summary>
    void SetDefaultFont([MarshalAs(UnmanagedType.BStr)] string familyName, [MarshalAs(UnmanagedType.BStr)] string styleName, FontType fontType,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] variationTagNames, double[] variationValues);
  }
}
