/*
 * Declares the native raster layer service that managed code calls to create and update
 * colorizers, adjust gamma, contrast, resampling, stretch and band combination, compute
 * statistics, histograms, class breaks and unique values, and query bands, dimensions, image
 * service details and rasters in view. Layers are named by an integer project or repository ID, a
 * map path and a layer path, and most definitions cross the boundary as XML strings or CIM
 * payloads. The interface derives from IUnknown, so declaration order fixes vtable slots and must
 * match the native definition exactly.
 */
using ArcGIS.Desktop.Internal.Mapping;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.ComponentModel;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  //
  // Zusammenfassung:
  //     Defines a service for the raster layer and colorizer
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("ADCC87D2-6F22-4D4E-926F-DDCBA0DB8B2D")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IRasterLayerService
  {
    /// <summary>
    /// Returns an ICIMPayload, the same type UpdateLayerColorizer accepts, built from options
    /// passed in a native property set.
    /// </summary>
    ICIMPayload CreateRasterColorizer(int projectID, string mapPath, string layerPath, INativePropertySet pColorizerOptions);

    void CreateLayerColorizer(int projectID, string mapPath, string layerPath, ArcGIS.Desktop.Mapping.RasterColorizerType type);
    /// <summary>
    /// redrawMode defaults to 2 only for C# callers; the default is compiled into each call site,
    /// so a change here reaches a caller only after that caller is rebuilt.
    /// </summary>
    void UpdateLayerColorizer(int repositoryID, string mapPath, string layerPath, ICIMPayload colorizerPayload, int redrawMode = 2);
    bool CanRender(int repositoryID, string mapPath, string layerPath, ArcGIS.Desktop.Mapping.RasterColorizerType type);

    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryRasterResolutionExtent(int repositoryID, string mapPath, string layerPath, int viewerID);

    void SetRasterLayersGamma(int repositoryID, string mapPath, string[] layerPaths, double gamma);
    /// <summary>
    /// A single int value travels with the bContrast flag instead of separate contrast and
    /// brightness arguments, whereas SetRasterLayerBCG takes all three settings for one layer.
    /// </summary>
    void SetRasterLayersContrastBrightness(int repositoryID, string mapPath, string[] layerPaths, int value, bool bContrast);
    void SetRasterLayersResample(int repositoryID, string mapPath, string[] layerPaths, int resampleType);
    void SetRasterLayersStretchType(int repositoryID, string mapPath, string[] layerPaths, int stretchType);
    /// <summary>
    /// The band parameters run blue, green, red, the reverse of the usual red-green-blue order, so
    /// positional arguments must follow this order.
    /// </summary>
    void SetRasterLayersBandCombination(int repositoryID, string mapPath, string[] layerPaths, int blue, int green, int red);

    double QueryZoomScale(int repositoryID, string mapPath, string layerPath, int viewerID);
    void SetRasterLayerBCG(int repositoryID, string mapPath, string layerPath, int brightness, int contrast, double gamma);

    bool CanInteractiveStretch(int repositoryID, string mapPath, string layerPath);

    void UpdateDataConnection(int repositoryID, string mapPath, string layerPath, string dataConnectionXml);

    /// <summary>
    /// Returns the colorizer as a BSTR and two more strings through out parameters; itemInfo is
    /// passed by ref, so the callee's changes to it are copied back.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetColorizerFromItemInfo(int repositoryID, string mapPath, ref ItemInfoValue itemInfo, out string rftName, out string varName);

    void UpdateLayerClassBreakLabels(int projectID, string mapPath, string layerPath, string numberFormatXML);
    void UpdateLayerColorizerColorRamp(int projectID, string mapPath, string layerPath, string colorRampXML);
    void UpdateRasterLayerColorizerLabels(int projectID, string mapPath, string layerPath, string numberFormatXML);

    string[] GetStatsFromItemInfo(ref ItemInfoValue itemInfoValue);
    string[] GetStatsFromLayer(int repositoryID, string mapPath, string layerPath, bool fromDataset);
    void SyncRasterLayerLegend(int repositoryID, string mapPath, string layerPath, bool notifyColorizerChange);

    Mapping.IClassBreakResultInterop QueryClassBreaksFromValues(string normalization, string method, int suggestedBreakCount, double intervalSize, double definedIntervalSize, string colorRampXML, string classifyColorizerXML, double[] values, int[] counts);
    /// <summary>
    /// Returns frequencies as an int array and histogram values separately through ppHistogramVals;
    /// the 64-bit skip factors and ignore-value string match the class break queries below.
    /// </summary>
    int[] QueryRasterLayerClassBreaksValsFreqs(int projectID, string mapPath, string layerPath, string field, string normalization, double[] values, double[] ranges, long skipFactorX, long skipFactorY, string ignoreValues, out double[] ppHistogramVals);
    /// <summary>
    /// The longest signature here; its values, ranges, skip factors and ignoreValues repeat those
    /// of QueryRasterLayerClassBreaksValsFreqs and QueryLayerClassBreaksStatistics.
    /// </summary>
    Mapping.IClassBreakResultInterop QueryRasterLayerClassBreaks(int projectID, string mapPath, string layerPath, int classBreakType, string field, string normalization, string method, int suggestedBreakCount, int sampleSize, double intervalSize, double definedIntervalSize, double minimumSymbolSize, double maximumSymbolSize, string templateSymbolXML, string colorRamp, double[] values, double[] ranges, long skipFactorX, long skipFactorY, string ignoreValues);
    Mapping.IClassBreakResultInterop QueryLayerClassBreaksStatistics(int projectID, string mapPath, string layerPath, string field, string normalization, double[] values, double[] ranges, long skipFactorX, long skipFactorY, string ignoreValues);
    Mapping.IClassBreakResultInterop QueryRasterDatasetClassBreaksStatistics(int projectID, string mapPath, string layerPath, int sampleSize);
    Mapping.IUniqueValueResultInterop QueryLayerUniqueValues(int projectID, string mapPath, string layerPath, string colorRamp, string[] pValueField, bool generateAllValues);
    Mapping.IUniqueValueResultInterop QueryLayerUnlistedUniqueValues(int projectID, string mapPath, string layerPath);
    void ComputeStatsHist(int repositoryID, string mapPath, string layerPath, long skipFactorX, long skipFactorY, string ignoreValues);
    /// <summary>
    /// Pairs with ComputeStatsHist, which takes the same skip factors and ignore-value string as
    /// the class break queries.
    /// </summary>
    bool HasStatsHist(int repositoryID, string mapPath, string layerPath, bool bStatsOnly);

    void BuildAttributeTable(int repositoryID, string mapPath, string layerPath);
    bool HasAttributeTable(int repositoryID, string mapPath, string layerPath);

    IFieldInfoInterop[] QueryRasterAttributeTableFieldInfos(int repositoryID, string mapPath, string layerPath);

    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryColormapColors(int repositoryID, string mapPath, string layerPath);
    long QueryPixelType(int repositoryID, string mapPath, string layerPath);

    bool HasUniqueValues(int repositoryID, string mapPath, string layerPath);
    int ComputeUniqueValues(int repositoryID, string mapPath, string layerPath);

    bool QueryClassifyUsingUVRegistry();
    long QueryRasterBandCount(int repositoryID, string mapPath, string layerPath);

    /// <summary>
    /// These string arrays are marshaled explicitly as SAFEARRAYs of BSTR.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] QueryRasterBandNames(int repositoryID, string mapPath, string layerPath);

    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] QueryRasterBandWavelengths(int repositoryID, string mapPath, string layerPath);

    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] QueryNitfExtraItems(int repositoryID, string mapPath, string layerPath);

    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryRasterKeyProperty(int repositoryID, string mapPath, string layerPath, string key);

    /// <summary>
    /// The result is a SAFEARRAY of 4-byte VT_I4 integers for the given array of wavelengths.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
    int[] QueryRasterBandIndices(int repositoryID, string mapPath, string layerPath, double[] wavelengths);

    /// <summary>
    /// Imports and exports come in pairs for colormap and unique value colorizers, each taking a
    /// colormap file path.
    /// </summary>
    void ImportColorMapFileToColorMapColorier(int repositoryID, string mapPath, string layerPath, string colormapFile);
    void ExportColorMapColorizerToColorMapFile(int repositoryID, string mapPath, string layerPath, string colormapfile);
    void ImportColorMapFileToUniqueValueColorier(int repositoryID, string mapPath, string layerPath, string colormapFile);
    void ExportUniqueValueColorizerToColorMapFile(int repositoryID, string mapPath, string layerPath, string colormapfile);

    long QueryMaxUniqueValuesRegistry();
    long QueryLayerUniqueValuesCount(int projectID, string mapPath, string layerPath, string fieldname);
    void UpdateRasterLayerUniqueValueHeading(int repositoryID, string mapPath, string layerPath, int legendGroupIndex, string heading);
    /// <summary>
    /// Takes ItemInfoValue by value, so, unlike the by-ref item info methods here, the caller's
    /// struct is not updated.
    /// </summary>
    void ImportFeatureLayerToVectorFieldColorizer(int repositoryID, string mapPath, string layerPath, ItemInfoValue itemInfoValue);

    double[] ConvertUnits(double[] inputs, esriUnits[] fromUnits, esriUnits[] toUnits);

    void LockStats(int repositoryID, string mapPath, string layerPath, int viewerID);

    void SetLayerAsFocusImageLayer(int repositoryID, string mapPath, string layerPath, bool yes, bool topUp);
    void SwitchMapFromICSToBaseCS(int repositoryID, string mapPath);
    /// <summary>
    /// Both handles come back as raw IntPtr values rather than managed wrappers, so the marshaler
    /// manages no lifetime for them.
    /// </summary>
    IntPtr GetRasterHandle(int repositoryID, string mapPath, string layerPath);
    IntPtr GetPixelTableHandle(int repositoryID, string mapPath, string layerPath);

    IFieldInfoInterop[] QueryPixelTableFieldInfos(int repositoryID, string mapPath, string layerPath);

    IFieldInfoInterop[] QueryMultidimensionalTableFieldInfos(int repositoryID, string mapPath, string layerPath);

    void UpdateMultidimensionalExtent(int repositoryID, string mapPath, string layerPath, string mdimExtentDefXml);

    /// <summary>
    /// rebuildColorizer defaults to true only for C# callers; as with redrawMode, the default is
    /// fixed at each call site when it is compiled.
    /// </summary>
    void UpdateMultidimensionalDisplay(int repositoryID, string mapPath, string layerPath, string mdimDisplayDefXml, bool activeVariableChanged, bool redrawLayer, bool rebuildColorizer = true);

    /// <summary>
    /// Returns counts as the result and a second array of lookups through an out parameter, for one
    /// band index and color index.
    /// </summary>
    int[] GetRasterHistogramCountByBandIndex(int repositoryID, string mapPath, string layerPath, int bandIndex, int colorIndex, out int[] lookups);

    double[] GetRasterHistogramMinMaxByBandIndex(int repositoryID, string mapPath, string layerPath, int bandIndex);

    /// <summary>
    /// Works on plain arrays with no repository, map or layer arguments, unlike most members here.
    /// </summary>
    float[] ComputeRasterHistogramSplinePoints(float[] inputValues, int numPoints, int[] XPoints, int[] YPoints);

    /// <summary>
    /// Takes several band indices at once, together with a minimum and a maximum percent.
    /// </summary>
    double[] GetPercentClipMinMaxByBandIndex(int repositoryID, string mapPath, string layerPath, int[] bandIndex, double minP, double maxP);

    double[] GetRasterStretchColorizerClassesMinMax(int repository, string mapPath, string layerPath);

    double[] GetRasterStretchColorizerClassIndexMinMax(int repository, string mapPath, string layerPath, double lastValue, double nextValue);

    void UpdateRasterLayerCustomStretchMinMax(int repositoryID, string mapPath, string layerPath, double[] saValues, bool interactive);

    double[] GetRasterColorizerDRAStats(int repositoryID, string mapPath, string layerPath, int viewerID);

    void SetImageAsFocusLayer(int repositoryID, string mapPath, string layerPath);

    double[] QueryImageCoordsFromMap(int repositoryID, string mapPath, string layerPath, double mapx, double mapy, bool icsOnly);

    double QueryAngle(int repositoryID, string mapPath, string layerPath, int viewerID, string angleName);

    string[] RegenerateBreakLabels(int repositoryID, string mapPath, string layerPath, double[] breakValues, bool sourceTypeIsTime);

    void UpdateLayerActiveColorizerName(int repositoryID, string mapPath, string layerPath, string name);

    /// <summary>
    /// Custom colorizers cross the boundary as an array of XML strings, and
    /// QueryLayerCustomColorizers returns them in the same form.
    /// </summary>
    void UpdateLayerCustomColorizers(int repositoryID, string mapPath, string layerPath, string[] colorizersXML);
    string[] QueryLayerCustomColorizers(int repositoryID, string mapPath, string layerPath);
    string[] GetCustomColorizersFromItemInfo(int repositoryID, string mapPath, ref ItemInfoValue itemInfo);

    bool SupportsWavelengthSelection(int repositoryID, string mapPath, string layerPath);

    void UpdateRasterLayerClassBreakCriticalBreakColorRamp(int repositoryid, string mapPath, string layerPath, int[] selectedItemindexes, int selectedIndex, bool isCritical, string colorRampXML);
    void UpdateLayerClassBreakAlwaysUpdateClassLabels(int repositoryid, string mapPath, string layerPath, bool newVal);

    string GetDRAStatsHistogramFromLayer(int repositoryID, string mapPath, string layerPath, string extenXML, int bandIndex);

    INativePropertySet QueryImageServiceInfo(int repositoryID, string mapPath, string layerPath);

    void UpdateLayerMosaicRule(int repositoryID, string mapPath, string layerPath, string mosaicRuleXml);

    void UpdateLayerRenderingRule(int repositoryID, string mapPath, string layerPath, string renderingRuleXml);

    void UpdateLayerCompression(int repositoryID, string mapPath, string layerPath, string compression, int quality);

    long[] QueryRastersInView(int repositoryID, string mapPath, string layerPath, int viewerID, bool onlyVisible);

    void ReselectPrimaryRasters(int repositoryID, string mapPath, string layerPath);

    void LockToSelectedRasters(int repositoryID, string mapPath, string layerPath);

    void CreateGroupLayerFromSelectedRasters(int repositoryID, string mapPath, string layerPath, string groupLayerName, string fieldForSubLayerName, int sortOrder);

    void EnableImageServiceCacheViewMode(int repositoryID, string mapPath, string layerPath, bool enable);

    /// <summary>
    /// The I1 attribute marshals the result as a one-byte boolean, unlike every other bool result
    /// here, so the native method must return a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    bool DoesRenderingRuleApply(int repositoryID, string mapPath, string layerPath, string renderingRuleXml);

    /// <summary>The name of the multidimensional layer's range dimension (empty when it has none).</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryRangeDimensionName(int repositoryID, string mapPath, string layerPath);

    /// <summary>The dimension's lowest and highest values; their type is the dimension's.</summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    object[] QueryDimensionValuesRange(int repositoryID, string mapPath, string layerPath, string dimensionName);

    /// <summary>
    /// Values come back as strings, unlike the VARIANT bounds from QueryDimensionValuesRange.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] QueryDimensionValues(int repositoryID, string mapPath, string layerPath, string dimensionName);

    /// <summary>The raster functions of the layer's source as JSON: a list of the functions' names and descriptions.</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryRasterFunctionInfos(int repositoryID, string mapPath, string layerPath);
  }
}
