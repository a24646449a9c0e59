using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// What the mapping part asks of the catalog's module (esri_geodatabase_module) for the metadata of maps
  /// and map members: the catalog module implements it, the map and map member property pages find it
  /// by the module's id.
  /// </summary>
  public interface IInternalCatalogMetadata
  {
    /// <summary>Writes each metadata document to the item of the path at the same place in the lists.</summary>
    Task UpdateMetadatasAysnc(int repositoryID, string[] paths, string[] metadataXMLs, Progressor progressor);
  }
}
