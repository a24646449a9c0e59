/*
 * Declares the COM calls through which layout elements are created, queried, inserted, updated,
 * deleted, grouped, ordered, styled, placed and selected. Most methods locate their target by a
 * project or repository id, then a container or layout path, then element names. Element data
 * crosses as XML strings, either BSTR or SAFEARRAY of BSTR, or as gp.ICIMPayload objects in
 * VT_DISPATCH arrays. Many calls take a map scale, which defaults to 0 where it is optional.
 * Method order is the vtable layout of this IUnknown-based interface, and many of these calls are
 * mirrored by IElementSync callbacks with matching parameters.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Core.CIM;

using gp = ArcGIS.Desktop.Internal.DesktopService;

namespace ServiceContracts;

/// <summary>
/// This interface is not supposed to be used by user code.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("22994A22-6306-48B4-A1FC-2EA69C190780")]
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IElementService
{
    // Returns an XML string representation of the newly created CIMElement
    [return: MarshalAs(UnmanagedType.BStr)]
    string CreateElement(
         [In] int projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In] LayoutElementType type
        , [In, MarshalAs(UnmanagedType.BStr)] string name
        , [In, MarshalAs(UnmanagedType.BStr)] string geometryXML
        , [In] double mapScale);

    // Returns XML version of a ShapeElementGraphic
    [return: MarshalAs(UnmanagedType.BStr)]
    string CreateShapeGraphic(
        [In] Int64 type
        , [In, MarshalAs(UnmanagedType.BStr)] string geometryXML
        , [In, MarshalAs(UnmanagedType.BStr)] string paramsXML);

    // Returns an XML string representation of the auto text element payload that was created
    [return: MarshalAs(UnmanagedType.BStr)]
    string CreateAutoTextElement(
         [In] Int32 repositoryID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In] Int32 viewerID
        , [In, MarshalAs(UnmanagedType.BStr)] string elementName
        , [In, MarshalAs(UnmanagedType.BStr)] string geometryXml
        , [In] bool useLabelPlacement
        , [In] bool useLabelSymbol
        , [In] double mapScale
        , [In, MarshalAs(UnmanagedType.BStr)] string extentXML);

    // Returns a payload of the inserted graphic
    gp.ICIMPayload CreateGraphicElement(
         [In] int projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In, MarshalAs(UnmanagedType.BStr)] string name
        , [In, MarshalAs(UnmanagedType.Interface)] gp.ICIMPayload graphicPayload
        , [In] double mapScale);

    // Returns LayoutElementType
    [return: MarshalAs(UnmanagedType.I4)]
    LayoutElementType GetElementType(
         [In] int repositoryID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.BStr)] string elementName);

    /// <summary>
    /// The answer comes back as a VARIANT_BOOL. The delete, update, flag, z-order, style and
    /// placement calls all address elements by name, so a unique name is what lets them reach
    /// exactly one element.
    /// </summary>
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool IsElementNameUnique(
         [In] int repositoryID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.BStr)] string elementName);

    /// <summary>
    /// Works on one map frame in the layout, using a NorthType and a calibrationAngle, and returns
    /// an 8-byte double (R8).
    /// </summary>
    [return: MarshalAs(UnmanagedType.R8)]
    double CalcNorthAngle(
         [In] int repositoryID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.BStr)] string mapFrameName
        , [In] NorthType type
        , [In] double calibrationAngle);

    /// <summary>
    /// The map is given twice, as a frame name in the layout and as its own mapPath, together with
    /// the auto camera settings as XML; the result comes back as a BSTR.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string CalcAutoCamera(
         [In] int repositoryID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.BStr)] string mapFrameName
        , [In, MarshalAs(UnmanagedType.BStr)] string mapPath
        , [In, MarshalAs(UnmanagedType.BStr)] string autoCameraXml);

    /// <summary>
    /// Returns payloads in a SAFEARRAY of VT_DISPATCH. C# writes optional values into each call
    /// site, so the native side always receives flags, SerializationFlags.complete when the caller
    /// omits it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH)]
    gp.ICIMPayload[] QueryElements(
        [In, MarshalAs(UnmanagedType.I4)] int repositoryID,
        [In, MarshalAs(UnmanagedType.BStr)] string layoutPath,
        [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames,
        [In, MarshalAs(UnmanagedType.I4)] SerializationFlags flags = SerializationFlags.complete);

    // Return XML version of all successfully inserted elements
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] InsertElements(
         [In] int projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH)]
            gp.ICIMPayload[] elementPayloads
        , [In, MarshalAs(UnmanagedType.BStr)] string groupElementName
        , [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
            int[] indices
        , [In] bool select = true
        , [In] double mapScale = 0);

    /// <summary>
    /// Unlike InsertElements, which takes full element payloads and index positions, this takes
    /// graphic payloads with proposedNames and a separate customPropertiesPayloads array. Each
    /// SAFEARRAY carries its own count. select defaults to true and mapScale to 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] InsertGraphics(
         [In] int projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH)] gp.ICIMPayload[] graphicPayloads
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] proposedNames
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH)] gp.ICIMPayload[] customPropertiesPayloads
        , [In, MarshalAs(UnmanagedType.BStr)] string groupElementName
        , [In] bool select = true
        , [In] double mapScale = 0);

    void DeleteElements(
         [In] int projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames);

    /// <summary>
    /// Names and payloads go as two separate arrays. mapScale defaults to 0 and needsRedraw to
    /// true, so a caller must pass false explicitly to opt out of redrawing.
    /// </summary>
    void UpdateElements(
         [In] int projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH)]
            gp.ICIMPayload[] elementPayloads
        , [In] double mapScale = 0
        , [In] bool needsRedraw = true);

    /// <summary>
    /// The change is described by a command string rather than by geometry data. Here mapScale is
    /// required, unlike the optional one on the insert and update calls.
    /// </summary>
    void ApplyElementGeometry(
         [In] int projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames
        , [In, MarshalAs(UnmanagedType.BStr)] string command
        , [In] bool fullRefresh
        , [In] double mapScale);

    // Return names of selected elements
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] GetSelection(int projectID, [In, MarshalAs(UnmanagedType.BStr)] string layoutPath);

    /// <summary>
    /// Takes the same name strings that GetSelection returns, so the selection round-trips through
    /// names alone.
    /// </summary>
    void SetSelection(
         [In] int projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames);

    void ElevateSelection(
         [In] int projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.BStr)] string elementName);

    // Get element flags
    // String[] input
    // Boolean[] output
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BOOL)]
    bool[] GetElementFlag(
         [In] int projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames
        , [In] ElementFlagTypes flagType);

    // Set element flags
    // String[] inputs
    // Bool[] inputs
    void SetElementFlag(
         [In] int projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames
        , [In] ElementFlagTypes flagType
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BOOL)] bool[] flags);

    /// <summary>
    /// Names and indices travel as separate BSTR and I4 arrays, with a targetGroupName.
    /// OnElementZOrderChanged carries the same three items, calling the group groupElementName.
    /// </summary>
    void SetElementZOrder(
         [In] int projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] indices
        , [In, MarshalAs(UnmanagedType.BStr)] string targetGroupName);

    /// <summary>
    /// Takes the member names and a proposedName, and returns a single BSTR for the new group as a
    /// whole.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string GroupElements(
         [In] int repositoryID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames
        , [In, MarshalAs(UnmanagedType.BStr)] string proposedName);

    /// <summary>
    /// Unlike the other index parameters, which are SAFEARRAYs of VT_I4, indices here is a VARIANT
    /// array mapped to object[], so each entry can hold any VARIANT-compatible value.
    /// </summary>
    void UngroupElements(
         [In] int repositoryID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] groupElementNames
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] object[] indices);

    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] QueryElementStyle(
         [In] int repositoryID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.BStr)] string elementName
        , [In, MarshalAs(UnmanagedType.BStr)] string subElement
        , [In] SubStyle subStyle);

    /// <summary>
    /// Batched counterpart of QueryElementStyle: names and styleXmls are separate BSTR arrays, and
    /// one subElement and SubStyle apply to the whole call.
    /// </summary>
    void ApplyElementStyle(
         [In] int repositoryID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] styleXmls
        , [In, MarshalAs(UnmanagedType.BStr)] string subElement
        , [In] SubStyle subStyle
        , [In] double mapScale);

    /// <summary>
    /// Returns the Placement struct by value. Because options is an ElementPlacementOptions,
    /// Rotated and RotatedGraphic both send 2. mapScale defaults to 0 and reproject to false.
    /// </summary>
    Placement QueryElementPlacement(
         [In] int repositoryID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.BStr)] string elementName
        , [In] ElementPlacementOptions options
        , [In] double mapScale = 0
        , [In] bool reproject = false);

    /// <summary>
    /// placements is marshaled as LPArray, a plain pointer to the first Placement with no count of
    /// its own, unlike the SAFEARRAY of names next to it. interactiveToken has the same int type as
    /// the token OnElementPlacementInitiated delivers.
    /// </summary>
    void ApplyElementPlacement(
        [In] int repositoryID
       , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
       , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames
       , [In, MarshalAs(UnmanagedType.LPArray)] Placement[] placements
       , [In] int interactiveToken
       , [In] double mapScale = 0);

    Placement ConvertElementPlacement(
         [In] int repositoryID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.BStr)] string elementName
        , [In] Placement graphicPlacement);

    // Enables/disables spell checking on all text elements
    void EnableSpellChecking(
         [In, MarshalAs(UnmanagedType.I4)] Int32 repositoryID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.VariantBool)] bool isEnabled);

    /// <summary>
    /// Returns an array of parsed dynamic text strings from the given array of 
    /// unparsed dynamic text strings
    /// </summary>
    /// <param name="unparsed">
    /// Array of unparsed dynamic text strings
    /// </param>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] ParseDynamicTexts(
         [In] Int32 repositoryID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] unparsed
    );

    /// <summary>
    /// Takes only repository and layout path, so it addresses the layout as a whole rather than
    /// named elements.
    /// </summary>
    void RefreshDynamicText(
         [In] Int32 repositoryID
        , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
    );

    /// <summary>
    /// Determines whether the given element fits into its parent map frame.
    /// </summary>
    /// <returns>
    /// true iff fits, false otherwise
    /// </returns>
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool FitsFrame(
              [In] Int32 repositoryID
            , [In, MarshalAs(UnmanagedType.BStr)] string layoutPath
            , [In, MarshalAs(UnmanagedType.BStr)] string elementName
            , [In] double mapScale
            );

    /// <summary>
    /// Returns a pointer-sized SysInt value rather than a string or payload; the graphic goes in as
    /// CIM XML for the container at the given map scale.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SysInt)]
    IntPtr GetGraphicsOutline(
            [In] Int32 repositoryID,
            [In, MarshalAs(UnmanagedType.BStr)] string containerPath,
            [In, MarshalAs(UnmanagedType.BStr)] string cimGraphicXml,
            [In] double mapScale);

    //Returns a binary encoded polygon of the combined outline of the specified elements.
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryElementsOutlineBinaryReference(
        [In] int repositoryID,
        [In, MarshalAs(UnmanagedType.BStr)] string containerPath,
        [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames);

    /// <summary>
    /// The picture goes in as an interface payload rather than XML. This is one of two methods
    /// here, along with CreateShapeGraphic, that take no container path.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string UpdatePictureProperties(
          [In] Int32 projectID
        , [In, MarshalAs(UnmanagedType.Interface)] gp.ICIMPayload picturePayload
        , [In] bool checkReferenceUriExists);
}
