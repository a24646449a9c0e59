/*
 * Checks a reviewer results row and the item manager that fills it. In the first test, each column
 * name is given its position in the values array, and Initialize reads the row's identifier, item
 * type and values by those positions. Changes made through the indexer mark the row dirty and
 * record the position that changed. The second test uses a stub table that records which columns
 * the manager asks for when it loads a page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable;
using Xunit;

namespace Tests.ArcGISDesktopDataReviewer
{
  // A row of the reviewer results table as the results grid pages it in: its values by the item
  // properties, the table of its geometry and the changes made to it.
  public class ResultsRowTests
  {
    [Fact]
    public void ARowReadsItsValuesTracksChangesAndFindsItsGeometryTable()
    {
      // Case-insensitive keys are why the lowercase "lifecyclestatus" lookup below finds the
      // column.
      var properties = new ListItemPropertyCollection(StringComparer.OrdinalIgnoreCase);
      string[] names = { "RECORDID", "ORIGINTABLE", "GEOMETRYTYPE", "LIFECYCLESTATUS" };
      for (int i = 0; i < names.Length; i++)
        properties[names[i]] = new ListItemProperty(new DatasourceProperty(names[i], typeof(object), true), i);

      var row = new ReviewerValidatedItem();
      row.Initialize(7, 3, new object[] { 42, "Roads", 3, 2 }, properties);
      Assert.Equal(42, row.Identifier);
      Assert.Equal("REVTABLELINE_RELATIONSHIP", row.RelationshipName);
      // A non-null GEOMETRYTYPE value makes the item a Feature; the DBNull value further down
      // makes it a Row.
      Assert.Equal(ItemValidatedType.Feature, row.TypeOfItemValidated);
      Assert.Equal(2, row.GetValue<int>("lifecyclestatus"));
      Assert.False(row.IsDirty);

      // Writing through the indexer marks the row dirty, and ModifiedProperties records position
      // 3, where LIFECYCLESTATUS sits, rather than its name.
      row["LIFECYCLESTATUS"] = 4;
      Assert.True(row.IsDirty);
      Assert.Equal(new[] { 3 }, row.ModifiedProperties);
      Assert.Equal(4, row.GetValue<int>("LIFECYCLESTATUS"));

      // A result without geometry is a row's: nothing to zoom to.
      row.Initialize(8, 4, new object[] { 43, "Roads", DBNull.Value, 1 }, properties);
      Assert.False(row.HasRelatedFeature);
      Assert.Equal(ItemValidatedType.Row, row.TypeOfItemValidated);
    }

    // Job: a column list naming a column the table lacks is refused, and the pages loaded after
    // still ask the table for the columns kept before.
    [Fact]
    public async Task ARefusedColumnListKeepsTheColumnsThatPagesAskFor()
    {
      var table = new ResultsTable();
      // RECORDID is the column the manager starts with.
      var manager = new ResultsItemManager<ReviewerValidatedItem>(table, new[] { "RECORDID" });
      // LIFECYCLESTATUS is one of the two columns the stub's OpenAsync reports, so this list is
      // accepted.
      await manager.SetItemPropertiesAsync(new[] { "LIFECYCLESTATUS" });

      // GONE is not among the table's columns; any exception type satisfies the test.
      await Assert.ThrowsAnyAsync<Exception>(() => manager.SetItemPropertiesAsync(new[] { "GONE" }));

      manager.LoadItems<ReviewerValidatedItem>(0, 9);
      // The manager asks for a comma-joined list: the starting column first, then the one accepted
      // before the refused call.
      Assert.Equal("RECORDID,LIFECYCLESTATUS", table.ColumnsAsked);
      Assert.Equal(2, (await manager.GetItemPropertiesAsync()).Count);
    }

    /// <summary>
    /// The stub reports two columns and records the column string of each GetItems call; members no
    /// test reaches throw NotSupportedException, so an unexpected call fails the test.
    /// </summary>
    private class ResultsTable : IDatasourceManager
    {
      public string ColumnsAsked;
      /// <summary>
      /// Serves as both ItemIDProperty and ItemIndexProperty below.
      /// </summary>
      private static readonly DatasourceProperty Id = new DatasourceProperty("RECORDID", typeof(int), false);

      public Task<DatasourceInfo> OpenAsync() => Task.FromResult(new DatasourceInfo(new List<DatasourceProperty>
        { Id, new DatasourceProperty("LIFECYCLESTATUS", typeof(int), true) }, default));
      public object[,] GetItems(int iStartIndex, int iEndIndex, string returnProperties)
      {
        ColumnsAsked = returnProperties;
        // An empty 0-by-0 array: the test checks only the columns asked for, not any rows.
        return new object[0, 0];
      }
      public Task CloseAsync() => Task.CompletedTask;
      public Task<object[,]> GetItemsAsync(int iStartIndex, int iEndIndex, string returnProperties) => Task.FromResult(GetItems(iStartIndex, iEndIndex, returnProperties));
      public Task<object[,]> GetItemsByIndexAsync(int[] Indices, string returnProperties) => throw new NotSupportedException();
      public Task<object[,]> GetItemsByIdAsync(int[] itemIDs, string returnProperties) => throw new NotSupportedException();
      public Task<int[]> GetItemIdsAsync(int[] itemIndices) => throw new NotSupportedException();
      public Task<int[]> GetItemIndicesAsync(int[] itemIDs) => throw new NotSupportedException();
      public Task<int> GetCountAsync() => Task.FromResult(0);
      public Task<object[,]> GroupBySummaryAsync(object[] oGroupFields) => throw new NotSupportedException();
      public Task SortAsync(object[,] oSortFieldItems) => Task.CompletedTask;
      public Task SetFilterAsync(string filter) => Task.CompletedTask;
      public Task UpdateItemsAsync(int[] itemIDs, string[] properties, object[] values) => Task.CompletedTask;
      public Task RefreshAsync() => Task.CompletedTask;
      public DatasourceProperty ItemIDProperty => Id;
      public DatasourceProperty ItemIndexProperty => Id;
    }
  }
}
