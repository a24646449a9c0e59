using ArcGIS.Desktop.Framework;
using FrameworkApplication = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The administrator's settings for the catalog: metadata and search. Each is read under
  /// "Catalog/"; null when the administrator did not set it.
  /// </summary>
  public static class CatalogSettings
  {
    /// <summary>Metadata: whether geoprocessing history may be deleted from an item's metadata.</summary>
    public static AdministratorSetting<bool> MetadataCanDeleteGPHistory =>
      FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Catalog/MetadataCanDeleteGPHistory");

    /// <summary>Metadata: the metadata style.</summary>
    public static AdministratorSetting<string> MetadataStyle =>
      FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Catalog/MetadataStyle");

    /// <summary>Search: the indexes searched.</summary>
    public static AdministratorSetting<string> SearchIndexes =>
      FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Catalog/SearchIndexes");
  }
}
