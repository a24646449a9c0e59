namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels
{
  /// <summary>
  /// A geography level of the data source that the mapping page offers for its maps.
  /// </summary>
  internal class GeographyLevelItem
  {
    public GeographyLevelItem(string name, string alias, string id)
    {
      Name = name;
      Alias = alias;
      ID = id;
    }

    public string Name { get; }

    public string Alias { get; }

    public string ID { get; }
  }
}
