namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A building layer: its sublayers are the building's disciplines (BuildingDisciplineLayer), drawn by its source.</summary>
  public sealed class BuildingLayer : CompositeLayerWithTables
  {
    internal BuildingLayer() { }
  }
}
