using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// The engine's spatial analyst service, found through the service manager (the suitability
  /// models' jobs on an image server go through it). The engine's declaration is not in the first
  /// commit: the members are the ones the callers use.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ISpatialAnalystService
  {
    /// <summary>The state of the image server's job with this id.</summary>
    esriOnlineSAMJobStatus GetImageServiceJobStatus([In, MarshalAs(UnmanagedType.BStr)] string jobId);

    /// <summary>Adds the service that a finished job made (its properties in the set) to the active map.</summary>
    void AddJobResultServiceToMap([In] INativePropertySet props);

    /// <summary>A new, empty property set to hand the service's calls their arguments in.</summary>
    INativePropertySet CreateNativePropertySet();

    /// <summary>Whether the raster analysis server offers the named task ("GenerateRaster", "LocateRegions").</summary>
    bool CheckTaskAvailability([In, MarshalAs(UnmanagedType.BStr)] string taskName);

    /// <summary>Whether the dataset at the path (in the workspace given, or a full path) exists.</summary>
    bool DatasetExists([In, MarshalAs(UnmanagedType.BStr)] string workspace, [In, MarshalAs(UnmanagedType.BStr)] string datasetPath);

    /// <summary>Deletes the datasets that the set names (with its "DeleteDataMethod").</summary>
    void DeleteDatasets([In] INativePropertySet props);

    /// <summary>Whether the data connection (its XML) still opens a dataset.</summary>
    bool IsValidDataConnection([In, MarshalAs(UnmanagedType.BStr)] string xmlDataConnection);

    /// <summary>Whether the two rasters' processing extent (their overlap) is empty.</summary>
    bool ProcessingExtentIsEmpty([In, MarshalAs(UnmanagedType.BStr)] string xmlDataConnection1, [In, MarshalAs(UnmanagedType.BStr)] string xmlDataConnection2);

    /// <summary>The names and field types of a raster's attribute table.</summary>
    void GetRasterFields([In, MarshalAs(UnmanagedType.BStr)] string xmlDataConnection, bool hasJoin, bool includeAll, out string[] fields, out int[] fieldTypes);

    /// <summary>The values of a raster attribute table's field.</summary>
    int[] GetRasterFieldValues([In, MarshalAs(UnmanagedType.BStr)] string xmlDataConnection, bool hasJoin, [In, MarshalAs(UnmanagedType.BStr)] string fieldName);

    /// <summary>The spatial reference (its XML) of a coordinate system given as text.</summary>
    string GetSpatialReferenceFromText([In, MarshalAs(UnmanagedType.BStr)] string coordinateSystemText);

    /// <summary>The unique-value raster colorizer (its XML) of a transform.</summary>
    string GetUniqueRasterColorizer([In] INativePropertySet props);

    /// <summary>The unique-value raster colorizer (its XML) of an evaluate layer.</summary>
    string GetUniqueRasterColorizerForEvaluate([In] INativePropertySet props);

    /// <summary>Masks the suitability data; the result holds "OutputConnectXML".</summary>
    INativePropertySet ApplyMaskToSuitabilityData([In] INativePropertySet props);

    /// <summary>Creates the final suitability map and returns its data (XML).</summary>
    string CreateSuitabilityMap([In] INativePropertySet props);

    /// <summary>Transforms a criterion (its "DataConnection" and its transform's properties in the set) and returns the transformed raster's data (XML).</summary>
    string CreateTransform([In] INativePropertySet props);

    /// <summary>The suitability model's raster function chain (its XML) for the model's properties in the set.</summary>
    string RunSuitability([In] INativePropertySet props);

    /// <summary>Computes the suitability map; the result holds its statistics and "SuitabilityConnectXML".</summary>
    INativePropertySet GetSuitabilityMap([In] INativePropertySet props);

    /// <summary>Runs a query on the suitability map; the result holds the query layer's data.</summary>
    INativePropertySet GetSuitabilityQuery([In] INativePropertySet props);

    /// <summary>The defaults of the locate regions task for its input (XML).</summary>
    INativePropertySet GetLocateRegionsDefaults([In, MarshalAs(UnmanagedType.BStr)] string inputXml);

    /// <summary>A chart's series data and metadata ("ChartSeriesData", "ChartSeriesMetaData").</summary>
    INativePropertySet GetChartData([In] INativePropertySet props);

    /// <summary>Saves a comparison's results; the result holds the saved connections.</summary>
    INativePropertySet SaveComparisonResults([In] INativePropertySet props);

    /// <summary>A raster's histogram ("HistogramCounts", "HistogramBreaks") for its connection, bins and field in the set.</summary>
    INativePropertySet GetHistogramProperties([In] INativePropertySet props);

    /// <summary>Whether the dataset (its data connection, XML) is a table and whether its values are integers (the weighted overlay's inputs).</summary>
    void ValidateQueryDataset([In, MarshalAs(UnmanagedType.BStr)] string xmlDataConnection, out bool isTable, out bool isInteger);

    /// <summary>The field type of a raster's attribute table field (the raster given by its CIM path or catalog path).</summary>
    int GetRasterFieldType([In, MarshalAs(UnmanagedType.BStr)] string cimPath, [In, MarshalAs(UnmanagedType.BStr)] string catalogPath, [In, MarshalAs(UnmanagedType.BStr)] string fieldName);

    /// <summary>The unique values of a raster's attribute table field.</summary>
    object[] GetRasterFieldUniqueValues([In, MarshalAs(UnmanagedType.BStr)] string cimPath, [In, MarshalAs(UnmanagedType.BStr)] string catalogPath, [In, MarshalAs(UnmanagedType.BStr)] string fieldName);

    /// <summary>The values of a weighted overlay evaluation scale (given as text).</summary>
    object[] GetEvaluationScaleList([In, MarshalAs(UnmanagedType.BStr)] string scale);

    /// <summary>The values transformed from one evaluation scale to another.</summary>
    object[] TransformScaleValues([In, MarshalAs(UnmanagedType.BStr)] string oldScale, [In, MarshalAs(UnmanagedType.BStr)] string newScale, [In] string[] inValues);

    /// <summary>A weighted overlay table read from its file ("OverlayLayers", "OverlayPaths", ...).</summary>
    INativePropertySet LoadOverlayTableFromFile([In, MarshalAs(UnmanagedType.BStr)] string catalogPath);

    /// <summary>Writes a weighted overlay table (its rows and "OverlayFile" in the set) to its file.</summary>
    void SaveOverlayTableToFile([In] INativePropertySet props);

    /// <summary>The unique values of a dataset's field as reclassification remap rows ("value new;...").</summary>
    string GetUVRemap([In, MarshalAs(UnmanagedType.BStr)] string cimPath, [In, MarshalAs(UnmanagedType.BStr)] string catalogPath, [In, MarshalAs(UnmanagedType.BStr)] string fieldName, [In] string[] envNames, [In] string[] envValues);

    /// <summary>Makes a temporary layer of the dataset classified by the remap (the histogram of the dataset, or a high resolution one); gives its map and layer paths.</summary>
    void CreateTempClassifiedRasterLayer(int projectId, [In, MarshalAs(UnmanagedType.BStr)] string mapUri, [In, MarshalAs(UnmanagedType.BStr)] string layerPath, [In, MarshalAs(UnmanagedType.BStr)] string catalogPath, [In, MarshalAs(UnmanagedType.BStr)] string fieldName, [In, MarshalAs(UnmanagedType.BStr)] string remap, [In] string[] envNames, [In] string[] envValues, bool highResolution, [MarshalAs(UnmanagedType.BStr)] out string mapPath, [MarshalAs(UnmanagedType.BStr)] out string classLayerPath);

    /// <summary>The temporary layer's classify colorizer as remap rows ("start end new;...").</summary>
    string ClassifyColorizerToRemapTable(int projectId, [In, MarshalAs(UnmanagedType.BStr)] string mapPath, [In, MarshalAs(UnmanagedType.BStr)] string layerPath);

    /// <summary>Removes a temporary classified layer from its map.</summary>
    void DeleteTempClassifiedRasterLayer(int projectId, [In, MarshalAs(UnmanagedType.BStr)] string mapPath, [In, MarshalAs(UnmanagedType.BStr)] string layerPath);

    /// <summary>A remap read from a table (its path and the catalog type of its container).</summary>
    string LoadRemap([In, MarshalAs(UnmanagedType.BStr)] string fileName, [In, MarshalAs(UnmanagedType.BStr)] string typeId);

    /// <summary>Writes a remap to a table (its path and the catalog type of its container).</summary>
    void SaveRemap([In, MarshalAs(UnmanagedType.BStr)] string fileName, [In, MarshalAs(UnmanagedType.BStr)] string typeId, [In, MarshalAs(UnmanagedType.BStr)] string remap);

    /// <summary>A raster's properties for its data connection (XML): its statistics ("StatsMin", "StatsMax", "StatsMean", "StatsStdv") and more.</summary>
    INativePropertySet GetRasterProperties2([In, MarshalAs(UnmanagedType.BStr)] string xmlDataConnection);

    /// <summary>A raster's properties for the arguments in the set (its "CellSizeDataPath" and "CellSizeOnly" give "CellSizeValue").</summary>
    INativePropertySet GetRasterProperties([In] INativePropertySet props);
  }
}
