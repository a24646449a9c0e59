using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;

namespace ArcGIS.Desktop.DataReviewer
{
  internal sealed partial class DataReviewerModule
  {
    /// <summary>Opens the check of the rule, as a composite check when the rule holds composite rules (the data validation assistant's checks).</summary>
    internal static void OpenReviewerRule(RunDataCheckRule rule) => OpenReviewerRule(rule, rule.CompositeRules.Count > 0);
  }
}
