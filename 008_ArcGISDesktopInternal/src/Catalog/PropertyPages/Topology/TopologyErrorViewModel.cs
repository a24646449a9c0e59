namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Topology
{
  /// <summary>One row of the topology errors page: a rule between two classes with its error and exception counts.</summary>
  internal class TopologyErrorViewModel
  {
    public string Key { get; set; }
    public string FeatureClass1 { get; set; }
    public string Subtype1 { get; set; }
    public string Rule { get; set; }
    public string FeatureClass2 { get; set; }
    public string Subtype2 { get; set; }
    public string Errors { get; set; }
    public string Exceptions { get; set; }
  }
}
