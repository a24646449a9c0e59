/*
 * Declares the managed binding to a native layout service reached through COM, under the GUID on
 * the interface. Calls such as GetLayout, SetPage, Print or Export name their target with a
 * numeric project or repository ID plus a layout path or URI string. They then read or write
 * layout definitions, pages, map series, element flags, map frames, map grids, color settings or
 * printed and exported output. Strings cross as BSTRs and arrays as SAFEARRAYs. No method uses
 * PreserveSig, so a failing native HRESULT surfaces as an exception instead of a return value.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;

namespace ServiceContracts
{
  /// <summary>
  /// ComImport with InterfaceIsIUnknown binds each method to a vtable slot by its position in this
  /// declaration. The members must therefore stay in the native interface's order: inserting,
  /// removing or reordering one shifts every later slot and calls the wrong native method.
  /// EditorBrowsable Never only hides the interface from IntelliSense and has no effect on
  /// marshaling.
  /// </summary>
  [Guid("A0C42EE6-0755-4EF9-BB40-584A4B36460B"), ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface ILayoutService
  {
    /// <summary>
    /// The BSTR result is the native method's trailing out-value, copied into a new managed string.
    /// The HRESULT the native method actually returns is checked by the runtime and thrown on
    /// failure.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string CreateLayout(int projectID, ICIMPayload page);

    /// <summary>
    /// oldPath goes in as a BSTR allocated for the call and freed after it. The native side
    /// receives it as input only, so the caller's string is never changed.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string CopyLayout(int projectID, [MarshalAs(UnmanagedType.BStr), In] string oldPath);

    /// <summary>
    /// This method names its first argument repositoryID where CreateLayout and CopyLayout say
    /// projectID; both are 32-bit ints. GPGetMapInfo and several later methods instead take a
    /// 64-bit long, and each width must match the native signature exactly.
    /// </summary>
    void RemoveLayout(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, bool removeMaps);

    /// <summary>
    /// The false default for overwrite is filled in by the C# compiler at each call site. The
    /// native method therefore always receives an explicit value, and changing the default affects
    /// only callers compiled afterwards.
    /// </summary>
    void SaveLayoutAsPagXFile(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutUri, [MarshalAs(UnmanagedType.BStr), In] string fullPathToPagXFile, bool overwrite = false);

    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryLayoutJSON(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutUri);

    [return: MarshalAs(UnmanagedType.BStr)]
    string ImportLayoutJSON(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutJSON, bool markDatasetsTransient, bool importLayoutMaps, bool isClone);

    /// <summary>
    /// The I4 result is the native out-value, not an HRESULT; what the number means is decided by
    /// the native side. The same holds for the int results of GetAppActiveLayoutViewInfo,
    /// OpenLayoutView and CloseLayoutViews.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I4)]
    int OpenLayout(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath);

    /// <summary>
    /// ICIMPayload crosses as a COM interface pointer. A returned one is held through a runtime
    /// callable wrapper, and a null native pointer comes back as null.
    /// </summary>
    ICIMPayload GetLayout(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath);

    void SetLayout(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, ICIMPayload layout);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetName(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath);

    void SetName(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string name);

    ICIMPayload GetPage(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath);

    /// <summary>
    /// PageUpdateHint crosses as its underlying integer value. resizeElements uses the default COM
    /// marshaling of bool, which is VARIANT_BOOL, so true arrives as -1 and false as 0.
    /// </summary>
    void SetPage(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, ICIMPayload pagePayload, 
      PageUpdateHint hint, bool resizeElements);

    /// <summary>
    /// layoutPath is an out BSTR that the native side allocates. The marshaler copies it into a
    /// managed string and frees the BSTR, and a null BSTR gives a null string.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I4)]
    int GetAppActiveLayoutViewInfo([MarshalAs(UnmanagedType.BStr), Out] out string layoutPath);

    [return: MarshalAs(UnmanagedType.I4)]
    int GetAppActiveReportViewInfo([MarshalAs(UnmanagedType.BStr), Out] out string reportPath);

    ICIMPayload GetMapSeries(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath);

    void SetMapSeries(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, ICIMPayload mapSeriesPayload);

    void RefreshMapSeries(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, bool queryOnly);

    void ShowMapSeriesPage(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, long pageID);

    /// <summary>
    /// elementNames and partIDs go in as two separate SAFEARRAYs of BSTR. The bool[] result has no
    /// MarshalAs, so it takes the default SAFEARRAY marshaling for arrays in COM methods.
    /// </summary>
    bool[] GetElementPartFlag(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] elementNames, 
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] partIDs, ElementFlagTypes flagType);

    /// <summary>
    /// flags uses the same VT_BOOL SAFEARRAY form that GetElementPartFlag returns, so an array read
    /// from that method can be edited and passed back here.
    /// </summary>
    void SetElementPartFlag(int projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] elementNames, 
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] partIDs, ElementFlagTypes flagType, 
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BOOL), In] bool[] flags);

    ICIMPayload[] QueryAsGraphicElements(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] surroundNames);

    /// <summary>
    /// printProps is passed by ref with In and Out: the struct is marshaled to native memory before
    /// the call and copied back after it. Any fields the native side changes therefore show up in
    /// the caller's variable.
    /// </summary>
    void SetPrinterMarginsAndTilingLines(int repositoryId, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, bool showPrinterMargins, bool showTilingLines, [In, Out] ref BGLPrinterSettings printProps);

    /// <summary>
    /// pPageIds is a SAFEARRAY of VT_I8, so every page ID keeps all 64 bits. exportEventsCallback
    /// goes across as an interface pointer that the native side can call back into. printProps and
    /// analysisProps both come back after the call, as in SetPrinterMarginsAndTilingLines.
    /// </summary>
    void Print(int repositoryId, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [In, Out] ref BGLPrinterSettings printProps, 
      [In, Out] ref esriBGLExploratoryAnalysisProps analysisProps, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I8), In] long[] pPageIds, 
      IExportEventsCallback exportEventsCallback, bool printAsImage);

    /// <summary>
    /// analysisProps is the only parameter here passed by ref, so it is the only one whose native
    /// changes reach the caller's own variable. The page IDs and callback cross as in Print.
    /// </summary>
    void Export(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, AdvancedExportFormat exportFormat, 
      ExportParameters exportParameters, ExportFileOptions exportFileOptions, [In, Out] ref esriBGLExploratoryAnalysisProps analysisProps, 
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I8), In] long[] pPageIds, IExportEventsCallback exportEventsCallback);

    /// <summary>
    /// This method takes no layout, ID or session argument, so nothing in its signature says which
    /// Export or Print call it applies to. IPresentationService.CancelExport, by contrast, takes a
    /// session ID.
    /// </summary>
    void CancelExport();

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetMapFrameExtent(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string mapFrameName);

    void SetMapFrameExtent(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string mapFrameName, 
      [MarshalAs(UnmanagedType.BStr), In] string extentXML);

    void SetMapFrameView(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string mapFrameName, 
      [MarshalAs(UnmanagedType.BStr), In] string viewXML);

    void SetMapFrameBookmark(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string mapFrameName, 
      [MarshalAs(UnmanagedType.BStr), In] string bookmarkXML);

    /// <summary>
    /// mapPath has no MarshalAs, and a string parameter in a COM interface defaults to BSTR. It
    /// therefore crosses in the same form as the attributed strings around it.
    /// </summary>
    void RefreshMap(int repositoryID, string mapPath, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] layerPaths, 
      RefreshMapHint hint);

    /// <summary>
    /// The explicit VariantBool here matches the default COM marshaling of bool used by methods
    /// such as SetPage, so both forms send true as -1.
    /// </summary>
    void ApplyTimeStamp(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.VariantBool), In] bool isPrintCommand);

    /// <summary>
    /// repositoryID is a C# long here, which is 64 bits, unlike the int IDs of CreateLayout and its
    /// neighbours. The native parameter must be a 64-bit integer, not a C++ long, which is 32 bits
    /// on Windows. All four outs are written by the native side and copied back after the call
    /// returns.
    /// </summary>
    void GPGetMapInfo(long repositoryID, [MarshalAs(UnmanagedType.BStr), In] string cimMapPath, [MarshalAs(UnmanagedType.R8), Out] out double width, 
      [MarshalAs(UnmanagedType.R8), Out] out double height, [MarshalAs(UnmanagedType.I8), Out] out long scale, [MarshalAs(UnmanagedType.I4), Out] out esriUnits units);

    /// <summary>
    /// wkid comes back here as a 64-bit value, while ILayoutSync.OnSpatialReferenceInfo declares
    /// its wkid as a 32-bit int. Moving a value from one to the other needs an explicit conversion.
    /// </summary>
    void GPGetSRInfo(long repositoryID, [MarshalAs(UnmanagedType.I8), Out] out long wkid, [MarshalAs(UnmanagedType.BStr), Out] out string wkt);

    void QueryColorManagement(long repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.I4), Out] out ColorModel colorModel, [MarshalAs(UnmanagedType.BStr), Out] out string RGBColorProfile, [MarshalAs(UnmanagedType.BStr), Out] out string CMYKColorProfile);

    void UpdateColorManagement(long repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, ColorModel colorModel, [MarshalAs(UnmanagedType.BStr), In] string RGBColorProfile, [MarshalAs(UnmanagedType.BStr), In] string CMYKColorProfile);

    void UpdateBookmark(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string mapPath, [MarshalAs(UnmanagedType.BStr), In] string bookmarkName, 
      [MarshalAs(UnmanagedType.BStr), In] string oldBookmarkName, ArcGIS.Desktop.Mapping.BookmarkEvent hint);

    [return: MarshalAs(UnmanagedType.BStr)]
    string RefreshChart(long repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string chartFrame);

    [return: MarshalAs(UnmanagedType.BStr)]
    string OpenWebMapFromFileOrJSON(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string webMapFilePathOrJSON);

    /// <summary>
    /// symRefXml has no MarshalAs and so crosses as a BSTR. The result is read as a VARIANT_BOOL,
    /// where 0 becomes false and any other value becomes true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool SymbolDraws(string symRefXml);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetMapGridBoundary(long repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string mapFrameName, 
      [MarshalAs(UnmanagedType.BStr), In] string mapGridName);

    /// <summary>
    /// selectedPageIds comes back as a SAFEARRAY of 32-bit ints. ShowMapSeriesPage, Print and
    /// GetPageIdsForExport use 64-bit longs for page IDs instead.
    /// </summary>
    void GPSelectedMapSeriesPages(long repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4), Out] out int[] selectedPageIds);

    [return: MarshalAs(UnmanagedType.R8)]
    double QueryMapGridInterval(long repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string mapFrameName, 
      [MarshalAs(UnmanagedType.BStr), In] string mapGridName);

    void RefreshDrawing(long repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath);

    void CancelDrawing();

    /// <summary>
    /// pageIds is a SAFEARRAY of VT_I4 here, while ILayoutSync.OnPrintPages takes its page IDs as
    /// VT_I8. Passing IDs between the two needs a conversion from int to long.
    /// </summary>
    void GPPrintPages(long projectID, [MarshalAs(UnmanagedType.BStr), In] string layoutURI, [MarshalAs(UnmanagedType.BStr), In] string proposedFileName, 
      [MarshalAs(UnmanagedType.VariantBool), In] bool exportAsPageNames, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4), In] int[] pageIds, 
      ExportParameters exportParameters);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GenerateMapGridEdges(long repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string mapFrameName, 
      [MarshalAs(UnmanagedType.BStr), In] string mapGridName);

    [return: MarshalAs(UnmanagedType.BStr)]
    string ClearMapGridEdges(long repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string mapFrameName, 
      [MarshalAs(UnmanagedType.BStr), In] string mapGridName);

    /// <summary>
    /// The returned SAFEARRAY of BSTR is unpacked into a new managed string[].
    /// GetMapGridXMLEdgeGeometries returns the same form but takes the frame and grid as XML
    /// strings instead of names.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] GetMapGridEdgeGeometries(long repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string mapFrameName, 
      [MarshalAs(UnmanagedType.BStr), In] string mapGridName);

    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] GetMapGridXMLEdgeGeometries(long repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string mapFrameXML, 
      [MarshalAs(UnmanagedType.BStr), In] string mapGridXML);

    bool IsMapFrameRectangular(long repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string mapFrameName);

    void UpdateSimulateOverprint(int currentProjectId, [MarshalAs(UnmanagedType.BStr), In] string uRI, [MarshalAs(UnmanagedType.VariantBool), In] bool originalSimulateOverprint);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GridsToFeatures(long repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string mapFrameName, 
      [MarshalAs(UnmanagedType.BStr), In] string gridName, [MarshalAs(UnmanagedType.BStr), In] string featureDatasetConnectionXML, [MarshalAs(UnmanagedType.BStr), In] string outputGridName);

    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] GetFeatureDatasetNames([MarshalAs(UnmanagedType.BStr), In] string workspaceConnectionXML);

    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool AreLayoutsLoaded(int repositoryID);

    [return: MarshalAs(UnmanagedType.I4)]
    int OpenLayoutView([MarshalAs(UnmanagedType.BStr), Out] out string layoutPath);

    [return: MarshalAs(UnmanagedType.I4)]
    int CloseLayoutViews([MarshalAs(UnmanagedType.BStr), In] string viewType, [MarshalAs(UnmanagedType.BStr), In] string layoutPath);

    void WaitForMapFrameView([MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string mapFrameName, 
      [MarshalAs(UnmanagedType.VariantBool), In] bool syncViewer);

    void SaveDefaultColorVisionDeficiencyMode(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, ColorVisionDeficiencyType colorVisionMode);

    ColorVisionDeficiencyType GetDefaultColorVisionDeficiencyMode(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath);

    [return: MarshalAs(UnmanagedType.BStr)]
    string ScanForHyperlinks([MarshalAs(UnmanagedType.BStr), In] string text);

    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryMapGridFromStyleTemplate(long repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.BStr), In] string mapFrameName, 
      [MarshalAs(UnmanagedType.BStr), In] string gridStyleItemXml);

    /// <summary>
    /// elementNames has no In attribute, but an array passed by value is marshaled In by default,
    /// so nothing the native side writes into it is copied back. isPlacementUpdateRequired defaults
    /// to true at the call site.
    /// </summary>
    void ConvertUnits(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] elementNames, 
      [MarshalAs(UnmanagedType.R8), In] double conversionFactor, esriUnits fromPageUnits, esriUnits toPageUnits, bool isPlacementUpdateRequired = true);

    /// <summary>
    /// The result uses the same VT_I8 SAFEARRAY form that Print and Export take as pPageIds, so it
    /// can be handed straight to either method.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I8)]
    long[] GetPageIdsForExport(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, ExportPages pagesToExport, [MarshalAs(UnmanagedType.BStr), In] string customPages, bool orderByGroup);

    /// <summary>The layout's color model (RGB or CMYK), which the color model operation sets and sets back on undo.</summary>
    void SetColorModel(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath, ColorModel colorModel);

    /// <summary>
    /// Inserts the elements given as CIM XML, each into the group element of the same index (none for an empty name) at the
    /// index given with it.
    /// </summary>
    void InsertElements(int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string layoutPath,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] elementXmls,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] groupElementNames,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4), In] int[] indices);
  }
}
