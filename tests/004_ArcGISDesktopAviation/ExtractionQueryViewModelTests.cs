using ArcGIS.Desktop.Aviation.Controls.QueryBuilder;
using ArcGIS.Desktop.Aviation.ViewModels;
using Xunit;

namespace Tests.ArcGISDesktopAviation
{
  public class ExtractionQueryViewModelTests
  {
    // Job: a saved extraction query is edited (a tag added, its filter changed), counts as modified, and on commit
    // its record takes the edits and the view model is no longer modified.
    [Fact]
    public void EditedQueryIsModifiedUntilCommittedToItsRecord()
    {
      var record = ExtractionQueryFactory.CreateExtractionQuery("RUNWAY", "ID > 1", "", "A;B", "Runways", QueryType.SIMPLE_QUERY);
      var vm = new ExtractionQueryViewModel(record, null);
      Assert.True(vm.Complete);
      Assert.False(vm.Modified);

      vm.Tags.Add("c");
      vm.Filter = "ID > 2";
      Assert.Equal("A;B;C", vm.Tag);
      Assert.True(vm.Modified);

      vm.CommitChanges();
      Assert.Equal("A;B;C", record.Tag);
      Assert.Equal("ID > 2", record.Filter);
      Assert.False(vm.Modified);
    }
  }
}
