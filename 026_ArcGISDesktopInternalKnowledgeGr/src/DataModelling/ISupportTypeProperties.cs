/*
 * Exposes a type's properties as an observable collection, with a flag telling whether any exist.
 */
using System.Collections.ObjectModel;



namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
  public interface ISupportTypeProperties : ISupportCreationStates
  {
    ObservableCollection<TypePropertyInfo> Properties { get; }

    bool HasProperties { get; }
  }
}
