/*
 * Subclasses the reviewer rule base to record every UpdateViewModelProperties call, then toggles a
 * dataset item and counts how often it reports to its rule.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping.DesignView;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class ReviewerRuleItemTests
  {
    /// <summary>
    /// Each notification appends the object passed in, so the list records both how many calls came
    /// and which item sent them.
    /// </summary>
    private sealed class Rule : BaseReviewerAttributeRuleViewModel
    {
      public Rule() : base(new WorkspaceViewModel(), "Roads") { }
      public readonly List<object> Changed = new List<object>();
      public override void UpdateViewModelProperties(object obj) => Changed.Add(obj);
    }

    // Job: checking or unchecking a dataset of a reviewer rule tells the rule, once for each change.
    [Fact]
    public void CheckingADatasetTellsItsRuleOnceForEachChange()
    {
      var rule = new Rule();
      var dataset = new ReviewerDatasetItemViewModel(rule, "Roads", false);

      dataset.IsChecked = true;
      // Setting the same value a second time must not notify, leaving one entry: the dataset
      // itself.
      dataset.IsChecked = true;
      Assert.Equal(new object[] { dataset }, rule.Changed);

      // SetCheckStatus also changes IsChecked and notifies, which brings the count to two.
      dataset.SetCheckStatus(false);
      Assert.False(dataset.IsChecked);
      Assert.Equal(2, rule.Changed.Count);
    }
  }
}
