namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
  /// <summary>
  /// Names the two places rules can be imported from; adding a value needs a matching import path
  /// wherever this is switched on.
  /// </summary>
  internal enum ImportRuleSourceType
  {
    /// <summary>
    /// A Reviewer batch job as the source of the rulelets.
    /// </summary>
    ReviewerBatchJob,
    /// <summary>
    /// A map document as the source of the rulelets.
    /// </summary>
    MapFile
  }
}
