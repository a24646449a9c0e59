/*
 * Implements ICollectionSynchronization by handing the collection and its lock object directly to
 * Utilities.EnableCollectionSynchronization.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Containers
{
  class CollectionSynchronization : ICollectionSynchronization
  {
    public void EnableCollectionSynchronization(System.Collections.IEnumerable coll, object collLock)
    {
      Utilities.EnableCollectionSynchronization(coll, collLock);
    }
  }

}
