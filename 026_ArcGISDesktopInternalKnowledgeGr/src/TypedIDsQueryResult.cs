using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Typed IDs as a query of the services hands them back: the type names, for each the running
  /// count of IDs up to and including it, the IDs in one flat array, and which type names are
  /// entity, relationship or provenance types.
  /// </summary>
  internal struct TypedIDsQueryResult
  {
    public Array typeNames;
    public Array typeNameIDCounts;
    public Array IDs;
    public string[] entityTypeNames;
    public string[] relationshipTypeNames;
    public string provenanceTypeName;
  }
}
