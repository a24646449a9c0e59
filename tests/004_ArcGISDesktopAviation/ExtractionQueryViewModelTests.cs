using System.Collections.Generic;
using System.Reflection;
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

    // Job: a complete advanced query joining two tables is committed and its record keeps both table names.
    [Fact]
    public void CommittedAdvancedQueryKeepsItsJoinTables()
    {
      var record = ExtractionQueryFactory.CreateExtractionQuery("RUNWAY", "ID > 1", "RUNWAY,APRON", "A", "Joined", QueryType.ADVANCED_QUERY);
      var vm = new ExtractionQueryViewModel(record, null);
      Assert.True(vm.Complete);

      vm.CommitChanges();
      Assert.Equal("RUNWAY,APRON", record.FromClause);
    }

    // Job: several queries copied as text, one with no tag and one whose filter holds a '|', paste back field for field.
    [Fact]
    public void CopiedQueriesPasteBackFieldForField()
    {
      var toModel = typeof(ExtractionQueryVM).GetMethod("ExtractionTextToModel", BindingFlags.NonPublic | BindingFlags.Static);
      var pasted = (List<IExtractionQuery>)toModel.Invoke(null, new object[] {
        "Runways||RUNWAY||ID > 1||RUNWAY||||SIMPLE_QUERY\nAprons||APRON||NAME = 'A|B'||APRON||A;B||SIMPLE_QUERY" });

      Assert.Equal(2, pasted.Count);
      Assert.Equal(("RUNWAY", "ID > 1", ""), (pasted[0].TableName, pasted[0].Filter, pasted[0].Tag));
      Assert.Equal(("APRON", "NAME = 'A|B'", "A;B"), (pasted[1].TableName, pasted[1].Filter, pasted[1].Tag));
    }
  }
}
