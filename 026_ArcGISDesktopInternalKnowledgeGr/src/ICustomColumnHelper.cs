using quaraRel;
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Provides access to the custom columns model.
  /// </summary>
  internal interface ICustomColumnHelper
  {
    #region Properties

    /// <summary>
    /// The internal lock object for the Custom Columns Collection object.
    /// </summary>
    object collectionLock { get; }

    /// <summary>
    /// Collection of the available Custom column objects.
    /// </summary>
    ProvenanceColumnCollection ProvenanceColumnsCollection { get; }
    #endregion
  }
}
