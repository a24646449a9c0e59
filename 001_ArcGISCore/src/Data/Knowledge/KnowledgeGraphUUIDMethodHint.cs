namespace ArcGIS.Core.Data.Knowledge {
  /// <summary>
  /// MethodHint_UNSPECIFIED is 0, so an unset value means the generation method is unknown.
  /// </summary>
  public enum KnowledgeGraphUUIDMethodHint {
    /// <summary>
    /// No knowledge of how the UUID was generated 
    /// </summary>
    MethodHint_UNSPECIFIED,
    /// <summary>
    /// UUID was generated using Esri method
    /// </summary>
    UUID_ESRI,
    /// <summary>
    /// UUID was generated using the method described in RFC 4122
    /// </summary>
    UUID_RFC_4122
  };
}
