namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial class ProvenancePageView
  {
    /// <summary>
    /// The part's resource strings that the columns' static set-up reads as Resources (inside this
    /// control the name would otherwise find its instance resource dictionary).
    /// </summary>
    private static class Resources
    {
      internal static string Value_HeaderString => ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Value_HeaderString;
    }
  }
}
