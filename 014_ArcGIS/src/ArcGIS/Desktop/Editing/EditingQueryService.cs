using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>The queries the editing commands make of layers' data (EditingModule.QueryService).</summary>
  internal sealed partial class EditingQueryService
  {
    /// <summary>
    /// The least cluster tolerance the layer's data allows: its spatial reference's XY tolerance,
    /// in the layer's unit; 0 for a layer without a spatial reference.
    /// </summary>
    public Task<double> GetMinClusterTolerance(Layer layer) =>
      QueuedTask.Run(() => layer.GetSpatialReference()?.XYTolerance ?? 0.0);
  }

  internal sealed partial class EditingModule
  {
    /// <summary>The queries of layers' data.</summary>
    internal static EditingQueryService QueryService { get; } = new EditingQueryService();
  }
}
