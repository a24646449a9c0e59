/*
 * Declares two COM interfaces through which managed code drives a native surface-layer service and
 * receives its notifications. ISurfaceLayerService sends project, map and layer paths plus
 * renderer, legend, color-ramp and LAS attribute arguments, and gets back payloads, string arrays,
 * flags or out values. ISurfaceLayerSync carries renderer payloads for a layer as an array of
 * IUnknown pointers. Each interface is bound to a native object by its GUID, so every signature
 * here must match the native declaration.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

#pragma warning disable 1591

namespace ServiceContracts
{
    /// <summary>
    /// ComImport with this GUID makes the runtime use it as the IID when it queries a native object
    /// for this interface. InterfaceIsIUnknown places the methods in vtable slots after IUnknown's
    /// three, in declaration order. Reordering, inserting or removing a method therefore shifts
    /// every later slot and calls the wrong native entry. PreserveSig is not set, so a failing
    /// HRESULT is raised as an exception, and a declared return type is the native out value.
    /// </summary>
    [ComImport,Guid("A175130B-1144-416A-8111-36141B2C5CD8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    interface ISurfaceLayerService
    {
        /// <summary>
        /// Unlike ISurfaceLayerSync, which takes a SafeArray, the symbolizer payloads go out as a
        /// C-style array; the update hint crosses as a 4-byte integer.
        /// </summary>
        void UpdateSurfaceLayerRenderersAndCheckElevationSurfaceAndNotify(
            [In, MarshalAs(UnmanagedType.I4)] int projectID,
            [In, MarshalAs(UnmanagedType.BStr)] string mapPath,
            [In, MarshalAs(UnmanagedType.BStr)] string layerPath,
            [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.Struct)] ICIMPayload[] symbolizerPayloads,
            [In] [MarshalAs(UnmanagedType.VariantBool)] bool redrawMap, [In, MarshalAs(UnmanagedType.I4)] eLayerUpdateHint updateHint);
        /// <summary>
        /// The color ramp crosses as an XML string in a BSTR, and rendererIndex picks the renderer
        /// it applies to.
        /// </summary>
        void UpdateSurfaceLayerRendererColorScheme([In, MarshalAs(UnmanagedType.I4)] int projectID,[In, MarshalAs(UnmanagedType.BStr)] string mapPath,[In, MarshalAs(UnmanagedType.BStr)] string layerPath,[In, MarshalAs(UnmanagedType.BStr)] string colorRampXML,[In, MarshalAs(UnmanagedType.I4)] int rendererIndex);
        ICIMPayload CreateSurfaceLayerRenderer([In, MarshalAs(UnmanagedType.I4)] int projectID,[In, MarshalAs(UnmanagedType.BStr)]string mapPath,[In, MarshalAs(UnmanagedType.BStr)]string layerPath,[In, MarshalAs(UnmanagedType.BStr)]string rendererType);
        void UpdateSurfaceLayerSimpleRendererDescription([In, MarshalAs(UnmanagedType.I4)] int projectID, [In, MarshalAs(UnmanagedType.BStr)] string mapPath, [In, MarshalAs(UnmanagedType.BStr)] string layerPath, [In, MarshalAs(UnmanagedType.BStr)] string description,Int32 rendererIndex);
        void UpdateSurfaceLayerLegendClassLabel([In, MarshalAs(UnmanagedType.I4)] int repositoryID, [In, MarshalAs(UnmanagedType.BStr)]string mapPath, [In, MarshalAs(UnmanagedType.BStr)] string layerPath, [In] Int32 legendGroupIndex, [In] Int32 legendClassIndex, [In] [MarshalAs(UnmanagedType.BStr)] string label);
        void UpdateSurfaceLayerSymbol([In, MarshalAs(UnmanagedType.I4)] int repositoryID, [In, MarshalAs(UnmanagedType.BStr)]string mapPath, [In, MarshalAs(UnmanagedType.BStr)]string layerPath, [In] Int32 legendGroupIndex, [In] Int32 legendClassIndex, [In, MarshalAs(UnmanagedType.BStr)]string symbolXml);
        /// <summary>
        /// The ramp XML and a suggested count go in; the returned BSTR SafeArray is converted into
        /// a managed string array.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        string[] GetColorsFromColorRamp([In, MarshalAs(UnmanagedType.BStr)]string colorRampXML, [In, MarshalAs(UnmanagedType.I4)] int suggestedColorCount);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool QuerySurfaceLayerDatasetHasNodeTagValues([In, MarshalAs(UnmanagedType.I4)] int projectID, [In, MarshalAs(UnmanagedType.BStr)]string mapPath, [In, MarshalAs(UnmanagedType.BStr)]string layerPath);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool QuerySurfaceLayerDatasetHasFaceTagValues([In, MarshalAs(UnmanagedType.I4)] int projectID, [In, MarshalAs(UnmanagedType.BStr)]string mapPath, [In, MarshalAs(UnmanagedType.BStr)]string layerPath);
        void UpdateSurfaceLayerResolutionLegendClassLabel([In, MarshalAs(UnmanagedType.I4)] int repositoryID, [In, MarshalAs(UnmanagedType.BStr)]string mapPath, [In, MarshalAs(UnmanagedType.I4)] Int32 viewerID);
        void UpdateSurfaceLayerClassBreakCriticalBreak([In, MarshalAs(UnmanagedType.I4)] int projectID, [In, MarshalAs(UnmanagedType.BStr)]string mapPath, [In, MarshalAs(UnmanagedType.BStr)]string layerPath, Int32 breakIndex, [MarshalAs(UnmanagedType.VariantBool)] bool setAsCritical, [In, MarshalAs(UnmanagedType.BStr)]string colorRampXML, Int32 rendererIndex);
        void ZoomLasDatasetLayerToFullResolution([In, MarshalAs(UnmanagedType.I4)] int repositoryID, [In, MarshalAs(UnmanagedType.BStr)]string mapPath, [In, MarshalAs(UnmanagedType.BStr)]string layerPath, [In, MarshalAs(UnmanagedType.I4)] Int32 viewerID);
        /// <summary>
        /// The flag and the result both cross as VARIANT_BOOL, so the native side sees -1 for true,
        /// not 1.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool QuerySurfaceLayerDatasetHasStatsHist([In, MarshalAs(UnmanagedType.I4)] int repositoryID, [In, MarshalAs(UnmanagedType.BStr)]string mapPath, [In, MarshalAs(UnmanagedType.BStr)]string layerPath, [MarshalAs(UnmanagedType.VariantBool)] bool bStatsOnly);
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        string[] GetAttributeStatsFromLasDatasetLayer([In, MarshalAs(UnmanagedType.I4)] int repositoryID, [In, MarshalAs(UnmanagedType.BStr)]string mapPath, [In, MarshalAs(UnmanagedType.BStr)]string layerPath, ArcGIS.Desktop.Internal.Analyst3D.LasAttributeTypeInternal lasAttribute);
        /// <summary>
        /// Passed by reference with no Out attribute, so the struct is marshaled in both
        /// directions.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        string[] GetLasAttributeStatsFromItemInfo([In, MarshalAs(UnmanagedType.Struct)] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue, ArcGIS.Desktop.Internal.Analyst3D.LasAttributeTypeInternal lasAttribute);
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BOOL)]
        bool[] QueryLasHasOptionalAttributes([In, MarshalAs(UnmanagedType.I4)] int projectID, [In, MarshalAs(UnmanagedType.BStr)]string mapPath, [In, MarshalAs(UnmanagedType.BStr)]string layerPath);
        /// <summary>
        /// These parameters carry no MarshalAs, so COM interop defaults apply: strings as BSTR,
        /// bool as VARIANT_BOOL. Callers that omit onlyExtend pass false.
        /// </summary>
        void ResetSurfaceLayerElevationRange(int repositoryID, string mapPath, string layerPath, Int32 viewerID, bool onlyExtend = false);
        /// <summary>
        /// The Z range comes back through the two out doubles rather than a return value.
        /// </summary>
        void QuerySurfaceLayerDatasetZRange([In, MarshalAs(UnmanagedType.I4)] int projectID, [In, MarshalAs(UnmanagedType.BStr)]string mapPath, [In, MarshalAs(UnmanagedType.BStr)]string layerPath,out double minZ,out double maxZ);
        string AddSurfaceLayerUniqueValues(int projectID, string layerPath, Int32 rendererIdx, string rendererType, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] suggestedUVClasses);
        /// <summary>
        /// The result is a SafeArray of IDispatch pointers, each exposed as an
        /// IUniqueValueClassInterop wrapper.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH)]
        IUniqueValueClassInterop[] QuerySurfaceLayerUnlistedUniqueValues(int projectID, string layerPath, Int32 rendererIdx, string rendererType);
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
	    string[] QueryTerrainPyramidResolutions(int projectID, string layerPath);
        double QuerySurfaceLayerResolutionWithLayerDefinition(int projectID, string layerPath, Int32 viewerID, string layerDefXml);
    };


    /// <summary>
    /// A separate IID gives this interface its own vtable, so its slot order is independent of
    /// ISurfaceLayerService.
    /// </summary>
    [ComImport,Guid("77076848-498A-4216-93C9-E9924F0A159D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
        interface ISurfaceLayerSync
    {
        void OnLayerRenderersChanged([In, MarshalAs(UnmanagedType.I4)] int repositoryID, [In, MarshalAs(UnmanagedType.BStr)] string layerPath, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]ArcGIS.Desktop.Internal.DesktopService.ICIMPayload[] rendererPayloads);
    };
}
