using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.Editing
{
  internal sealed partial class EditingModule
  {
    internal static ToolManager ToolManager { get; } = new ToolManager();

    /// <summary>The sketch of the active map view, read on the worker thread.</summary>
    internal static Task<Geometry> GetSketchGeometryAsync() =>
      QueuedTask.Run(() => MapView.Active?.MapViewInternal?.GetEditSketchGeometry<Geometry>());
  }
}
