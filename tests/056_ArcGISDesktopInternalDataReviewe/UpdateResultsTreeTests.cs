using System;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable;
using ArcGIS.Desktop.Internal.DataReviewer.UpdateResults;
using Xunit;

namespace Tests.ArcGISDesktopDataReviewer
{
  // The update results tree puts a result in the group its lifecycle status names: resolved to corrected, an
  // exception to verified, reviewed to review.
  public class UpdateResultsTreeTests
  {
    [Fact]
    public void AResultGoesToTheGroupOfItsStatus()
    {
      var properties = new ListItemPropertyCollection(StringComparer.OrdinalIgnoreCase);
      properties["LIFECYCLESTATUS"] = new ListItemProperty(new DatasourceProperty("LIFECYCLESTATUS", typeof(int), true), 0);
      var group = new LifeCycleStatusGroupsViewModel(new UpdateResultsTreeViewModel(), UpdateResultsRes.TreeGroupReview);

      string GroupOf(int status)
      {
        var row = new ReviewerValidatedItem();
        row.Initialize(1, 0, new object[] { status }, properties);
        return new ReviewerResultViewModel(group, row, false).GroupName;
      }

      Assert.Equal(UpdateResultsRes.TreeGroupCorrected, GroupOf(2));
      Assert.Equal(UpdateResultsRes.TreeGroupVerfied, GroupOf(3));
      Assert.Equal(UpdateResultsRes.TreeGroupReview, GroupOf(1));
    }
  }
}
