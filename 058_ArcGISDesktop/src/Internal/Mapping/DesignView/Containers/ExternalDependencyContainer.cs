/*
 * Passes the design view's requests for application states, the pane collection, cross-thread
 * collection binding and CIM serialization straight on to the framework, one call for each member.
 */
using System.Collections;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Containers
{
  /// <summary>The application's own services as the design view's dialogs reach them (states, panes, collection locks, CIM writing).</summary>
  internal class ExternalDependencyContainer : IFrameworkApplicationExternalDependencyContainer, IUtilitiesExternalDependencyContainer
  {
    public void StateActivate(string stateID) => FrameworkApplication.State.Activate(stateID);

    public void StateDeactivate(string stateID) => FrameworkApplication.State.Deactivate(stateID);

    public PaneCollection GetPanes() => FrameworkApplication.Panes;

    /// <summary>
    /// WPF then takes collLock whenever it reads coll, so code that changes the collection from
    /// another thread must lock the same object.
    /// </summary>
    public void EnableCollectionSynchronization(IEnumerable coll, object collLock) => BindingOperations.EnableCollectionSynchronization(coll, collLock);

    /// <summary>
    /// Serializes on the worker thread through QueuedTask, so the caller awaits the XML rather than
    /// blocking the UI thread.
    /// </summary>
    public Task<string> SerializeCIMObject(object CIMObject) => QueuedTask.Run(() => XmlUtil.SerializeCartoXObject(CIMObject));
  }
}
