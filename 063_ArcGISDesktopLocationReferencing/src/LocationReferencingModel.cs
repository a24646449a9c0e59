using System;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// What the module holds: the engine's location referencing service (null when none is
  /// registered) and the extension that keeps the part's state for the active map.
  /// </summary>
  internal class LocationReferencingModel : IDisposable
  {
    private ServiceContracts.ILocationReferencingService _service;

    internal LocationReferencingExtension LRExtension { get; private set; }

    internal LocationReferencingModel()
    {
      _service = ServiceManager.Find<ServiceContracts.ILocationReferencingService>();
      LRExtension = new LocationReferencingExtension();
    }

    internal ServiceContracts.ILocationReferencingService Service => _service;

    public void Dispose()
    {
      LRExtension?.Dispose();
      LRExtension = null;
      _service = null;
    }
  }
}
