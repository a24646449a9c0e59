using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The mapping module's core: the instance the framework makes from the configuration, the active
  /// map view and the engine services the mapping code calls.
  /// The services are found on first access and the module is advised of their callbacks.
  /// </summary>
  internal sealed partial class MappingModule : Module
  {
    internal const string ModuleID = "esri_mapping";

    private static MappingModule _this;

    private _IMapAuthoringService _mapAuthoringService;
    private ServiceContracts.ITextExpressionBuilderService _textExpressionBuilderService;
    private IRendererService _rendererService;
    private IStyleService _styleService;
    private IDesignViewService _designViewService;
    private ILinkChartService _linkChartService;
    private IMapTransportationNetworkService _mapTransportationNetworkService;
    private INativeMapQueryService _mapQueryService;
    private IDiagramLayerService _diagramLayerService;
    private IVoxelLayerService _voxelLayerService;

    // Services whose properties stand in the other parts of the module.
    private INetCDFService _netcdfService;
    private IQueryTableService _queryTableService;
    private IRasterLayerService _rasterLayerService;
    private IParcelLayerService _parcelLayerService;
    private IObject3DRenderingFilterService _object3DRenderingFilterService;
    private ISpatialReferenceService _spatialReferenceService;

    public MappingModule()
    {
      _this = this;
    }

    /// <summary>
    /// The module the framework made. Finding it makes it when it is not made yet; the
    /// constructor sets the instance.
    /// </summary>
    internal static MappingModule Current
    {
      get
      {
        if (_this == null)
          FrameworkApplication.FindModule(ModuleID);
        return _this;
      }
    }

    /// <summary>The view of the active map pane, or null when the active pane shows no map.</summary>
    internal static MapView ActiveMapView => MapView.Active;

    /// <summary>The core module as the mapping module calls it (its CIM payloads, options, context items).</summary>
    internal static IInternalCoreModule InternalCoreModule => FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;

    /// <summary>The CIM object as the one payload of an engine call.</summary>
    internal static ICIMPayload[] MakePayloads(CIMObject cimObject, CIMPayloadFormat format) =>
      new[] { InternalCoreModule.CIMPayloadUtil.Serialize(cimObject, format) };

    /// <summary>The XML of CIM objects as the payloads of an engine call.</summary>
    internal static ICIMPayload[] MakePayloads(string[] xmls) => InternalCoreModule.CIMPayloadUtil.Create(xmls);

    /// <summary>Whether the item is a layer package (its layers are unpacked into the project's default geodatabase when added).</summary>
    internal static bool IsLayerPackage(ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue) =>
      itemInfoValue.typeID is "portal_lpk" or "portal_lpkx" or "file_lpk" or "file_lpkx" or "file_lpk_schema" or "file_lpkx_schema";

    internal _IMapAuthoringService MapAuthoringService => FindService(ref _mapAuthoringService);

    internal IRendererService RendererService => FindService(ref _rendererService);

    internal ServiceContracts.ITextExpressionBuilderService TextExpressionBuilderService => FindService(ref _textExpressionBuilderService);

    internal IStyleService StyleService => FindService(ref _styleService);

    /// <summary>The styles of the current project; none without a project.</summary>
    internal StyleContainer StyleContainer =>
      (ArcGIS.Desktop.Core.Project.Current as IInternalProject)?.GetProjectItemContainer(StyleContainer.ContainerType) as StyleContainer;

    internal IDesignViewService DesignViewService => FindService(ref _designViewService);

    internal ILinkChartService LinkChartService => FindService(ref _linkChartService);

    internal IMapTransportationNetworkService MapTransportationNetworkService => FindService(ref _mapTransportationNetworkService);

    internal INativeMapQueryService MapQueryService => FindService(ref _mapQueryService);

    internal IDiagramLayerService DiagramLayerService => FindService(ref _diagramLayerService);

    internal IVoxelLayerService VoxelLayerService => FindService(ref _voxelLayerService);

    // The engine keeps large layer objects (a flood simulation's storage) apart from the layer
    // definition, under a URI the definition holds.
    internal string GetStorageObject(int repositoryID, string storageURI) => MapAuthoringService.GetStorageObject(repositoryID, storageURI);

    internal void SetStorageObject(int repositoryID, string objectXML, ref string storageURI) => MapAuthoringService.SetStorageObject(repositoryID, objectXML, ref storageURI);

    private T FindService<T>(ref T service) where T : class
    {
      if (service == null)
      {
        service = ServiceManager.Find<T>();
        (service as IDesktopServiceRegisterSync)?.Advise(this);
      }
      return service;
    }
  }
}
