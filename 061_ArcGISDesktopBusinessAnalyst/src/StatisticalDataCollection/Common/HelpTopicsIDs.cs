namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common
{
  /// <summary>
  /// Help topics that the data collection's dialogs open (FrameworkApplication.ShowHelpTopic). No file
  /// gives the topic's id; it is made as the part's ids are made.
  /// </summary>
  internal static class HelpTopicsIDs
  {
    public const string ApportionmentLayerHelpID = "esri_businessAnalyst_ApportionmentLayerHelp";
  }
}
