/*
 * Declares callbacks that report element changes in a container, addressed by an id, a container
 * path and element names. Several mirror an IElementService call: OnElementsInserted shares
 * InsertElements' group name, indices and select arguments, and the flag, z-order, style and
 * selection callbacks match SetElementFlag, SetElementZOrder, ApplyElementStyle and SetSelection.
 * Inserted elements arrive as XML strings, while updated ones arrive as gp.ICIMPayload objects. As
 * an IUnknown-based COM interface, the method order fixes the vtable.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

using gp = ArcGIS.Desktop.Internal.DesktopService;

namespace ServiceContracts;

/// <summary>
/// This interface is not supposed to be used by user code.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("4BAE27AF-DDEB-4A12-A089-6900ED4961DB")]
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IElementSync
{
    /// <summary>
    /// Names and XML come as two BSTR arrays, alongside the indices; select and initViewers are
    /// explicitly VARIANT_BOOL.
    /// </summary>
    void OnElementsInserted(
         [In] Int32 projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementXMLs
        , [In, MarshalAs(UnmanagedType.BStr)] string groupElementName
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] indices
        , [In, MarshalAs(UnmanagedType.VariantBool)] bool select
        , [In, MarshalAs(UnmanagedType.VariantBool)] bool initViewers);

    /// <summary>
    /// Carries only names, with no element content, plus an isGroupingOperation flag.
    /// </summary>
    void OnElementsDeleted(
         [In] Int32 projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames
        , [In, MarshalAs(UnmanagedType.VariantBool)] bool isGroupingOperation);

    /// <summary>
    /// Receives payloads rather than XML, and has neither of UpdateElements' mapScale and
    /// needsRedraw options.
    /// </summary>
    void OnElementsUpdated(
         [In] Int32 projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH)]
            gp.ICIMPayload[] elementPayloads);

    void OnRefreshParents(
        [In] Int32 projectID
       , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
       , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames);

    /// <summary>
    /// flagType arrives as the ElementFlagTypes integer, 0 through 5, and the values come as a
    /// VT_BOOL array.
    /// </summary>
    void OnElementsFlagChanged(
         [In] Int32 projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames
        , [In] ElementFlagTypes flagType
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BOOL)] bool[] flags);

    /// <summary>
    /// Same three items as SetElementZOrder, with the group passed as groupElementName.
    /// </summary>
    void OnElementZOrderChanged(
         [In] int projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] indices
        , [In, MarshalAs(UnmanagedType.BStr)] string groupElementName);

    void OnElementNameChanged(
         [In] Int32 projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In, MarshalAs(UnmanagedType.BStr)] string oldName
        , [In, MarshalAs(UnmanagedType.BStr)] string newName);

    /// <summary>
    /// Mirrors ApplyElementStyle but carries neither the style XML nor a map scale.
    /// </summary>
    void OnElementStyleChanged(
         [In] int projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames
        , [In, MarshalAs(UnmanagedType.BStr)] string subElement
        , [In] SubStyle subStyle);

    /// <summary>
    /// The placement arrives split into three arrays of doubles, ints and bools instead of a
    /// Placement struct. It comes with the interactiveToken that ApplyElementPlacement also takes,
    /// the map scale and a plain bool for Ctrl.
    /// </summary>
    void OnElementPlacementInitiated(
         [In] Int32 projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] placementDoubles
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] placementLongs
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BOOL)] bool[] placementBools
        , [In] Int32 interactiveToken
        , [In] double mapScale
        , [In] bool isCtrlPressed);

    /// <summary>
    /// SizeChanged is a single VARIANT_BOOL for the whole call, not a value per element.
    /// </summary>
    void OnElementPlacementChanged(
        [In] Int32 projectID,
        [In, MarshalAs(UnmanagedType.BStr)] string containerPath,
        [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames,
        [In, MarshalAs(UnmanagedType.VariantBool)] bool SizeChanged);

    void OnElementSelectionChanged(
         [In] Int32 projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames);

    void OnStartTextElementSketch(
         [In] Int32 projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In, MarshalAs(UnmanagedType.BStr)] string elementName);

    /// <summary>
    /// Leaders come back as one XML string for the single named element.
    /// </summary>
    void OnElementLeaderEditComplete(
         [In] Int32 projectID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In, MarshalAs(UnmanagedType.BStr)] string elementName
        , [In, MarshalAs(UnmanagedType.BStr)] string leadersXml);

    /// <summary>
    /// The only callback whose id is called repositoryID; all the others call it projectID, and
    /// each is a 32-bit integer.
    /// </summary>
    void OnElementLinkHover(
         [In] Int32 repositoryID
        , [In, MarshalAs(UnmanagedType.BStr)] string containerPath
        , [In, MarshalAs(UnmanagedType.BStr)] string elementName
        , [In, MarshalAs(UnmanagedType.BStr)] string url);
}
