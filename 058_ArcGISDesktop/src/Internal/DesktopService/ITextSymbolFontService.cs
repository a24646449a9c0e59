using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// The engine's fonts for text symbols: the font families of the machine, the axes of a variable
  /// font, and the default font of new text symbols.
  /// </summary>
  [ComImport]
  [Guid("3E6B1F2C-8D4A-4B7E-9C25-6F0A1D3B8E47")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  interface ITextSymbolFontService
  {
    /// <summary>Four entries a family: its name, its font type, one unused entry and its style names (comma separated).</summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    object[] QueryAvailableFontsInCIMFormat();

    /// <summary>The axes of the families' variable fonts; the out arrays are parallel, one entry an axis.</summary>
    void QueryVariableFontAxisInfo(
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] familyNames,
      FontType[] fontTypes,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] tagNames,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] labelNames,
      out double[] defaultValues, out double[] lowerBounds, out double[] upperBounds, out bool[] hiddens);

    void QueryDefaultFont([MarshalAs(UnmanagedType.BStr)] out string fontFamilyName, [MarshalAs(UnmanagedType.BStr)] out string fontStyleName);

    /// <summary>The variations are the axis tags and their values, parallel arrays.</summary>
    void SetDefaultFont([MarshalAs(UnmanagedType.BStr)] string fontFamilyName, [MarshalAs(UnmanagedType.BStr)] string fontStyleName, FontType fontType,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] variationTagNames, double[] variationValues);
  }
}
