using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  /// <summary>
  /// The engine's data collections, report templates and item ids (the COM contracts of this file are
  /// as 041's copy of the contracts declares them: their GUIDs and member order fix the native layout).
  /// Each collection getter has a JSON twin for callers that want a string.
  /// </summary>
  [ComImport, Guid("FDDF701A-6F73-44D4-ACC7-E0FDB6DC88BB"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDataCollectionService
  {
    IDataCollections GetStandardCollections(string datasetID);
    string GetStandardCollectionsJson(string datasetID);

    IDataCollections GetCustomCollections(string datasetID);

    IDataCollections GetGeoenrichmentCollections(string country, string countryHierarchy);
    string GetGeoenrichmentCollectionsJson(string country, string countryHierarchy);

    IDataCollections GetPortalCollections(string country);

    /// <summary>
    /// Cached custom and enrichment collections stay in use until these are called.
    /// </summary>
    void ClearCustomDCCache();
    void ClearGeoenrichmentDCCache();

    IReportTemplates GetReportTemplates();

    IItemIdManager GetItemIdManager();
  }

  [ComImport, Guid("820EB202-89B4-4C7C-8604-27C95A3D161D"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDataCollections
  {
    long Count { get; }
    string[] Names { get; }

    IDataCollection GetDataCollection(long index);

    IDataCollection GetDataCollectionById(string id);

    IDCField GetVariableByFullName(string fullName);

    /// <summary>
    /// Lets a caller stop a long collection load already in progress.
    /// </summary>
    void Cancel();
  }

  [ComImport, Guid("41480C1A-86ED-4BEC-A95A-1F7CD46EADF4"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IItemIdManager
  {
    /// <summary>
    /// Splitter strings define how ids are built and taken apart.
    /// </summary>
    string GetIdSplitter();
    string GetSuffixSplitter();

    /// <summary>
    /// Joins a collection id and a field id into one item id.
    /// </summary>
    string CreateStandardId(string collectionId, string fieldId);

    string CreateSDCXId(string sdcId, string fieldId);
  }

  [ComImport, Guid("F53DC156-648D-4495-8355-9AFD978CA87F"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IReportTemplates
  {
    /// <summary>
    /// Local templates depend on the dataset, online templates on country and hierarchy.
    /// </summary>
    IReportTemplateCollection GetLocalReportTemplates(string datasetID, LocalReportsType type);

    IReportTemplateCollection GetLocalRelatedReportTemplates(string datasetId, LocalReportsType type, string query);

    IReportTemplateCollection GetGeOnlineReportTemplates(string countryId, string hierarchyID);
    IReportTemplateCollection GetGeOnlineInfographicsTemplates(string countryId, string hierarchyID);

    IReportTemplateCollection GetCustomOnlineReportTemplates(string countryId, string hierarchyID, OnlineCustomReportsType type);
    IReportTemplateCollection GetCustomOnlineInfographicsTemplates(string countryId, string hierarchyID, OnlineCustomReportsType type);

    /// <summary>
    /// Returns template details shaped as data collections.
    /// </summary>
    IDataCollections GetReportTemplatesDetails(DataSourceInfo sourceSource);
  }

  [ComImport, Guid("100096C0-3699-4726-9D01-5D5FA7C57AB2"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IReportTemplateCollection
  {
    long Count { get; }

    ReportTemplate GetReportTemplate(long index);

    IReportTemplateResources GetReportTemplateResources(long index);

    /// <summary>
    /// Maps a template id to the index used by the other getters.
    /// </summary>
    long GetReportTemplateIndexById(string id);
  }

  [ComImport, Guid("599448AB-99C8-4A60-AAA8-55312DAF6F0A"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IReportTemplateResources
  {
    long Count { get; }

    string GetResourceName(long index);
    string GetResourcePath(long index);

    /// <summary>
    /// Resource lookup by name gives an index for GetResourcePath.
    /// </summary>
    long FindResourceByName(string resourceName);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public enum LocalReportsType { All, Standard, StandardInfographics, StandardModern, StandardInfographicPanels, Custom }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public enum OnlineCustomReportsType { All, My, Shared }
}
