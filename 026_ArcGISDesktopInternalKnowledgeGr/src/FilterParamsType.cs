namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The item used to filter data
  /// </summary>
  public enum FilterParamsType
  {
    #region Values
    /// <summary>
    /// No values selected, do not set up filter
    /// </summary>
    DoNotFilter,
    /// <summary>
    /// The filter param is a property
    /// </summary>
    Property,
    /// <summary>
    /// The filter param is an entity
    /// </summary>
    Entity,
    /// <summary>
    /// The filter param is a relationship
    /// </summary>
    Relationship,
    /// <summary>
    /// The filter param is a connected entity
    /// </summary>
    ConnectedEntity,
    /// <summary>
    /// The filter param is a connected relationship
    /// </summary>
    ConnectedRelationship,
    /// <summary>
    /// This filter is on a provenance's PropertyName
    /// </summary>
    ProvenanceProperty
    #endregion
  }
}
