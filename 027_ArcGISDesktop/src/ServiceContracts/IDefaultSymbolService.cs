/*
 * Declares nineteen getter and setter pairs for default symbols and styles. Each value is
 * exchanged as one BSTR: serialized XML for the symbols and styles, plain text for the default
 * text. Get and Set alternate in the declaration, and because this is an IUnknown-based COM
 * interface, that exact interleaving is the vtable order the native object must expose.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts;

/// <summary>
/// This interface is not supposed to be used by user code.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("94AF9611-6068-4723-89BD-124FA4C199A6")]
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IDefaultSymbolService
{
    /// <summary>
    /// The return value arrives as a BSTR marshaled into a managed string; nothing in this
    /// interface parses the XML, which passes through as text.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultPolygonSymbol();
    void SetDefaultPolygonSymbol([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultLineSymbol();
    void SetDefaultLineSymbol([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultPointSymbol();
    void SetDefaultPointSymbol([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultTextSymbol();
    void SetDefaultTextSymbol([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    /// <summary>
    /// This pair carries a plain string rather than XML, and its setter names the argument text
    /// instead of symXML.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultText();
    void SetDefaultText([In, MarshalAs(UnmanagedType.BStr)] string text);
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultFrameBorderSymbol();
    void SetDefaultFrameBorderSymbol([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultNorthArrowStyle();
    void SetDefaultNorthArrowStyle([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultScaleBarStyle();
    void SetDefaultScaleBarStyle([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultLegendStyle();
    void SetDefaultLegendStyle([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultTableFrameStyle();
    void SetDefaultTableFrameStyle([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultMapGridStyle();
    void SetDefaultMapGridStyle([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultMeterReferenceGuideStyle();
    void SetDefaultMeterReferenceGuideStyle([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultElevationGuideBarStyle();
    void SetDefaultElevationGuideBarStyle([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultSlopeGuideStyle();
    void SetDefaultSlopeGuideStyle([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    /// <summary>
    /// This pair and the next have no change notification in IDefaultStyleSync, which covers the
    /// other seventeen kinds.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultCruisingAltitudeDiagramStyle();
    void SetDefaultCruisingAltitudeDiagramStyle([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultAviationVerticalScaleBarStyle();
    void SetDefaultAviationVerticalScaleBarStyle([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultProductFeatureGuideStyle();
    void SetDefaultProductFeatureGuideStyle([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultProductGridStreetIndexStyle();
    void SetDefaultProductGridStreetIndexStyle([In, MarshalAs(UnmanagedType.BStr)] string symXML);
    [return: MarshalAs(UnmanagedType.BStr)] string GetDefaultGlossaryTableStyle();
    void SetDefaultGlossaryTableStyle([In, MarshalAs(UnmanagedType.BStr)] string symXML);
}
