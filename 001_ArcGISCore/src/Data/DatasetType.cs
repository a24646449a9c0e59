/*
 * Dataset kinds with fixed, non-contiguous values listed out of numeric order; zero names no
 * member and Unknown is 1, so the enum's default value is unnamed.
 */
namespace ArcGIS.Core.Data {
  public enum DatasetType {
        AttributedRelationshipClass = 99,
    UtilityNetwork = 33,
    MosaicDataset = 29,
    FeatureClass = 5,
    FeatureDataset = 4,
    RasterBand = 13,
    RasterDataset = 12,
    RelationshipClass = 11,
    Table = 10,
    Topology = 8,
    Tin = 14,
    CadDrawing = 15,
    Terrain = 20,
    LasDataset = 30,
    ParcelFabric = 38,
    BIMFile = 41,
    Unknown = 1,
  }
}
