/*
 * Single access point through which design view code obtains its services. These are
 * geoprocessing, dialogs, the dispatcher, the design view service and utilities, the mapping and
 * project modules, and map authoring. It also provides three external dependency containers, for
 * framework, licensing and general utilities. Callers depend only on this interface, so another
 * implementation can supply different services without changing them.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;


namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Containers
{
  internal interface IDependencyContainer
  {
    IGeoprocessing GetGeoprocessingModule();
    IDialogManager GetDialogManager();
    IDispatcher GetDispatcher();
    IDesignViewService GetDesignViewService();
    IDesignViewUtil GetDesignViewUtil();
    IInternalMappingModule GetMappingModule();
    IInternalProject GetProjectModule();
    _IMapAuthoringService GetMapAuthoringService();
    IFrameworkApplicationExternalDependencyContainer GetFrameworkApplicationExternalDependencyContainer();
    ILicensingUtilitiesExternalDependencyContainer GetLicensingUtilitiesExternalDependencyContainer();
    IUtilitiesExternalDependencyContainer GetUtilitiesExternalDependencyContainer();


  }
}
