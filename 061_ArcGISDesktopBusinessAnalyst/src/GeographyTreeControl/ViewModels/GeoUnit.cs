namespace ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl.ViewModels
{
  /// <summary>
  /// A standard geography unit chosen in the geography tree: its level and its id there.
  /// </summary>
  internal sealed class GeoUnit
  {
    public GeoUnit(string levelId, string id, string name)
    {
      LevelId = levelId;
      Id = id;
      Name = name;
    }

    public string LevelId { get; }

    public string Id { get; }

    public string Name { get; }
  }
}
