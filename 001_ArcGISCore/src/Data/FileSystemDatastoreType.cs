/*
 * File-based datastore kinds, from Shapefile at 0 to LasDataset at 4.
 */
namespace ArcGIS.Core.Data {
  public enum FileSystemDatastoreType { Shapefile, Raster, Cad, Tin, LasDataset }
}
