/*
 * Definition relationship kinds with fixed, gapped values 0, 2, 16 and 17.
 */
namespace ArcGIS.Core.Data {
  public enum DefinitionRelationshipType {
        DatasetInFeatureDataset = 0,
        DatasetsRelatedThrough = 2,
        FeatureClassInUtilityNetwork = 16,
        TableInUtilityNetwork = 17
    }
}
