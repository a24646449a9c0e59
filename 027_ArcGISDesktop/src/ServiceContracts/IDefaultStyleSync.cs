/*
 * Declares notifications that one default symbol, style or text has changed, one method per kind,
 * each receiving the new value as a single BSTR. These seventeen kinds match the setters of
 * IDefaultSymbolService, except the cruising altitude diagram and aviation vertical scale bar
 * styles, which only the service covers. As an IUnknown-based COM interface, the method order is
 * the vtable layout.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts;

/// <summary>
/// This interface is not supposed to be used by user code.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("FCF1CC28-0815-4577-B0D8-DB03A4CCF134")]
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IDefaultStyleSync
{
    void OnDefaultPolygonSymbolChanged([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);
    void OnDefaultLineSymbolChanged([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);
    void OnDefaultPointSymbolChanged([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);
    void OnDefaultTextSymbolChanged([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);
    /// <summary>
    /// The only notification whose string is the text itself rather than serialized symbol or style
    /// XML.
    /// </summary>
    void OnDefaultTextChanged([In, MarshalAs(UnmanagedType.BStr)] string text);
    void OnDefaultFrameBorderSymbolChanged([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);
    void OnDefaultNorthArrowStyleChanged([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);
    void OnDefaultScaleBarStyleChanged([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);
    void OnDefaultLegendStyleChanged([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);
    void OnDefaultTableFrameStyleChanged([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);
    void OnDefaultMapGridStyleChanged([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);
    void OnDefaultMeterReferenceGuideStyleChanged([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);
    void OnDefaultElevationGuideBarStyleChanged([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);
    void OnDefaultSlopeGuideStyleChanged([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);
    void OnDefaultProductFeatureGuideStyleChanged([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);
    void OnDefaultProductGridStreetIndexStyleChanged([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);
    void OnDefaultGlossaryTableStyleChanged([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);
}
