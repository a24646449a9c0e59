/*
 * Declares the vtable of a native COM object that this code calls to open, change, query and
 * export maps and their layers, tables, elevation surfaces, offline replicas and caches. Because
 * of ComImport and the GUID, the runtime gets this interface from a native object by
 * QueryInterface with that IID, and the cast throws InvalidCastException when the object does not
 * expose it. Each call crosses the boundary with explicit marshaling: strings as BSTRs, bools as
 * VARIANT_BOOLs, arrays mostly as SAFEARRAYs, and three C-style arrays sized by a count argument.
 * Many members take an int repository or project ID plus paths or URIs as BSTRs, and carry CIM
 * content as XML or JSON strings or ICIMPayload objects. Several members return interop objects,
 * property sets or raw IntPtr values whose types other members take again, and the long-running
 * ones report through callback interfaces that the caller implements.
 */
using System;
using System.ComponentModel;
using ESRI.ArcGIS.ItemIndex;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Mapping;

using ArcGIS.Core.CIM;

using ArcGIS.Desktop.Internal.KML;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.Internal.CIM;


namespace ArcGIS.Desktop.Internal.DesktopService
{
    [ComImport]
    [Guid("A70454B7-7294-4BD6-9341-EF40B1A3D542")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal partial interface _IMapAuthoringService
    {
        /// <summary>
        /// InterfaceIsIUnknown puts QueryInterface, AddRef and Release in the first three vtable
        /// slots, so OpenMap takes slot 3 and each later member takes the next slot in declaration
        /// order. Inserting, removing or reordering any member, overloads included, moves every
        /// slot after it, and calls then reach the wrong native function. No member uses
        /// PreserveSig, so a failing HRESULT is thrown as a managed exception and a declared return
        /// value is the native [out, retval].
        /// </summary>
        int OpenMap(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string mapMemberPath);
        /// <summary>
        /// The default of true is compiled into each call site, so the native side always receives
        /// an explicit VARIANT_BOOL: -1 for true and 0 for false. Changing the default here reaches
        /// callers only when they are recompiled.
        /// </summary>
        void RemoveMap(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.VariantBool)] bool removeProjectItem = true);
        /// <summary>
        /// A null managed string arrives as a null BSTR and "" arrives as a zero-length BSTR. The
        /// two are different values at the boundary, so a caller must not use them interchangeably
        /// for either path.
        /// </summary>
        void SaveMapAsMapXFile(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string fullPathToMapXFile, [MarshalAs(UnmanagedType.VariantBool)] bool overwrite = false);
        /// <summary>
        /// viewingMode is passed by ref, so the marshaler sends a pointer to the caller's int. The
        /// native side sees its current value, and whatever it writes there is copied back into the
        /// caller's variable on return, alongside the int result.
        /// </summary>
        int GetMapInfo(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, ref int viewingMode);

        /// <summary>
        /// The int result has the same type as the virtualRepositoryID that RemoveVirtualRepository
        /// takes. Both flags are sent as VARIANT_BOOLs, and neither has a default, so every caller
        /// states them.
        /// </summary>
        int CreateVirtualRepository(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapOrLayoutUri, [MarshalAs(UnmanagedType.VariantBool)] bool includeFeatureSelection, [MarshalAs(UnmanagedType.VariantBool)] bool validate);
        void RemoveVirtualRepository(int virtualRepositoryID);
        void ClearSelection(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapOrLayoutPath);

        /// <summary>
        /// exportEventsCallback is an interface the caller implements. The runtime wraps the
        /// managed object in a COM callable wrapper, so the native side can call into it and keeps
        /// it alive for as long as it holds a reference. cimMapViewXml and extentXml carry CIM
        /// content as XML strings instead of managed objects.
        /// </summary>
        void Export(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string cimMapViewXml, MapViewParameters viewParameters, AdvancedExportFormat exportFormat,
            ExportParameters exportParameters, IExportEventsCallback exportEventsCallback, [MarshalAs(UnmanagedType.BStr)] string extentXml);
        /// <summary>
        /// Print takes the same IExportEventsCallback type as Export, so one implementation can
        /// serve both. In place of the export format and parameters it takes printer settings, and
        /// it has no extent string.
        /// </summary>
        void Print(int repositoryId,[MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string cimMapViewXml, MapViewParameters viewParameters, BGLPrinterSettings printProps, IExportEventsCallback exportEventsCallback);
        /// <summary>
        /// No argument names an export or a print, so the call cannot target one particular job.
        /// CancelElevationSurfaceQuery, by contrast, takes a 64-bit value.
        /// </summary>
        void CancelExport();

        /// <summary>
        /// With [return: BStr], the marshaler copies the BSTR that the callee allocated into a
        /// managed string and frees it with SysFreeString. Callers never hold or release the native
        /// buffer, and a null BSTR comes back as null.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFeatureClass(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        void RemoveExistingBasemapLayers(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath);
        /// <summary>
        /// portalUrl defaults to null, which crosses as a null BSTR and not as an empty string.
        /// baseMap is a Basemap enum value, while basemapItemID is a separate string.
        /// </summary>
        void UpdateBasemapLayers(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, Basemap baseMap, [MarshalAs(UnmanagedType.BStr)] string basemapItemID,
            [MarshalAs(UnmanagedType.BStr)] string portalUrl = null);
        /// <summary>
        /// Unlike UpdateBasemapLayers, this takes the basemap as a BSTR and takes no item ID or
        /// portal URL.
        /// </summary>
        void UpdateBasemapLayersFromBasemap(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string baseMap);
        /// <summary>
        /// The enum arguments cross as their integer values. groundSourceXml defaults to "", which
        /// is a zero-length BSTR and not a null one. overrideGroundSource and transient default to
        /// false. All three defaults are fixed into each call site when it is compiled.
        /// </summary>
        int CreateNewMap(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string name, MapViewingMode viewingMode , MapType mapType, 
            Basemap basemap, [MarshalAs(UnmanagedType.VariantBool)] bool overrideGroundSource = false, 
            [MarshalAs(UnmanagedType.BStr)] string groundSourceXml = "",
            [MarshalAs(UnmanagedType.VariantBool)] bool transient = false);

        /// <summary>
        /// itemInfoValue is passed by value, so nothing the native side does to it comes back to
        /// the caller. transient defaults to false here, while PasteMap requires it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateNewMapFromWebMapOrMMap(int repositoryID, ItemInfoValue itemInfoValue, [MarshalAs(UnmanagedType.VariantBool)] bool transient = false);

        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateNewMapFromMobileScene(int repositoryID, ItemInfoValue itemInfoValue);

        void SyncMapWithSource(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath);

        /// <summary>
        /// LPArray with SizeParamIndex = 2 sends itemInfoValues as a C-style array, and the native
        /// side learns its length only from the third parameter (zero-based index 2),
        /// itemInfoValuesSize. For an array of 4 items the caller must pass 4 there. args is passed
        /// by ref, so the native side reads and can write the caller's value.
        /// </summary>
        IAddDataResultInterop AddItemInfoData(ref CreateLayerArgs args, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] ItemInfoValue[] itemInfoValues, int itemInfoValuesSize, SceneLayerType preferredSceneLayerType);
        /// <summary>
        /// This returns a single BSTR. AddDataSDK, AddDataGetResults and AddURIData instead take a
        /// SAFEARRAY of inputs and return an IAddDataResultInterop.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string AddData(ref CreateLayerArgs args, [MarshalAs(UnmanagedType.BStr)] string dataConnectionXml);
        /// <summary>
        /// A string[] without MarshalAs in a COM interface crosses as a SAFEARRAY of BSTRs. A null
        /// array becomes a null SAFEARRAY, and an empty array becomes a SAFEARRAY with zero
        /// elements.
        /// </summary>
        IAddDataResultInterop AddDataSDK(ref CreateLayerArgs args, string[] dataConnectionXmls);
        IAddDataResultInterop AddDataGetResults(ref CreateLayerArgs args, string[] dataConnectionXmls);
        IAddDataResultInterop AddURIData(ref CreateLayerArgs args, string[] uris);
        /// <summary>
        /// The returned SAFEARRAY of BSTRs is copied into a new managed string[] and then destroyed
        /// by the marshaler, so the caller owns only the managed copy. Unlike the other add methods
        /// here, this takes no CreateLayerArgs.
        /// </summary>
        string[] AddGroupData(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] dataConnectionXmls);


        /// <summary>
        /// bindVariablesXml is a second XML string sent next to the data connection. A null for it
        /// crosses as a null BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string AddQueryData(ref CreateLayerArgs args, [MarshalAs(UnmanagedType.BStr)] string dataConnectionXml, [MarshalAs(UnmanagedType.BStr)] string bindVariablesXml);


        IAddDataResultInterop AddTiles3DData(CreateLayerArgs createArgs, [MarshalAs(UnmanagedType.BStr)] string uri, Tiles3DLayerType layerType);
        IAddDataResultInterop AddGaussianSplatData(CreateLayerArgs createArgs, [MarshalAs(UnmanagedType.BStr)] string uri);

        /// <summary>
        /// preferredSceneLayerType defaults to SceneLayer2D, as in InsertMapLayers. AddItemInfoData
        /// has no default for the same parameter.
        /// </summary>
        string[] AddLayerPackage(ref CreateLayerArgs args, [MarshalAs(UnmanagedType.BStr)] string workspacePath, ItemInfoValue itemInfoValue, SceneLayerType preferredSceneLayerType = SceneLayerType.SceneLayer2D);

        /// <summary>
        /// suppressDialogs defaults to false. The result is a SAFEARRAY that is copied to a managed
        /// string[], so an empty native array comes back as a zero-length array.
        /// </summary>
        string[] AddLayerFile(ref CreateLayerArgs args, ItemInfoValue itemInfoValue, [MarshalAs(UnmanagedType.VariantBool)] bool suppressDialogs = false);

        /// <summary>
        /// extent crosses as a BSTR, and scale and deviceDPI as 8-byte doubles. viewID and
        /// repositoryID are separate ints, and the signature does not tie them to each other.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryCredits(int repositoryID, int viewID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string extent, double scale, double deviceDPI);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryJsonFromMap(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath);

        /// <summary>
        /// PasteMap takes the map as a JSON BSTR. That is the same form QueryJsonFromMap returns,
        /// so its output can be passed here unchanged. transient has no default, so every caller
        /// states it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string PasteMap(int repositoryID,[MarshalAs(UnmanagedType.BStr)] string mapJSON, [MarshalAs(UnmanagedType.VariantBool)] bool transient);

        void CreateTransientMember(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string mapMemberUri);

        //Service sub-layer renderer authoring
        void EnableRendererAuthoringForServiceSubLayer(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string serviceMemberUri, [MarshalAs(UnmanagedType.BStr)] string subLayerUri);


        //Map Members related APIs
        IMapMemberInterop[] QueryMapMemberInterops(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] memberPaths);
        /// <summary>
        /// Each interface pointer returned is wrapped in a runtime callable wrapper, which holds a
        /// COM reference until it is collected or released with Marshal.ReleaseComObject. The
        /// objects have the element types that InsertMapLayers and InsertMapMembers take.
        /// </summary>
        ILayerInterop CreateLayerInterop();
        IMapMemberInterop CreateMapMemberInterop(MapMemberType memberType);

        /// <summary>
        /// The array of interfaces crosses as a SAFEARRAY of interface pointers. The string[]
        /// result is a managed copy of the returned SAFEARRAY.
        /// </summary>
        string[] InsertMapMembers(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, IMapMemberInterop[] MemberInterops);

        /// <summary>
        /// Like InsertMapMembers, this sends its interop objects in one SAFEARRAY, and it adds the
        /// scene layer type, which defaults to SceneLayer2D.
        /// </summary>
        string[] InsertMapLayers(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, ILayerInterop[] LayerInterops, SceneLayerType preferredSceneLayerType = SceneLayerType.SceneLayer2D);
        /// <summary>
        /// Five members share this shape: RemoveLayers, RemoveStandaloneTables,
        /// RemoveStandaloneVideos, RemoveLinkCharts and RemoveTimelines. Each takes a map path, a
        /// SAFEARRAY of member paths and prepareUndo, which defaults to false, so callers get no
        /// undo unless they pass true.
        /// </summary>
        void RemoveLayers(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] layerPaths, [MarshalAs(UnmanagedType.VariantBool)] bool prepareUndo = false);

        void RemoveStandaloneTables(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] standaloneTablePaths, [MarshalAs(UnmanagedType.VariantBool)] bool prepareUndo = false);

        /// <summary>
        /// The VARIANT_BOOL return becomes false when it is 0 and true for any nonzero value, not
        /// just -1.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool IsStandaloneTableSource(ItemInfoValue itemInfoValue);

        void RemoveStandaloneVideos(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] videoPaths, [MarshalAs(UnmanagedType.VariantBool)] bool prepareUndo = false);

        /// <summary>
        /// layerName defaults to "", which crosses as a zero-length BSTR. The new layer comes back
        /// as a BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateGroupLayer(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerName = "");
        /// <summary>
        /// layerPaths and tablePaths are two separate SAFEARRAYs. The signature carries no count
        /// that ties them together, so either can be empty without the other being empty.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GroupLayers(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] layerPaths, string[] tablePaths, [MarshalAs(UnmanagedType.BStr)] string groupLayerName, [MarshalAs(UnmanagedType.BStr)] string groupLayerPath);

        /// <summary>
        /// The result comes back as an INativePropertySet wrapper and not as a string.
        /// </summary>
        INativePropertySet UngroupLayer(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string groupLayerPath);

        /// <summary>
        /// Four BSTRs and one int state are sent. The BSTR result is copied to a managed string and
        /// freed by the marshaler.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string ChangeVersion(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath,
                                                [MarshalAs(UnmanagedType.BStr)] string sourceVersionConnection,
                                                int sourceStateId,
                                                [MarshalAs(UnmanagedType.BStr)] string targetVersion,
                                                [MarshalAs(UnmanagedType.BStr)] string targetVersionGlobalID);
        void ChangeVersionStateId(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, int versionStateId);

        /// <summary>
        /// historicalTime uses UnmanagedType.Struct, so it crosses as a VARIANT built from the
        /// runtime type of the boxed value. For example, a boxed DateTime becomes VT_DATE, a boxed
        /// double becomes VT_R8 and null becomes VT_EMPTY.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string ChangeHistoricalVersion(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath,
                                                [MarshalAs(UnmanagedType.BStr)] string sourceVersionConnectionString,
                                                [MarshalAs(UnmanagedType.Struct)] object historicalTime,
                                                [MarshalAs(UnmanagedType.VariantBool)] bool isHistoricalMarker);

        /// <summary>
        /// The result comes back through an out interface pointer instead of a return value. The
        /// runtime wraps what the native side writes there in an RCW, and a null pointer yields
        /// null.
        /// </summary>
        void QueryVersions([MarshalAs(UnmanagedType.BStr)] string dataConnectionXML, out INativePropertySet connectionProps);
        INativePropertySet QueryHistoricalMarkers([MarshalAs(UnmanagedType.BStr)] string sourceDataConnection);
        /// <summary>
        /// target has MarshalAs I4, which fixes the enum at four bytes on the wire.
        /// legendGroupIndex and legendClassIndex are plain ints with no range check at the
        /// boundary. QueryLayerColor takes the same index pair to read the value back.
        /// </summary>
        void UpdateLayerColor(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int legendGroupIndex, int legendClassIndex, [MarshalAs(UnmanagedType.BStr)] string colorXml, [MarshalAs(UnmanagedType.I4)] RendererTarget target);
        /// <summary>
        /// This has the same addressing as UpdateLayerColor, plus a symbolIndex and an identifier
        /// BSTR. QueryLayerSymbol takes the same three indices to read the symbol back as XML.
        /// </summary>
        void UpdateLayerSymbol(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int legendGroupIndex, int legendClassIndex, int symbolIndex, [MarshalAs(UnmanagedType.BStr)] string symbolXml, [MarshalAs(UnmanagedType.BStr)] string identifier, [MarshalAs(UnmanagedType.I4)] RendererTarget target);
        void UpdateLayerLegendClassLabel(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int legendGroupIndex, int legendClassIndex, [MarshalAs(UnmanagedType.BStr)] string label, [MarshalAs(UnmanagedType.BStr)] string identifier, [MarshalAs(UnmanagedType.I4)] RendererTarget target);
        /// <summary>
        /// legendGroupIndices and legendClassIndices are two SAFEARRAYs of ints, and nothing here
        /// links their lengths. The single isVisible flag goes with all of the indices passed.
        /// </summary>
        void UpdateLayerLegendClassIsVisible(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int[] legendGroupIndices, int[] legendClassIndices, [MarshalAs(UnmanagedType.VariantBool)] bool isVisible, [MarshalAs(UnmanagedType.BStr)] string identifier, [MarshalAs(UnmanagedType.I4)] RendererTarget target);
        /// <summary>
        /// values crosses as a SAFEARRAY of VARIANTs, each built from the runtime type of its
        /// element. For example, a boxed bool becomes VT_BOOL and a string becomes VT_BSTR.
        /// </summary>
        void UpdateMapMember(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] memberPaths, LayerProperty property, Object[] values);
        /// <summary>
        /// createArgs is sent by ref with the member paths. viewerID is the only viewer argument
        /// and is a 32-bit int.
        /// </summary>
        void UpdateMapMemberFromCreateLayerArgs(int repositoryID, int viewerID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] memberPaths, ref CreateLayerArgs createArgs);

        [return: MarshalAs(UnmanagedType.BStr)]
        string InsertNewElevationSurfaceLayer(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerName);

        /// <summary>
        /// This returns a SAFEARRAY of interface pointers whose element type is the one
        /// SetLayerFeatureLevelMasking takes, so a result can be edited and sent back. Neither
        /// member takes a map path.
        /// </summary>
        IFeatureLevelMaskingInterop[] GetLayerFeatureLevelMasking(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        void SetLayerFeatureLevelMasking(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath, IFeatureLevelMaskingInterop[] values);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryLayerColor(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int legendGroupIndex, int legendClassIndex, [MarshalAs(UnmanagedType.I4)] RendererTarget target);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryLayerSymbol(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int legendGroupIndex, int legendClassIndex, int symbolIndex, [MarshalAs(UnmanagedType.I4)] RendererTarget target);

        /// <summary>
        /// insertionIndices crosses as a SAFEARRAY of ints, separate from layerPaths, and
        /// parentLayerPath names a single destination for all of them. MoveStandaloneTables puts
        /// the same pair in a different order, with the target path last.
        /// </summary>
        void MoveLayers(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] layerPaths, [MarshalAs(UnmanagedType.BStr)] string parentLayerPath, int[] insertionIndices);
        void MoveStandaloneTables(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] tablePaths, int[] insertionIndices, [MarshalAs(UnmanagedType.BStr)] string targetLayerPath);
        /// <summary>
        /// Besides the new scene layer type, this takes the same parent path and insertion indices
        /// as MoveLayers.
        /// </summary>
        void ChangeSceneLayerType(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] layerPaths, SceneLayerType newValue, [MarshalAs(UnmanagedType.BStr)] string parentLayerPath, int[] insertionIndices);

        /// <summary>
        /// format is the CIMPayloadFormat that the returned ICIMPayload objects use.
        /// UpdateMapDefinitions takes ICIMPayload arrays of the same type, plus one MapUpdateHint
        /// array.
        /// </summary>
        ICIMPayload[] QueryMapDefinitions(int repositoryID, string[] mapPaths, CIMPayloadFormat format);
        void UpdateMapDefinitions(int repositoryID, string[] mapPaths, ICIMPayload[] mapPayloads, MapUpdateHint[] mapUpdateHints);
        /// <summary>
        /// MarshalAs Interface sends the IDisplayUnitInterop as its own interface pointer, which is
        /// the default for an interface parameter. ConvertMap takes the same unit type with a
        /// proposed mode and a scale.
        /// </summary>
        void UpdateMapViewingMode(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, MapViewingMode viewingMode, [MarshalAs(UnmanagedType.Interface)] IDisplayUnitInterop unit);
        void ConvertMap(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string catalogPath, ConversionType type, MapViewingMode proposedViewingMode, double scale, [MarshalAs(UnmanagedType.Interface)] IDisplayUnitInterop unit);
        /// <summary>
        /// This takes a viewer ID and no repository ID. position is passed by value, and the colour
        /// comes back as a BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string CaptureColorAtPosition(int viewerId, WKSPoint position);

        /// <summary>
        /// Layer definitions are keyed by project ID, while map definitions are keyed by repository
        /// ID.
        /// </summary>
        ICIMPayload[] QueryLayerDefinitions(int projectID, string[] layerPaths, CIMPayloadFormat format);
        /// <summary>
        /// The three UpdateLayerDefinitions members each extend the one before. Ex adds
        /// identifierFlags, and WithDrawHints adds layerUpdateHints and fireAnyHint. The bool[]
        /// arguments cross as SAFEARRAYs of VARIANT_BOOLs.
        /// </summary>
        void UpdateLayerDefinitions(int projectID, string[] mapPaths, string[] layerPaths, ICIMPayload[] layerPayloads, bool[] redrawLayerFlags);
        void UpdateLayerDefinitionsEx(int projectID, string[] mapPaths, string[] layerPaths, ICIMPayload[] layerPayloads, bool[] redrawLayerFlags, string[] identifierFlags);
        void UpdateLayerDefinitionsWithDrawHints(int projectID, string[] mapPaths, string[] layerPaths, ICIMPayload[] layerPayloads, bool[] redrawLayerFlags, string[] identifierFlags, eLayerUpdateHint[] layerUpdateHints, bool[] fireAnyHint);
        /// <summary>
        /// Two XML strings are sent for all of the layers named: the full filter set and the active
        /// filter.
        /// </summary>
        void UpdateDefinitionFilters(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] layerPaths,
            [MarshalAs(UnmanagedType.BStr)] string definitionFiltersXML, [MarshalAs(UnmanagedType.BStr)] string activeFilterXML);
        void UpdateAnalyst3DDatasets(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        ICIMPayload[] QueryStandaloneTableDefinitions(int projectID, string[] standaloneTablePaths, CIMPayloadFormat format);
        void UpdateStandaloneTableDefinitions(int projectID, string[] mapPaths, string[] standaloneTablePaths, ICIMPayload[] standaloneTablePayloads);

        /// <summary>
        /// copiedMapMember has the same interface type that CreateMapMemberInterop returns, and
        /// target is an enum sent by value. The native side fills in the returned
        /// PastePropertiesResult.
        /// </summary>
        PastePropertiesResult PasteMapMemberProperties(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string targetMemberPath, [MarshalAs(UnmanagedType.Interface)] IMapMemberInterop copiedMapMember, PastePropertiesTarget target);

        ICIMPayload[] QueryStandaloneVideoDefinitions(int projectID, string[] standaloneVideoPaths, CIMPayloadFormat format);
        void UpdateStandaloneVideoDefinitions(int projectID, string[] mapPaths, string[] standaloneVideoPaths, ICIMPayload[] standaloneVideoPayloads);
        /// <summary>
        /// honorCustomFullExtent has no default, so each caller states which extent it wants. The
        /// result is a BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryMapFullExtent(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.VariantBool)] bool honorCustomFullExtent);
        /// <summary>
        /// The extent XML goes with two doubles for rotation and field of view. UpdateMapCamera
        /// takes only the XML.
        /// </summary>
        void UpdateMapDefaultExtent(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string xml, double defaultRotation, double defaultFOV);
        void UpdateMapCamera(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string xml);
        /// <summary>
        /// expandForSymbols defaults to false, but visibleFeaturesOnly has no default. The layers
        /// cross as a SAFEARRAY, and one extent BSTR is returned for the whole set.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryLayerExtent(int repositoryID, int viewerID, [MarshalAs(UnmanagedType.BStr)] string mapPath,
            string[] layerPaths, [MarshalAs(UnmanagedType.VariantBool)] bool visibleFeaturesOnly, [MarshalAs(UnmanagedType.VariantBool)] bool expandForSymbols = false);
        /// <summary>
        /// The three property-set queries here share the signature (repository ID and layer path).
        /// The first returns what the other two return separately.
        /// </summary>
        INativePropertySet QueryLayerExtentAndSpatialReferenceProperties(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        INativePropertySet QueryLayerExtentProperties(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        INativePropertySet QueryLayerSpatialReferenceProperties(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool QueryLayerIsRegisteredAsObject(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        /// <summary>
        /// Unlike QueryLayerIsRegisteredAsObject, this takes a data connection XML instead of a
        /// repository and layer path, so it needs no map loaded.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool QueryIsRegisteredAsObject([MarshalAs(UnmanagedType.BStr)] string dataConnectionXML);

        INativePropertySet QueryLayerDomainResolutionToleranceProperties(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        INativePropertySet QueryAnnotationLayerProperties(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        INativePropertySet QueryDimensionLayerProperties(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        INativePropertySet QueryENCLayerProperties(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string type);
        INativePropertySet QueryLayerSpatialIndexProperties(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryMapUnit(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryLayerZUnit(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryFormattedStringFromNumberFormat([MarshalAs(UnmanagedType.BStr)] string numberFormatXML, double value);
        /// <summary>
        /// [In] on a by-value double matches the default direction, and R8 matches the default
        /// 8-byte form. The value goes in, and the native side computes a new double to return.
        /// </summary>
        [return: MarshalAs(UnmanagedType.R8)]
        double QueryIncrementedValueFromNumberFormat([MarshalAs(UnmanagedType.BStr)] string numberFormatXML, [In, MarshalAs(UnmanagedType.R8)] double value);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryFeatureRendererSymbols(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.I4)] RendererTarget target);

        /// <summary>
        /// customLegendPatchPayload is an ICIMPayload interface. vbRWU crosses as a VARIANT_BOOL,
        /// and the size comes back as a property set.
        /// </summary>
        INativePropertySet QuerySymbolPatchSize(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string symbolReferenceXML, [MarshalAs(UnmanagedType.VariantBool)] bool vbRWU, PatchShape patchShape, ICIMPayload customLegendPatchPayload);
        /// <summary>
        /// useArcadeEngine is a VARIANT_BOOL that the caller must state. The VARIANT_BOOL result
        /// maps 0 to false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool VerifyExpression(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string expression, [MarshalAs(UnmanagedType.VariantBool)] bool useArcadeEngine);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryLayerDataConnection(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        INativePropertySet QueryLayerDatasourceProperties(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        /// <summary>
        /// datasourceArgs is passed by ref, so the native side can read it and write back into it.
        /// The two trailing VARIANT_BOOLs have no defaults.
        /// </summary>
        INativePropertySet QueryVirtualLayerDatasourceProperties(int repositoryID, ref UpdateDatasourceArgs datasourceArgs, [MarshalAs(UnmanagedType.VariantBool)] bool returnUpdatedLayerDefintionOnly, [MarshalAs(UnmanagedType.VariantBool)] bool valid);

        /// <summary>
        /// This and the next three members take only a data connection XML and no repository ID, so
        /// their results depend on nothing but that string.
        /// </summary>
        INativePropertySet QueryDataConnectionProperties([MarshalAs(UnmanagedType.BStr)] string dataConnectionXML);
        INativePropertySet QueryDataConnectionPropertiesForTableOrRaster([MarshalAs(UnmanagedType.BStr)] string dataConnectionXML);
        INativePropertySet QueryIndexProperties([MarshalAs(UnmanagedType.BStr)] string dataConnectionXML);
        INativePropertySet QueryDatasetExtent([MarshalAs(UnmanagedType.BStr)] string dataConnectionXML);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryStandaloneTableDataConnection(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string tablePath);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryWorkspaceFromDataConnection([MarshalAs(UnmanagedType.BStr)] string dataConnectionXML);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryDatasetNameFromDataConnection([MarshalAs(UnmanagedType.BStr)] string dataConnectionXML);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryWorkspaceNameFromDataConnection([MarshalAs(UnmanagedType.BStr)] string dataConnectionXML);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryWorkspaceNameOrURLFromDataConnection([MarshalAs(UnmanagedType.BStr)] string dataConnectionXML);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryDisplayTableDefinitionFromLayer(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        /// <summary>
        /// arrayOfDatabaseRelateInfos is an out BSTR. The native side allocates it, and the
        /// marshaler copies it to a managed string and frees it, just as it does for the BSTR
        /// return.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryRelationshipClassesFromLayer(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] out string arrayOfDatabaseRelateInfos);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryRelationshipClassesFromStandaloneTable(int projectID, [MarshalAs(UnmanagedType.BStr)] string tablePath, [MarshalAs(UnmanagedType.BStr)] out string arrayOfDatabaseRelateInfos);

        /// <summary>
        /// targetDataConnXMLs comes back as an out interface pointer wrapped in an RCW, next to the
        /// BSTR return value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryDatabaseRelateInfoFromLayer(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerPath, out INativePropertySet targetDataConnXMLs);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryDatabaseRelateInfoFromStandaloneTable(int projectID, [MarshalAs(UnmanagedType.BStr)] string tablePath, out INativePropertySet targetDataConnXMLs);

        IFieldInfoInterop[] QueryClusteringFieldInfos(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        /// <summary>
        /// fieldFilterInterop is passed by ref, and ignoredFieldNames is an out SAFEARRAY copied to
        /// a managed string[]. The main result is a SAFEARRAY of IFieldInfoInterop pointers.
        /// </summary>
        IFieldInfoInterop[] QueryLayerFieldInfo(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerPath, ref FieldFilter fieldFilterInterop, out string[] ignoredFieldNames);

        /// <summary>
        /// The table variant takes no field filter and has no ignored-names output, unlike
        /// QueryLayerFieldInfo.
        /// </summary>
        IFieldInfoInterop[] QueryStandaloneTableFieldInfo(int projectID, [MarshalAs(UnmanagedType.BStr)] string tablePath);

        INativePropertySet QueryMapMemberDatasourceProperties(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapMemberPath);
        INativePropertySet QueryVirtualMapMemberDatasourceProperties(int repositoryID, ref UpdateDatasourceArgs datasourceArgs, [MarshalAs(UnmanagedType.VariantBool)] bool returnUpdatedDefintionOnly);
        /// <summary>
        /// Shutdown takes no arguments, so it acts on whatever the native object holds and not on
        /// one repository.
        /// </summary>
        void Shutdown();
        int LoadLayer(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        ILegendGroupInterop[] LoadLayerLegend(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        /// <summary>
        /// mapPaths crosses as a SAFEARRAY, and one scale is sent for all of them. A single double
        /// comes back, with no per-map values. GetMapReferenceScale likewise returns one double for
        /// an array of maps.
        /// </summary>
        [return: MarshalAs(UnmanagedType.R8)]
        double SetMapReferenceScale(int repositoryID, string[] mapPaths, [In, MarshalAs(UnmanagedType.R8)] double scale);
        [return: MarshalAs(UnmanagedType.R8)]
        double GetMapReferenceScale(int repositoryID, string[] mapPaths);
        /// <summary>
        /// A single eLayerUpdateHint goes with all of the layers. The two path arrays are separate
        /// SAFEARRAYs with no count linking them.
        /// </summary>
        void LayerUpdated(int repositoryID, string[] mapPaths, string[] layerPaths, eLayerUpdateHint hint);
        void SetMapAndSceneDefaults(INativePropertySet defaultsPropertySet);
        /// <summary>
        /// The object returned has the type that SetMapAndSceneDefaults takes, so a caller can
        /// create a property set here, fill it and pass it there.
        /// </summary>
        INativePropertySet CreateNativePropertySet();
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryZCoordinateUnitFromDataConnection([MarshalAs(UnmanagedType.BStr)] string dataConnectionXML);
        /// <summary>
        /// statusCallback is a caller-implemented interface that the native side can call during
        /// the repair. The VARIANT_BOOL result maps any nonzero value to true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool RepairMap(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string dataConnectionXML, [MarshalAs(UnmanagedType.VariantBool)] bool updateDefinitions, IRepairMapStatusCallback statusCallback);

        void SaveMapAsWebMap(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapURI, [MarshalAs(UnmanagedType.BStr)] string webMapFilePath);

        /// <summary>
        /// The Ex form adds a portal URL and the useCIMSymbols flag. Neither has a default, while
        /// SaveMapAsWebMap takes neither.
        /// </summary>
        void SaveMapAsWebMapEx(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapURI, [MarshalAs(UnmanagedType.BStr)] string webMapFilePath, [MarshalAs(UnmanagedType.BStr)] string portalUrl, [MarshalAs(UnmanagedType.VariantBool)] bool useCIMSymbols);

        /// <summary>
        /// One BSTR carries either a file path or JSON text. The signature has no flag to say
        /// which.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string OpenWebMapFromFileOrJSON(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string webMapFilePathOrJSON);

        INativePropertySet IsDataConnectionValidElevationSource(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string dataConnectionXML);
        /// <summary>
        /// toFind and replaceWith are plain BSTR pairs, and validate is a VARIANT_BOOL with no
        /// default.
        /// </summary>
        void ReplaceLayerOrStandaloneTableWorkspace(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string toFind, [MarshalAs(UnmanagedType.BStr)] string replaceWith, [MarshalAs(UnmanagedType.VariantBool)] bool validate);

        //time model functions
        void QueryLatLonFromSunPosition([MarshalAs(UnmanagedType.R8)] double inX, [MarshalAs(UnmanagedType.R8)] double inY, [MarshalAs(UnmanagedType.R8)] double inZ, [MarshalAs(UnmanagedType.R8)] out double lat, [MarshalAs(UnmanagedType.R8)] out double lon);
        /// <summary>
        /// The three out doubles are written by the native side and copied into the caller's
        /// variables on return. None of them is read on the way in.
        /// </summary>
        void QuerySunPositionFromLatLon([MarshalAs(UnmanagedType.R8)] double lat, [MarshalAs(UnmanagedType.R8)] double lon, [MarshalAs(UnmanagedType.R8)] out double sunPositionX, [MarshalAs(UnmanagedType.R8)] out double sunPositionY, [MarshalAs(UnmanagedType.R8)] out double sunPositionZ);
        /// <summary>
        /// The date and time cross as six separate 32-bit ints, with no time zone or DateTimeKind.
        /// A caller holding a DateTime must split it into parts, and its Kind does not reach the
        /// native side.
        /// </summary>
        void QuerySunPositionFromDateTime(int year, int month, int day, int hour, int minute, int second, [MarshalAs(UnmanagedType.R8)] out double sunPositionX, [MarshalAs(UnmanagedType.R8)] out double sunPositionY, [MarshalAs(UnmanagedType.R8)] out double sunPositionZ);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryCurrentUTCTimeReference();
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryCurrentLocalTimeReference();

        /// <summary>
        /// Both the instant and the reference are XML BSTRs, and the projected instant comes back
        /// in the same XML form. The two current-reference queries above return references in that
        /// form.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string ProjectTimeInstant([MarshalAs(UnmanagedType.BStr)] string timeInstantXML, [MarshalAs(UnmanagedType.BStr)] string timeReferenceXML);

        /// <summary>
        /// layerDefinitionCreatedOnMainThread defaults to true, so a caller that builds subLayerXml
        /// elsewhere must pass false explicitly. insertIndex is a plain int.
        /// </summary>
        void InsertMosaicSubLayer(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string subLayerXml, [MarshalAs(UnmanagedType.BStr)] string mosaicLayerPath, int insertIndex, [MarshalAs(UnmanagedType.VariantBool)] bool layerDefinitionCreatedOnMainThread = true);
        /// <summary>
        /// This works on a layer definition string alone, with no repository or path, and returns
        /// the rewritten XML. scale is 8 bytes.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string UpdateLayerDefinitionRealWorldSymbolSizes([MarshalAs(UnmanagedType.BStr)] string layerDefinitionXML, [MarshalAs(UnmanagedType.VariantBool)] bool useRealWorldSymbolSizes, [In, MarshalAs(UnmanagedType.R8)] double scale);
        /// <summary>
        /// These four unit members take only a map path, with no repository ID. The Update members
        /// take the same IDisplayUnitInterop type that the Query members return.
        /// </summary>
        IDisplayUnitInterop QueryMapElevationUnit([MarshalAs(UnmanagedType.BStr)] string mapPath);
        void UpdateMapElevationUnit([MarshalAs(UnmanagedType.BStr)] string mapPath, IDisplayUnitInterop unit);
        IDisplayUnitInterop QueryMapLocationUnit([MarshalAs(UnmanagedType.BStr)] string mapPath);
        void UpdateMapLocationUnit([MarshalAs(UnmanagedType.BStr)] string mapPath, IDisplayUnitInterop unit);
        /// <summary>
        /// The VARIANT_BOOL result maps 0 to false and any nonzero value to true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool CompareCIMObjects([MarshalAs(UnmanagedType.BStr)] string objectXMLOne, [MarshalAs(UnmanagedType.BStr)] string objectXMLTwo);
        void AddBinaryReferences(int repositoryID, string[] paths);
        /// <summary>
        /// The result crosses as a SAFEARRAY of interface pointers, and each is wrapped in its own
        /// RCW.
        /// </summary>
        IOnlineItemInterop[] QueryBasemapsFromPortal();
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryItemDataFromOnlineItem([MarshalAs(UnmanagedType.BStr)] string itemID);
        /// <summary>
        /// This returns void and takes no callback, so nothing in the signature lets the caller
        /// wait for it to finish.
        /// </summary>
        void DeleteBasemapItemsFromCacheAsync([MarshalAs(UnmanagedType.BStr)] string key);
        [return: MarshalAs(UnmanagedType.BStr)]
        string OnSignOnChanged(int repoid, [MarshalAs(UnmanagedType.BStr)] string portalUrl);

        /// <summary>
        /// The IntPtr result is a raw native value. The runtime neither wraps nor releases it, so
        /// its lifetime is not tied to any managed object.
        /// </summary>
        IntPtr GetTableHandle(
            [In, MarshalAs(UnmanagedType.I4)] int repositoryID,
            [In, MarshalAs(UnmanagedType.BStr)] string mapMemberURI);

        /// <summary>
        /// queryFilterHandle is a raw pointer sent unchanged. Both relation enums are fixed at four
        /// bytes by I4, and rangeExclusion is a VARIANT_BOOL. The time, range and floor values each
        /// travel as their own XML BSTR.
        /// </summary>
        void UpdateQueryFilter(
            [In, MarshalAs(UnmanagedType.I4)] int repositoryID,
            [In, MarshalAs(UnmanagedType.BStr)] string mapMemberURI,
            [In] IntPtr queryFilterHandle,
            [In, MarshalAs(UnmanagedType.BStr)] string timeXML,
            [In, MarshalAs(UnmanagedType.I4)] esriTimeRelation timeRelation,
            [In, MarshalAs(UnmanagedType.BStr)] string rangeXML,
            [In, MarshalAs(UnmanagedType.I4)] RangeRelation rangeRelation,
            [In, MarshalAs(UnmanagedType.VariantBool)] bool rangeExclusion,
            [In, MarshalAs(UnmanagedType.BStr)] string floorXML);

        /// <summary>
        /// The shape type comes back as a plain int, not as an enum.
        /// </summary>
        int QueryShapeTypeFromInvalidFeatureLayer(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string featureLayerURI );
        void UpdateMapMemberDataConnection(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string mapMemberPath, [MarshalAs(UnmanagedType.BStr)] string dataConnectionXML, [MarshalAs(UnmanagedType.VariantBool)] bool validate);

        /// <summary>
        /// itemInfoValue is passed by ref here, while several members above take an ItemInfoValue
        /// by value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDataConnectionFromItemInfoValue(ref ItemInfoValue itemInfoValue);

        string[] GetElevationSourceDataConnectionsFromLayerFile(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetReadableNameFromDataConnection([MarshalAs(UnmanagedType.BStr)] string dataConnectionXML);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryLayerSpatialReference(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        /// <summary>
        /// The effective minimum and maximum scales come back through two out doubles, with no
        /// return value.
        /// </summary>
        void QueryLayerEffectiveScale(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.R8)] out double pEffectiveMinScale, [MarshalAs(UnmanagedType.R8)] out double pEffectiveMaxScale);

        /// <summary>
        /// scale travels with the flag, matching UpdateLayerDefinitionRealWorldSymbolSizes and
        /// UpdateUseRealWorldSymbolSizesFlag.
        /// </summary>
        void SetUsesRealWorldSymbolSizes(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.VariantBool)] bool usesRealWorldSymbolSizes, [In, MarshalAs(UnmanagedType.R8)] double scale);
        void ReplaceMapWorkspaces(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string find, [MarshalAs(UnmanagedType.BStr)] string replace, [MarshalAs(UnmanagedType.VariantBool)] bool validate);

        void Cleanup3DAnalystResources();

        /// <summary>
        /// values crosses as a SAFEARRAY of VARIANTs, each converted by its runtime type, just as
        /// for UpdateMapMember.
        /// </summary>
        void UpdateMapProperty(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, MapProperty prop, Object[] values);

        void UpdateMapMemberFieldDescriptions(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string mapMemberPath, [MarshalAs(UnmanagedType.BStr)] string fieldDescriptionsXMLs);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryDefaultNumberFormat(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string fieldName, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        INativePropertySet QueryOGCAPIMaptilesLayerProperties(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        INativePropertySet QueryWMTSLayerProperties(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        /// <summary>
        /// pCallback is an interface the caller implements and the native side can call during the
        /// query. layerProperties is an out interface pointer wrapped in an RCW, and the BSTR
        /// return comes separately.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryAllWMSSubLayers(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath, IServiceSublayerSelectionListCallback pCallback, out INativePropertySet layerProperties);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryWMSSubLayerStyles(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        /// <summary>
        /// The supported formats come back as a SAFEARRAY of ints copied into a managed int[], not
        /// as enum values.
        /// </summary>
        int[] QueryDynamicServiceLayerSupportedImageFormats(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        /// <summary>
        /// The three feature-cache members take repositoryId in camel case. The fill members take a
        /// viewer and a manual flag, while ClearFeatureCache takes only the layers.
        /// CancelExistingFillCacheRequests takes no arguments.
        /// </summary>
        void FillFeatureCache(int repositoryId, int viewerId, double scale, [MarshalAs(UnmanagedType.VariantBool)] bool manual, [MarshalAs(UnmanagedType.VariantBool)] bool showNotification);
        void FillFeatureCacheForLayers(int repositoryId, int viewerId, string[] layers, [MarshalAs(UnmanagedType.VariantBool)] bool manual);
        void ClearFeatureCache(int repositoryId, string[] layers);

        /// <summary>
        /// count is a plain int, and the colours come back together in one BSTR and not as an
        /// array.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetColorsFromColorRamp([MarshalAs(UnmanagedType.BStr)] string colorRampXML, int count);
        /// <summary>
        /// The plural form takes a KML container and returns a SAFEARRAY of image buffers. The
        /// singular form takes one placemark and returns one buffer.
        /// </summary>
        IImageBufferInterop[] QueryPlacemarkLegendPatches(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string kmlLayerPath, IKMLContainer kmlContainer);
        IImageBufferInterop QueryPlacemarkLegendPatch(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string kmlLayerPath, IKMLPlacemark pPlacemark);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GenerateHash(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string cimuri, MapViewingMode mode);

        void RefreshKML(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        void FeatureLayerFromENCSublayer(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] layerPaths);

        void StandaloneTableFromENCSubtable(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] tablePaths);

        INativePropertySet QueryLayerDisplayFilters(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        /// <summary>
        /// Eight arrays cross as separate SAFEARRAYs: strings, and bools as VARIANT_BOOLs. Nothing
        /// in the signature requires equal lengths, so a caller should build them side by side.
        /// </summary>
        void UpdateLayerDisplayFilters(int repositoryID, string[] mapPath, string[] layerPath,
            bool[] enableDisplayFilters, string[] displayFilterArrayXMLs,
            bool[] isScaleBased, string[] activeFilter,
            string[] refreshIdentifiers);

        /// <summary>
        /// This takes repoId and two enums by value. The style comes back as a BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDefaultStyleForMap(int repoId, [MarshalAs(UnmanagedType.BStr)] string mapPath, eSymbologyType type, StyleItemType styleItemType);

        void UpdateLayerLegendHeading(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string heading, [MarshalAs(UnmanagedType.BStr)] string identifier, [MarshalAs(UnmanagedType.I4)] RendererTarget target);
        /// <summary>
        /// visualVariableLegendGroupIndex selects the legend group, in place of the legend group
        /// and class indices used by UpdateLayerLegendHeading.
        /// </summary>
        void UpdateLayerVisualVariableLegendHeading(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, 
            [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string heading, int visualVariableLegendGroupIndex, 
            [MarshalAs(UnmanagedType.BStr)] string identifier, [MarshalAs(UnmanagedType.I4)] RendererTarget target);

        /// <summary>
        /// shapeType is an out int fixed at four bytes by I4, and dataConnectionXML is an out BSTR.
        /// Both come back without a return value.
        /// </summary>
        void QueryDataConnectionFromFeatureServiceSubLayerURI([MarshalAs(UnmanagedType.BStr)] string agsServiceDataConnectionXML, [MarshalAs(UnmanagedType.I4)] out int shapeType, [MarshalAs(UnmanagedType.BStr)] out string dataConnectionXML);

        [return: MarshalAs(UnmanagedType.BStr)]
        string UpdateUseRealWorldSymbolSizesFlag([MarshalAs(UnmanagedType.BStr)] string symbolXml, [MarshalAs(UnmanagedType.VariantBool)] bool useRealWorldUnits, [In, MarshalAs(UnmanagedType.R8)] double scale);
        /// <summary>
        /// Each Async member returns an Int64 and has a void twin with the same parameters. The
        /// Int64 has the same type as cancelToken in CancelElevationSurfaceQuery. surfacesInterop
        /// is a caller-side interface that the native side receives as a pointer.
        /// </summary>
        Int64 QueryElevationSurfaceGeometryAsync(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string surfaceID, IntPtr geometry, ISurfaceZsInterop surfacesInterop);

        /// <summary>
        /// geometry is a raw pointer sent unchanged, and the runtime does not keep anything it
        /// points to alive.
        /// </summary>
        void QueryElevationSurfaceGeometry(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string surfaceID, IntPtr geometry, ISurfaceZsInterop surfacesInterop);

        Int64 QueryElevationSurfaceMapPointAsync(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string surfaceID, double x, double y, ISurfaceZsInterop surfacesInterop);

        void QueryElevationSurfaceMapPoint(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string surfaceID, double x, double y, ISurfaceZsInterop surfacesInterop);

        /// <summary>
        /// This takes one 64-bit value, the same type the four Async query members return.
        /// </summary>
        void CancelElevationSurfaceQuery(Int64 cancelToken);

        /// <summary>
        /// The layer forms take only a layer path, with no map path or surface ID.
        /// </summary>
        Int64 QueryElevationLayerGeometryAsync(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerPath, IntPtr geometry, ISurfaceZsInterop surfacesInterop);

        void QueryElevationLayerGeometry(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerPath, IntPtr geometry, ISurfaceZsInterop surfacesInterop);

        Int64 QueryElevationLayerPointAsync(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerPath, double x, double y, ISurfaceZsInterop surfacesInterop);

        void QueryElevationLayerPoint(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerPath, double x, double y, ISurfaceZsInterop surfacesInterop);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool CanQueryElevationLayer(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        /// <summary>
        /// The handles go in as an array of raw pointers, one data connection string comes back per
        /// element, and the result is copied into a managed string[].
        /// </summary>
        string[] QueryDataConnectionsFromDatasetHANDLEs(IntPtr[] datasetHandles);

        /// <summary>
        /// This takes the same arguments as UpdateMapMemberDataConnection except the validate flag,
        /// so it can be called first with the same values.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool CanUpdateMapMemberDataConnection(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string mapMemberPath, [MarshalAs(UnmanagedType.BStr)] string dataConnectionXML);

        void UpdateLayerRendererExpressionTitle(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string expressionTitle, [MarshalAs(UnmanagedType.VariantBool)] bool bivariateFieldOne, [MarshalAs(UnmanagedType.BStr)] string identifier, [MarshalAs(UnmanagedType.I4)] RendererTarget target);

        /// <summary>
        /// Despite the return of void, the outcome reaches the caller only through
        /// pImageDownloadCallback. The runtime keeps that callback's managed object alive while the
        /// native side holds it.
        /// </summary>
        void DownloadBasemapGalleryItemImageAsync([MarshalAs(UnmanagedType.BStr)] string url, [MarshalAs(UnmanagedType.BStr)] String filePath, [MarshalAs(UnmanagedType.BStr)] string itemID, [MarshalAs(UnmanagedType.Interface)] IImageDownloadCallback pImageDownloadCallback);
        /// <summary>
        /// saUpdatedSubtypeValues crosses as a SAFEARRAY of BSTRs next to the current definition
        /// XML, and the result comes back as a property set.
        /// </summary>
        INativePropertySet QueryVirtualUpdatedSubtypesOfSubtypeGroupTable(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string tablePath, [MarshalAs(UnmanagedType.BStr)] string currentSubtypeGroupTableDefinitionXML, string[] saUpdatedSubtypeValues);
        void AddRemoveSubtypeValueTables(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string tablePath, ICIMPayload[] updatedSubtypeValueTableDefinitions);
        /// <summary>
        /// Every argument here has an explicit or default COM form: I4, BSTR and a SAFEARRAY of
        /// BSTRs.
        /// </summary>
        void UpdateSubtypeLayer(
            [MarshalAs(UnmanagedType.I4)] int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] String layerPath,
            [MarshalAs(UnmanagedType.BStr)] String mapPath,
            string[] newOrderedListofSubtypeValueLayers);

        /// <summary>
        /// scale is the only numeric input, and the new layer comes back as a BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateFeatureLayerFromSelectedFeatures(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string sourceLayerPath, double scale);

        /// <summary>
        /// The extent crosses as four separate doubles in the order xMin, yMin, xMax, yMax. Both
        /// include flags are VARIANT_BOOLs, and progress comes back through pSync.
        /// </summary>
        void TakeMapOffline(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapURI, [MarshalAs(UnmanagedType.BStr)] string path, [MarshalAs(UnmanagedType.VariantBool)] bool includeRelatedRowsForStandaloneTables, [MarshalAs(UnmanagedType.VariantBool)] bool includeTileCaches,
            [MarshalAs(UnmanagedType.BStr)] string tilePackageTargetPath, double userDefinedRasterMaxScale, double userDefinedVectorMaxScale, double xMin, double yMin, double xMax, double yMax, IOfflineReplicaCallback pSync);

        /// <summary>
        /// mapUri and replicaTargetPath have no MarshalAs but still cross as BSTRs, which is the
        /// COM default for strings.
        /// </summary>
        void GenerateReplicasForMap(int repositoryID, string mapUri, string replicaTargetPath, double xMin, double yMin, double xMax, double yMax, IOfflineReplicaCallback pSync);
        void SynchronizeReplicasForMap(int repositoryID, string url, IOfflineReplicaCallback pSync);
        /// <summary>
        /// doSync is a bool without MarshalAs, which in a COM interface crosses as VARIANT_BOOL
        /// like the marked ones. The string[] result is a managed copy.
        /// </summary>
        string[] RemoveReplicasForMap(int repositoryID, string url, bool doSync, IOfflineReplicaCallback pSync);
        void DisconnectReplicasForMap(int repositoryID, string url, IOfflineReplicaCallback pSync);
        void SynchronizeReplica(string replicaUri, IOfflineReplicaCallback pSync);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetMapHasSyncEnabledLayer(int repositoryID, string mapUri, IOfflineReplicaCallback pSync);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetMapHasSyncableLayer(int repositoryID, string mapUri, IOfflineReplicaCallback pSync);
        /// <summary>
        /// Unlike the two checks above it, this takes no IOfflineReplicaCallback.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetMapHasBidirectionallySyncableLayer(int repositoryID, string mapUri);

        /// <summary>
        /// The R8 on userDefinedMaxScale matches the default for a double. ExportVectorTileCache
        /// omits it and crosses the same way.
        /// </summary>
        void ExportTileCache(int repositoryID, string mapUri, string tilePackageTargetPath, [MarshalAs(UnmanagedType.R8)] double userDefinedMaxScale, double xMin, double yMin, double xMax, double yMax, IOfflineReplicaCallback pSync);

        void ExportVectorTileCache(int repositoryID, string mapUri, string tilePackageTargetPath, double userDefinedMaxScale, double xMin, double yMin, double xMax, double yMax, IOfflineReplicaCallback pSync);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetMapHasRasterTileCacheLayer(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapURI, IOfflineReplicaCallback pSync);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetMapHasVectorTileCacheLayer(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapURI, IOfflineReplicaCallback pSync);

        /// <summary>
        /// The extent doubles are marked [In] and R8, which are their defaults. The scales come
        /// back as a SAFEARRAY copied into a new managed double[].
        /// </summary>
        double[] GetRasterTileCacheExportScalesList(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapURI, [In, MarshalAs(UnmanagedType.R8)] double xMin, [In, MarshalAs(UnmanagedType.R8)] double yMin, [In, MarshalAs(UnmanagedType.R8)] double xMax, [In, MarshalAs(UnmanagedType.R8)] double yMax, IOfflineReplicaCallback pSync);

        double[] GetVectorTileCacheExportScalesList(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapURI, [In, MarshalAs(UnmanagedType.R8)] double xMin, [In, MarshalAs(UnmanagedType.R8)] double yMin, [In, MarshalAs(UnmanagedType.R8)] double xMax, [In, MarshalAs(UnmanagedType.R8)] double yMax, IOfflineReplicaCallback pSync);

        void ClearLayerLabelVisibilityOperation(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] layerPaths);
        /// <summary>
        /// sourceTypeID is an out BSTR that comes back next to the VARIANT_BOOL result. The caller
        /// gets it whichever value the bool has.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool IsPortalSourceMapOutOfSync(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] out string sourceTypeID);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetMapSourceURI(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryDataConnectionFromFeatureServiceTableURI([MarshalAs(UnmanagedType.BStr)] string agsServiceDataConnectionXML);

        [return: MarshalAs(UnmanagedType.BStr)]
        string BuildDataConnectionFromURI([MarshalAs(UnmanagedType.BStr)] string uri);

        /// <summary>
        /// This takes no arguments, so it acts on state the native object already holds and not on
        /// a named map.
        /// </summary>
        void UpdateDefinitionsChangedByRepairMap();

        /// <summary>
        /// pStorageURI is [In, Out] by ref. The native side receives a pointer to a BSTR holding
        /// the caller's current value, and whatever BSTR is there on return becomes the caller's
        /// new string.
        /// </summary>
        void SetStorageObject(int repositoryID, [MarshalAs(UnmanagedType.BStr)]  string objectXML, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string pStorageURI);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetStorageObject(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string storageURI);

        /// <summary>
        /// The result is a two-dimensional SAFEARRAY of VARIANTs copied into object[,]. Each cell
        /// is a boxed value of whatever type its VARIANT held, so callers read its size with
        /// GetLength(0) and GetLength(1) and cast each cell.
        /// </summary>
        object[,] GetReplicaLayerMapping([MarshalAs(UnmanagedType.BStr)] string replicaPath);

        int[] GetUtilityNetworkConditions(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapURI);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool AtLeastOneDatasetIsNotDefaultVersioned(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapURI, IOfflineReplicaCallback pSync);

        /// <summary>
        /// Each stream layer member names its layer by map path and layer path. Open, close and
        /// discard take no other input.
        /// </summary>
        void UpdateStreamLayerDataConnection(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string streamLayerPath, [MarshalAs(UnmanagedType.BStr)] string streamServiceDataConnectionXML);

        void OpenStreamingConnection(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string streamLayerPath);

        void CloseStreamingConnection(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string streamLayerPath);

        void DiscardAllStreamLayerFeatures(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string streamLayerPath);

        /// <summary>
        /// These two take an ItemInfoValue by value and no repository ID, and return their layers
        /// in a property set.
        /// </summary>
        INativePropertySet QueryWFSLayersFromUrl(ItemInfoValue iiv);
        INativePropertySet QueryOGCAPILayersFromUrl(ItemInfoValue iiv);

        INumberFormatInterop GetNumberFormatInterop([MarshalAs(UnmanagedType.BStr)] string numberFormatXML);

        /// <summary>
        /// The four bools and the bool return have no MarshalAs, yet in a COM interface they cross
        /// as VARIANT_BOOLs like the marked ones.
        /// </summary>
        bool DoesFeatureRendererUseInvalidFields(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath, bool primarySymbologyOnly, 
            bool visualVariablesOnly, bool featureAggregationLabelClass, 
            RendererTarget target);

        bool CheckRendererExpressionForInvalidFields(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string expression);

        /// <summary>
        /// updatedValue is a bool sent as a VARIANT_BOOL. UpdatePreviousObservationsCount takes a
        /// plain int count and no renderer target.
        /// </summary>
        void UpdateShowPreviousObservationsOrTrackLines(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath, RendererTarget target, bool updatedValue);

        void UpdatePreviousObservationsCount(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath, int updatedValue);

        SceneLayerPackageType QuerySceneLayerPackageTypeFromLyrx(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string path);

        void SetBinningLayerContext(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerURI, bool useBins);

        /// <summary>
        /// cached is an out bool that comes back as a VARIANT_BOOL next to the statistics BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryBinningLayerDefaultStatistics(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerURI, out bool cached);

        /// <summary>
        /// The result is a raw IntPtr that the runtime neither wraps nor frees.
        /// </summary>
        IntPtr QueryFeatureGeometries(int repositoryID, int viewerId, [MarshalAs(UnmanagedType.BStr)] string layerURI, FeaturesSetType featureSetType, GeometryUnionMethod unionMethod);

        bool IsClipShapeARectangle(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapURI);
        /// <summary>
        /// The IntPtr returned has the type that CreateBinaryReferenceForClipShape takes as
        /// clipShape, so a shape can be read from one map and referenced for targetMapURI.
        /// </summary>
        IntPtr QueryClipShape(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapURI);
        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateBinaryReferenceForClipShape(int projectID, IntPtr clipShape, [MarshalAs(UnmanagedType.BStr)] string targetMapURI);
        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateBinaryReferenceForGeometry(int projectID, IntPtr geomHandle, [MarshalAs(UnmanagedType.BStr)] string folderName);
        /// <summary>
        /// The binary reference URI from CreateBinaryReferenceForGeometry or
        /// CreateBinaryReferenceForClipShape has the type this takes, and the geometry comes back
        /// as a BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryGeometryFromBinaryReference(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string binaryRefURI);

        bool DoesFeatureClassHaveSubtypes([MarshalAs(UnmanagedType.BStr)] string dataconnectionXML);
        bool DoesTableHaveSubtypes([MarshalAs(UnmanagedType.BStr)] string dataconnectionXML);

        bool IsFeatureClassMAware([MarshalAs(UnmanagedType.BStr)] string dataconnectionXML);

        /// <summary>
        /// The query and update members take the same map and layer paths, so JSON read here can be
        /// edited and passed to UpdateVectorTileLayerStyleJSON.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryVectorTileLayerStyleJSON(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        void UpdateVectorTileLayerStyleJSON(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string layerStyleJSON);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCIMDocument(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerFilePath);
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCIMDocumentFromMapMember(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapMemberUri);
        /// <summary>
        /// This takes no repository ID. It sends the XML and the target path only.
        /// </summary>
        void SaveCIMDocument([MarshalAs(UnmanagedType.BStr)] string layerXML, [MarshalAs(UnmanagedType.BStr)] string layerFilePath);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool SupportsSymbolLookup(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        /// <summary>
        /// fid is a C# long, so it crosses as a 64-bit integer, and viewerId is a 32-bit int.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string LookupSymbol(int repositoryID, int viewerId, long fid, [MarshalAs(UnmanagedType.BStr)] string layerPath);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool QueryIsLayerDatasourceBeingEdited(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);

        /// <summary>
        /// layerName and customKey both default to "", which crosses as zero-length BSTRs and not
        /// as null ones.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateGraphicsLayer(int projectID, [MarshalAs(UnmanagedType.BStr)] string intendedMapURI, [MarshalAs(UnmanagedType.BStr)] string layerName = "", [MarshalAs(UnmanagedType.BStr)] string customKey = "");

        [return: MarshalAs(UnmanagedType.BStr)]
        string CheckForDatumTransformationErrors(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapURI);
        INativePropertySet QueryDatumTransformationsForMap(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapURI, int xyWkId, [MarshalAs(UnmanagedType.BStr)] string xyWkt, int vcsWkId, [MarshalAs(UnmanagedType.BStr)] string vcsWkt);

        /// <summary>
        /// SizeParamIndex = 1 means the native side reads the length of collection from the second
        /// parameter (zero-based index 1), collectionSize. An array of 3 must be sent with 3.
        /// </summary>
        INativePropertySet QueryDatumTransformationsFromCollection([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]
                                                                   QueryDatumTransformationArgs[] collection, int collectionSize,
                                                                   [MarshalAs(UnmanagedType.BStr)] string spatialFilterExtent);
        /// <summary>
        /// The source and target spatial references each travel as four values: a WKID int, a WKT
        /// BSTR, a vertical WKID int and a vertical WKT BSTR. The choices come back as a SAFEARRAY
        /// of property sets.
        /// </summary>
        INativePropertySet[] QueryDatumTransformationChoices([MarshalAs(UnmanagedType.BStr)] string spatialFilterExtent,
                                                             int sourceWKID, [MarshalAs(UnmanagedType.BStr)] string sourceWKT, int sourceVCSWKID, [MarshalAs(UnmanagedType.BStr)] string sourceVCSWKT,
                                                             int targetWKID, [MarshalAs(UnmanagedType.BStr)] string targetWKT, int targetVCSWKID, [MarshalAs(UnmanagedType.BStr)] string targetVCSWKT);
        INativePropertySet QueryDatumTransformationDetails([MarshalAs(UnmanagedType.BStr)] string transformXML);

        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateValidFeatureClassName([MarshalAs(UnmanagedType.BStr)] string workspacePath, [MarshalAs(UnmanagedType.BStr)] string name);

        /// <summary>
        /// This overload and the one below it each take their own vtable slot, in this order, so
        /// neither may be moved. C# picks between them by argument count. This one has four string
        /// inputs, two input VARIANT_BOOLs and two outs, while the other has three string inputs
        /// and one input VARIANT_BOOL.
        /// </summary>
        void SetUpModificationLayer(int projectID, [MarshalAs(UnmanagedType.BStr)] string spatialRefInfo, [MarshalAs(UnmanagedType.BStr)] string vcsSpatialRefInfo, [MarshalAs(UnmanagedType.BStr)] string workspacePath, [MarshalAs(UnmanagedType.BStr)] string layerName, [MarshalAs(UnmanagedType.VariantBool)] bool import, [MarshalAs(UnmanagedType.VariantBool)] bool setUpForMasking, [MarshalAs(UnmanagedType.VariantBool)] out bool success, [MarshalAs(UnmanagedType.BStr)] out String fullFCName);

        /// <summary>
        /// The form the integrated mesh modification helper calls: the map's path in place of the spatial references.
        /// </summary>
        void SetUpModificationLayer(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapURI, [MarshalAs(UnmanagedType.BStr)] string workspacePath, [MarshalAs(UnmanagedType.BStr)] string layerName, [MarshalAs(UnmanagedType.VariantBool)] bool import, [MarshalAs(UnmanagedType.VariantBool)] out bool success, [MarshalAs(UnmanagedType.BStr)] out String fullFCName);

        void SelectGraphics(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapURI, string[] elementNames);

        void RemoveLinkCharts(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] linkChartPaths, [MarshalAs(UnmanagedType.VariantBool)] bool prepareUndo = false);

        void RemoveTimelines(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] timelinePaths, [MarshalAs(UnmanagedType.VariantBool)] bool prepareUndo = false);

        INativePropertySet QueryDatasources(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string cimPath);

        /// <summary>
        /// SizeParamIndex = 3 counts repositoryID, itemIdentifier, updateArgs and then
        /// updateArgsSize, so the native side reads the array's length from updateArgsSize. Passing
        /// 5 items requires 5 there. Both callbacks are caller-implemented interfaces that the
        /// native side can call during the update.
        /// </summary>
        void UpdateDatasources(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string itemIdentifier,
                               [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] UpdateDatasourceArgs[] updateArgs, int updateArgsSize,
                               [MarshalAs(UnmanagedType.VariantBool)] bool validate, IDataSourcesEditorCallback callback, IDataSourcesStatusUpdateCallback statusCallback);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool ValidateDatasource(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string dataConnectionXML, [MarshalAs(UnmanagedType.BStr)] string newPath);

        /// <summary>
        /// sdeFilePath has no MarshalAs and still crosses as a BSTR, which is the COM default for
        /// strings.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetConnectionStringFromSdeFile(string sdeFilePath);

        /// <summary>
        /// The storage size comes back as an 8-byte double and the element count as a 64-bit
        /// integer. The two matching limit members return the same types, so each pair compares
        /// like with like.
        /// </summary>
        [return: MarshalAs(UnmanagedType.R8)]
        Double GetStorageSizeOfElementsInMap(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath);

        [return: MarshalAs(UnmanagedType.I8)]
        Int64 GetCountOfElementsInMap(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath);

        [return: MarshalAs(UnmanagedType.I8)]
        Int64 GetElementCountLimitPerMap(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath);

        [return: MarshalAs(UnmanagedType.R8)]
        Double GetElementSizeLimitPerMap(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath);

        /// <summary>
        /// The VARIANT_BOOL result maps any nonzero value to true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool CanInsertElementsInMap(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDefaultGraphicsLayerName();

        /// <summary>
        /// fid and outlineType are both 64-bit, and the result is a raw IntPtr that the runtime
        /// neither wraps nor frees.
        /// </summary>
        IntPtr GetGraphicsOutline(int projectID, int viewerId, [MarshalAs(UnmanagedType.BStr)] string featureLayerURI, Int64 fid, Int64 outlineType);

        /// <summary>
        /// The object returned has the type that GetKnowledgeGraphIdSetAsNativePropertySet and
        /// AddKnowledgeGraphLayer take, so a caller can create it here before calling either.
        /// </summary>
        IKnowledgeGraphIdSetInterop CreateKnowledgeGraphIdSetInterop();
        INativePropertySet GetKnowledgeGraphIdSetAsNativePropertySet(IKnowledgeGraphIdSetInterop idSetInterop);

        [return: MarshalAs(UnmanagedType.BStr)]
        string AddKnowledgeGraphLayer(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string dataConnectionXML, IKnowledgeGraphIdSetInterop idSetsInterop);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTypeNameFromLinkChartSubLayer(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapURI, [MarshalAs(UnmanagedType.BStr)] string layerURI);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetKnowledgeGraphLayerOverrides(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerURI);

        /// <summary>
        /// overridesXML goes in as one BSTR, in the same string form that
        /// GetKnowledgeGraphLayerOverrides returns.
        /// </summary>
        void SetKnowledgeGraphLayerOverrides(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerURI, [MarshalAs(UnmanagedType.BStr)] string overridesXML);

        void ResetKnowledgeGraphLayerLabelOverrides(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerURI);

        void SetKnowledgeGraphLayerSchema(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerURI, [MarshalAs(UnmanagedType.BStr)] string schema);

        void CancelExistingFillCacheRequests();

        /// <summary>
        /// The three results come back through outs: a BSTR, an interface pointer wrapped in an
        /// RCW, and an enum fixed at four bytes by I4.
        /// </summary>
        void ParseUrlForAddDataFromPath([MarshalAs(UnmanagedType.BStr)] string url,
                                        [MarshalAs(UnmanagedType.BStr)]out string baseURL,
                                        [MarshalAs(UnmanagedType.Interface)]out INativePropertySet customParameters,
                                        [MarshalAs(UnmanagedType.I4)]out AddDataServiceType serviceType);

        /// <summary>
        /// addDataConnectionXML has no MarshalAs and crosses as a BSTR. The return is marked BSTR
        /// explicitly.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetEncodedCustomParametersString(string addDataConnectionXML);

        void UpdateRulePackagesAfterSaveFromUntitled(int repositoryID, string mapPath, [MarshalAs(UnmanagedType.BStr)] string find, [MarshalAs(UnmanagedType.BStr)] string replace);
        /// <summary>
        /// The bool has no MarshalAs and crosses as a VARIANT_BOOL, and the path comes back as a
        /// string.
        /// </summary>
        string GetParcelClassPredefinedRuleFilePath(string dataConnectionXML, bool substituteFilenameToken);

        IColorMgmtArgsInterop CreateColorMgmtArgsInterop();

        /// <summary>
        /// colorModel crosses as an enum value, and each profile crosses as a BSTR.
        /// CreateColorMgmtArgsInterop above takes no inputs.
        /// </summary>
        IColorMgmtArgsInterop GetColorMgmtArgsInterop(
            ColorModel colorModel,
            [MarshalAs(UnmanagedType.BStr)] string rgbColorProfile,
            [MarshalAs(UnmanagedType.BStr)] string cmykColorProfile);

        string CreateBinningFeatureReduction(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapURI, [MarshalAs(UnmanagedType.BStr)] string layerURI, [MarshalAs(UnmanagedType.VariantBool)] bool isClientSide);
        bool IsDatabaseQueryRequiredForRendererField(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerURI);
        /// <summary>
        /// The result is a plain int, while GetFilteredMapMembers takes an AsyncFilterType enum for
        /// the same container path.
        /// </summary>
        int CheckAsyncFilterEligibility(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapMemberContainerPath);
        string[] GetFilteredMapMembers(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapMemberContainerPath, AsyncFilterType asyncFilterType);

        /// <summary>
        /// One member serves both directions through the create flag. optionalXML travels in either
        /// case, and a null crosses as a null BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateOrDestroyClustering(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapURI, [MarshalAs(UnmanagedType.BStr)] string layerURI, bool create, [MarshalAs(UnmanagedType.BStr)] string optionalXML);

        void UpdateCatalogLayerContent(int repositoryId, int viewerId, [MarshalAs(UnmanagedType.BStr)] string mapURI, [MarshalAs(UnmanagedType.BStr)] string layerURI, [MarshalAs(UnmanagedType.VariantBool)] bool updateLayersOrder);
        void UpdateCatalogLayersContentOnAllViews(int repositoryId, string[] mapPaths);

        /// <summary>
        /// viewerId is a C# long here, so it crosses as 64 bits, while UpdateCatalogLayerContent
        /// and other viewer members take a 32-bit int. The two are not interchangeable at the
        /// boundary.
        /// </summary>
        string[] QueryVisibleCatalogDatasetSublayers(int repositoryId, long viewerId, [MarshalAs(UnmanagedType.BStr)] string catalogLayerURI);

        long QueryCatalogSublayerFeatureID(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string catalogSublayerURI);

        /// <summary>
        /// Three bool flags go with three XML strings. The strings and bools have no MarshalAs and
        /// so cross as BSTRs and VARIANT_BOOLs. GetDefaultEffects returns the same three strings
        /// and the colour mode through outs.
        /// </summary>
        void SetDefaultEffects(int repositoryID, string mapPath, bool setVisualEffect, bool setCameraEffect, bool postprocessingEffects, string visualEffectXML, string cameraEffectXML, string postprocessingEffectsXML, ColorVisionDeficiencyType colorVisionMode);

        /// <summary>
        /// The three outs are written by the native side and copied into managed strings, and
        /// colorVisionMode comes back as an enum value.
        /// </summary>
        void GetDefaultEffects(int repositoryID, string mapPath, [MarshalAs(UnmanagedType.VariantBool)] bool getVisualEffect, [MarshalAs(UnmanagedType.VariantBool)] bool getCameraEffect, [MarshalAs(UnmanagedType.VariantBool)] bool getPostprocessingEffects, out string visualEffectXML, out string cameraEffectXML, out string postprocessingEffectsXML, out ColorVisionDeficiencyType colorVisionMode);

        /// <summary>
        /// The data connections cross as a SAFEARRAY, and the added layers come back in an
        /// IAddDataResultInterop like the other add methods.
        /// </summary>
        IAddDataResultInterop AddElevationSurfaceLayersFromSources(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] dataConnectionXMLs);

        void UpdateFeatureDrawOrder(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapURI, [MarshalAs(UnmanagedType.BStr)] string layerURI, [MarshalAs(UnmanagedType.BStr)] string updatedFeatureSortInfosXML);

        /// <summary>
        /// This checks draw order by layer URI alone, while UpdateFeatureDrawOrder also takes the
        /// map URI.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool DoesFeatureDrawOrderUseInvalidFields(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerURI);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTiles3DLayerDataSourceErrors([MarshalAs(UnmanagedType.BStr)] string uri);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool IsDataSourceForTiles3DLayer([MarshalAs(UnmanagedType.BStr)] string uri);

        /// <summary>
        /// uri has no MarshalAs but still crosses as a BSTR, the same as the explicitly marked uri
        /// in IsDataSourceForTiles3DLayer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool IsDataSourceForGaussianSplatLayer(string uri);

        /// <summary>
        /// outputPath is marked [In] BSTR, and the map members cross as a SAFEARRAY keyed by
        /// project ID.
        /// </summary>
        void ExternalizeBinaryReferences(
            int projectID,
            string[] mapMemberPaths,
            [In, MarshalAs(UnmanagedType.BStr)] string outputPath);
        void SaveItemsToStyle(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string styleName, bool includeDuplicateItems);

        void RefreshLegendSymbols(int repositoryID, string[] mapPaths);

        /// <summary>
        /// customSurfaceURI and featureElevationExpression travel as BSTRs with the elevation type,
        /// and a null for either crosses as a null BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool ValidateLayerElevation(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string mapPath, LayerElevationType elevationType, [MarshalAs(UnmanagedType.BStr)] string customSurfaceURI, [MarshalAs(UnmanagedType.BStr)]  string featureElevationExpression);

        /// <summary>
        /// The valid types come back as a SAFEARRAY of ints and not as LayerElevationType values.
        /// </summary>
        int[] GetValidLayerElevationTypes(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string mapPath);

        /// <summary>
        /// The offset and exaggeration are 8-byte doubles, and unit is a BSTR. The layer path comes
        /// before the map path here, as in ValidateLayerElevation.
        /// </summary>
        void SetLayerElevationType(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string mapPath, LayerElevationType elevationType,
            [MarshalAs(UnmanagedType.BStr)] string featureElevationExpression, double cartographicOffsetZ, [MarshalAs(UnmanagedType.BStr)] string unit, double verticalExaggeration, [MarshalAs(UnmanagedType.BStr)] string customSurfaceURI);

        /// <summary>
        /// The flag set here is the one read by QueryFieldTypesMappedForCompatibility. Neither
        /// member takes a repository.
        /// </summary>
        void UpdateFieldTypesMappedForCompatibility([In, MarshalAs(UnmanagedType.VariantBool)] bool flag);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool QueryFieldTypesMappedForCompatibility();

        void SyncMapWithRemoteUpdate(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath);

        void OnProjectHomeFolderChanged(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string oldPath, [MarshalAs(UnmanagedType.BStr)] string newPath);

        /// <summary>
        /// Four BSTRs go in and one rebuilt connection XML comes back, with no repository ID.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string BuildUpdatedDataConnection([MarshalAs(UnmanagedType.BStr)] string dataConnectionXML, [MarshalAs(UnmanagedType.BStr)] string workspaceConnectionString, [MarshalAs(UnmanagedType.BStr)] string parentDatasetName, [MarshalAs(UnmanagedType.BStr)] string datasetName);
        string[] GetPreplannedMapAreaInfos([MarshalAs(UnmanagedType.BStr)] string webMapUrl, [MarshalAs(UnmanagedType.BStr)] string tempDirPath);
        /// <summary>
        /// isCompleted is a ref VARIANT_BOOL. The native side sees the caller's current value and
        /// can write back a new one, which is copied into the caller's variable on return.
        /// </summary>
        void DownloadPreplannedMapArea([MarshalAs(UnmanagedType.BStr)] string webMapUrl, [MarshalAs(UnmanagedType.BStr)] string mapAreaId,
            [MarshalAs(UnmanagedType.BStr)] string mmpkDownloadPath, [MarshalAs(UnmanagedType.BStr)] string baseMapFilePath,
            IOfflineReplicaCallback pSync, [MarshalAs(UnmanagedType.VariantBool)] ref bool isCompleted);
        /// <summary>
        /// doSync is a VARIANT_BOOL, and the string[] result is a managed copy of the returned
        /// SAFEARRAY.
        /// </summary>
        string[] SyncPreplannedMapArea([MarshalAs(UnmanagedType.BStr)] string mmpkPath, [MarshalAs(UnmanagedType.VariantBool)] bool doSync, IOfflineReplicaCallback pSync);
        string[] RemoveReplicasForMapArea(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string url, IOfflineReplicaCallback pSync);

        /// <summary>
        /// The four effects members and UpdateFeatureEffectsWhereClause each end with
        /// symbologyIdentifier. Only the two XML updates take a redrawLayer flag.
        /// </summary>
        void UpdateLayerEffects(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, 
            [MarshalAs(UnmanagedType.BStr)] string updatedLayerEffectsXML, [MarshalAs(UnmanagedType.VariantBool)] bool redrawLayer, 
            [MarshalAs(UnmanagedType.BStr)] string symbologyIdentifier);
        void UpdateFeatureEffects(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath,
            [MarshalAs(UnmanagedType.BStr)] string updatedFeatureEffectsXML, [MarshalAs(UnmanagedType.VariantBool)] bool redrawLayer,
            [MarshalAs(UnmanagedType.BStr)] string symbologyIdentifier);
        void UpdateLayerEffectsEnabled(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, 
            [MarshalAs(UnmanagedType.VariantBool)] bool effectsEnabled, [MarshalAs(UnmanagedType.BStr)] string symbologyIdentifier);
        /// <summary>
        /// effectsMode crosses as an enum value, where the other effects members send XML or a
        /// VARIANT_BOOL.
        /// </summary>
        void UpdateLayerEffectsMode(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, LayerEffectsMode effectsMode, [MarshalAs(UnmanagedType.BStr)] string symbologyIdentifier);

        void UpdateFeatureEffectsWhereClause(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath,
            [MarshalAs(UnmanagedType.BStr)] string updatedWhereClause, [MarshalAs(UnmanagedType.BStr)] string symbologyIdentifier);

        string[] QueryDefinitionReferencesTo(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string path);

        /// <summary>
        /// Besides the returned property set, the old and new IDs come back through two outs, and
        /// each is wrapped in an RCW.
        /// </summary>
        INativePropertySet ResetLayerAndTableServiceIDs(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, out INativePropertySet oldServiceIDs, out INativePropertySet newServiceIDs);

        /// <summary>
        /// The new service and relate IDs go in as property sets, such as those
        /// ResetLayerAndTableServiceIDs returns. The old IDs come back through an out.
        /// </summary>
        INativePropertySet SetLayerAndTableServiceIDs(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, INativePropertySet newServiceIDs, INativePropertySet newRelateIDs, out INativePropertySet oldServiceIDs);

        /// <summary>
        /// layerID is a plain int, and invalidRenderingMode is a bool without MarshalAs, which
        /// crosses as a VARIANT_BOOL.
        /// </summary>
        void SetGaussianSplatDrawState(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, int layerID, bool invalidRenderingMode);

        /// <summary>
        /// This takes only a portal URL as a BSTR, with no repository or map.
        /// </summary>
        void SetGoogleBasemapAPIKeyDisabledDrawState([MarshalAs(UnmanagedType.BStr)] string portalUrl);

        /// <summary>
        /// Brings the map (by path) in line with the map of its portal item, and that item's source map with it.
        /// </summary>
        void SynchronizePortalItemMapAndSyncPortalItemSourceMap([MarshalAs(UnmanagedType.BStr)] string mapPath);

        /// <summary>
        /// Adds a source for each data connection to each of the map's elevation surfaces (by ID) at the index;
        /// tells whether any was added and whether a transformation was added or is missing.
        /// </summary>
        IAddDataResultInterop InsertElevationSources(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] dataConnectionXMLs, string[] mapElevationSurfaceIDs, int index, [MarshalAs(UnmanagedType.VariantBool)] out bool dataAdded, out TransformationNotification transformationNotification);

        /// <summary>
        /// Puts the elevation sources (their CIM XML) into the map's elevation surfaces (by ID) at the index, taken
        /// from the surfaces that hold them, or copied when asked.
        /// </summary>
        IAddDataResultInterop MoveElevationSources(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, string[] mapElevationSurfaceIDs, int index, string[] elevationSourceXMLs, [MarshalAs(UnmanagedType.VariantBool)] bool copy, [MarshalAs(UnmanagedType.VariantBool)] out bool dataAdded);
    }
}
