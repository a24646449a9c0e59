using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  /// <summary>
  /// The engine's entry point for datasets, countries and network sources, with environment strings
  /// converting to and from info structures (the COM contracts of this file are as 041's copy of the
  /// contracts declares them: their GUIDs and member order fix the native layout).
  /// </summary>
  [ComImport, Guid("8ABE62B3-10E9-4E1C-B6A4-C36E82E9C646"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDataSourceService
  {
    ICountries Countries { get; }

    ILocalDatasets GetLocalDatasets();

    DataSourceInfo GetDataSource(string envString);

    string GetDataSourceEnvironmentValue();

    /// <summary>
    /// Skips the local dataset check when the flag is false; the default applies only to managed callers.
    /// </summary>
    DataSourceInfo DeserializeDataSource(string envString, bool checkLocalDatasets = true);
    string SerializeDataSource(DataSourceInfo info);

    NetworkDataSourceInfo GetNetworkDataSource();

    /// <summary>
    /// Network source strings are read against an already parsed data source.
    /// </summary>
    NetworkDataSourceInfo DeserializeNetworkDataSource(string envString, DataSourceInfo info);
    string SerializeNetworkDataSource(NetworkDataSourceInfo info);

    ITravelModes GetTravelModes(NetworkDataSourceInfo networkDataSourceInfo);

    ISegmentationClusters GetSegmentationClustersInfo(DataSourceInfo info, bool useSegmentNames);
    string GetSegmentationSystem(DataSourceInfo info);

    bool IsDatasetLicensed(DataSourceInfo info);

    /// <summary>
    /// Switching this off stops automatic cache refreshes until it is switched back on.
    /// </summary>
    void SetCacheUpdatesEnabled(bool flag);

    void ResetCache();

    /// <summary>
    /// Results come back through out parameters; the three flags report separately on validity, data
    /// licensing and network licensing.
    /// </summary>
    void LoadDataset(string descriptionFile, out LocalDataset localDataset, out bool isValid, out bool isLicensed, out bool isNdLicensed);

    string GetDownloadedTemplatesFolder();
    void SetDownloadedTemplatesFolder(string path);

    void SetDownloadedTemplatesOption(int option);

    string GetDataSetConfig(string datasetID);
    bool IsSupportedSemanticSearch(DataSourceInfo info, SemanticSearchTool forTool);
    bool HasModelsInstalled();
  }

  [ComImport, Guid("F4D8F514-6BB3-4DA1-98E8-06236BC90E96"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ILocalDatasets
  {
    long Count { get; }

    /// <summary>
    /// Datasets are reachable by position or by id.
    /// </summary>
    LocalDataset GetLocalDataset(long index);

    LocalDataset GetLocalDatasetById(string id);

    /// <summary>
    /// Street network licensing is checked per dataset and is separate from data licensing.
    /// </summary>
    bool IsStreetNetworkLicensed(string datasetId);
  }

  [ComImport, Guid("7F397A7A-4774-41FE-9F82-7FA6CE53073A"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ISegmentationClusters
  {
    long Count { get; }

    /// <summary>
    /// Clusters are indexed from zero to Count minus one.
    /// </summary>
    SegmentationClusterInfo GetClusterInfo(long index);
  }

  [ComImport, Guid("32EB03CF-4CCF-4825-902B-1438403687EE"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ITravelModes
  {
    long Count { get; }

    TravelModeInfo DefaultTravelMode { get; }

    TravelModeInfo GetTravelMode(long index);

    ITravelUnits TravelUnits { get; }

    INameAliasPairs TravelDirections { get; }

    INameAliasPairs TimeZones { get; }

    ITravelUnits GetSearchToleranceUnits { get; }

    INameAliasPairs PolygonDetailUnits { get; }
  }

  [ComImport, Guid("942EF36D-5E95-43D5-AD8D-B74FB9E13BC2"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ITravelUnits
  {
    long Count { get; }

    TravelUnit GetTravelUnits(long index);
  }

  [ComImport, Guid("9FA76A51-F844-422C-A4DF-E747AC2F3B43"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface INameAliasPairs
  {
    long Count { get; }
    /// <summary>
    /// Pairs are indexed from zero to Count minus one.
    /// </summary>
    NameAliasPair GetNameAliasPair(long index);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct NameAliasPair
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string Name;
    [MarshalAs(UnmanagedType.BStr)]
    public string Alias;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct LocalDataset
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string id;
    [MarshalAs(UnmanagedType.BStr)]
    public string dataCollectionsDir;
    [MarshalAs(UnmanagedType.BStr)]
    public string installDir;
    [MarshalAs(UnmanagedType.BStr)]
    public string networkDatasetPath;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool hasMOE;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool isLicensed;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool isStreetMapLicensed;
    [MarshalAs(UnmanagedType.BStr)]
    public string countryName;
    [MarshalAs(UnmanagedType.BStr)]
    public string countryIso2;
    [MarshalAs(UnmanagedType.BStr)]
    public string countryIso3;
    [MarshalAs(UnmanagedType.BStr)]
    public string defaultInfographic;
  }

  /// <summary>
  /// One-byte flags (I1), unlike the VARIANT_BOOL fields elsewhere.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct NetworkDataSourceInfo
  {
    [MarshalAs(UnmanagedType.I1)]
    public bool IsDefault;
    [MarshalAs(UnmanagedType.BStr)]
    public string NetworkDataSourcePath;
    [MarshalAs(UnmanagedType.I1)]
    public bool IsOnline;
    [MarshalAs(UnmanagedType.I1)]
    public bool IsLicensed;
  }
}
