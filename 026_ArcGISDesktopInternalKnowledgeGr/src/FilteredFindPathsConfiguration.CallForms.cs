namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial class FilteredFindPathsConfiguration
  {
    /// <summary>Adds the time event just before the base time event, which stays (as the pane adds a missing one).</summary>
    public void InsertTimeEvent(TimeEventInfoModel baseTimeEvent, TimeEventInfoModel newTimeEvent)
      => InsertTimeEvent(baseTimeEvent, newTimeEvent, false);
  }

  /// <summary>
  /// The configuration's CIM in the form the pane's query callback asks for it, naming its argument
  /// kGTable: the name the CIM configuration is given.
  /// </summary>
  internal static class FilteredFindPathsConfigurationCallForms
  {
    internal static ArcGIS.Core.CIM.CIMFilteredFindPathsConfiguration GetCIMFilteredFindPathsConfiguration(this FilteredFindPathsConfiguration configuration, string kGTable)
      => configuration.GetCIMFilteredFindPathsConfiguration(kGTable);
  }
}
