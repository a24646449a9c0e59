namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A scene layer that draws a building (a building scene service or scene layer package); its sublayers are
  /// the building's disciplines.</summary>
  public sealed class BuildingSceneLayer : CompositeLayer
  {
    internal BuildingSceneLayer() { }
  }

  /// <summary>A discipline of a building scene layer (architectural, structural...); its sublayers are its categories.</summary>
  public sealed class BuildingDisciplineSceneLayer : CompositeLayer
  {
    internal BuildingDisciplineSceneLayer() { }
  }
}
