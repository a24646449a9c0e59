namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interface for adding and removing bulk update capabilities to a provenance details cell.
  /// </summary>
  public interface IBulkUpdateHelper
  {
    /// <summary>
    /// Whether this cell can be bulk-updated with the same value.
    /// </summary>
    bool CanBulkUpdate { get; set; }

    /// <summary>
    /// Bulk update all Data of the parent cell to target PropVal.
    /// </summary>
    void BulkUpdate(ProvenanceProperty property);
  }
}
