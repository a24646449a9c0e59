using ArcGIS.Desktop.Internal.Mapping.TOC;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A discipline of a building scene layer (architectural, structural, ...): its sublayers are the discipline's categories, drawn by its service.</summary>
  public sealed class BuildingDisciplineLayer : CompositeLayerWithTables
  {
    internal BuildingDisciplineLayer() { }

    /// <summary>Whether members may be dropped into the discipline: never, its sublayers come from its service.</summary>
    internal bool CanAcceptDrop(DropPayload payload) => false;
  }
}
