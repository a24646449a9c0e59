/*
 * Seven split policies numbered 1 to 7, UseDefault first.
 */
namespace ArcGIS.Core.Data {
  public enum RelationshipSplitPolicy {
    UseDefault = 1,
    PreserveOnLargest,
    PreserveOnSmallest,
    PreserveOnAll,
    DeleteRelationship,
    DeleteParts,
    DuplicateRelatedObjects,
  }
}
