using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Analyst3D;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Analyst3D
{
  /// <summary>The 3D analyst module (esri_analyst3D_module): the part's way to the mapping module and its engine services.</summary>
  public partial class Analyst3DModule : Module
  {
    internal static IInternalMappingModule MappingInternal => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

    internal static IAnalyst3DDatasetService Analyst3DDatasetService => Analyst3DDatasetHelper.Analyst3DDatasetService;

    /// <summary>The engine's surface layer service.</summary>
    internal static ServiceContracts.ISurfaceLayerService SurfaceLayerService => Internal.Framework.Utilities.ServiceManager.Find<ServiceContracts.ISurfaceLayerService>();

    private static Internal.Analyst3D.LineOfSight.LineOfSight _lineOfSight;

    /// <summary>The line of sight data that the graph panes share, made on first use.</summary>
    internal static Internal.Analyst3D.LineOfSight.LineOfSight LineOfSight => _lineOfSight ??= new Internal.Analyst3D.LineOfSight.LineOfSight();

    private static Internal.Analyst3D.LineOfSight.LineOfSightService _lineOfSightService;

    /// <summary>The line of sight service calls of the graph pane.</summary>
    internal static Internal.Analyst3D.LineOfSight.LineOfSightService LineOfSightService => _lineOfSightService ??= new Internal.Analyst3D.LineOfSight.LineOfSightService();

    /// <summary>The TIN editor follows the active view and drops the sessions of removed layers.</summary>
    protected override bool Initialize()
    {
      ArcGIS.Desktop.Mapping.Events.LayersRemovedEvent.Subscribe(Internal.Analyst3D.TinEditor.TinEditor.Instance.OnLayerRemoved);
      ArcGIS.Desktop.Mapping.Events.ActiveMapViewChangedEvent.Subscribe(Internal.Analyst3D.TinEditor.TinEditor.Instance.OnActiveViewChanged);
      return base.Initialize();
    }

    protected override void Uninitialize()
    {
      _lineOfSight?.Dispose();
      _lineOfSight = null;
      base.Uninitialize();
    }
  }
}
