/*
 * Enables cross-thread synchronization of a collection under a lock object, and asynchronously
 * serializes a CIM object to a string.
 */
using System.Collections;
using System.Threading.Tasks;
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Containers
{
  internal interface IUtilitiesExternalDependencyContainer
  {
    void EnableCollectionSynchronization(IEnumerable coll, object collLock);
    Task<string> SerializeCIMObject(object CIMObject);
  }
}
