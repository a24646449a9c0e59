/*
 * Exposes a type's indexes as an observable collection and inherits ISupportCreationStates;
 * ConfigureIndexes takes the service's index capabilities.
 */
using System.Collections.ObjectModel;



namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
  public interface ISupportTypeIndexes : ISupportCreationStates
  {
    ObservableCollection<TypeIndexInfo> Indexes { get; }

    bool HasIndexes { get; }

    /// <summary>
    /// These three flags correspond to the fields of SupportedIndexInfo.
    /// </summary>
    void ConfigureIndexes(bool serviceSupportsDescendingIndexes, bool serviceSupportsRelationshipIndexes, bool serviceSupportsRelationshipsUniqueConstraints);
  }
}
