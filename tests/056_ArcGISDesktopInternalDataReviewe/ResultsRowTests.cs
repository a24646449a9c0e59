using System;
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
      var properties = new ListItemPropertyCollection(StringComparer.OrdinalIgnoreCase);
      string[] names = { "RECORDID", "ORIGINTABLE", "GEOMETRYTYPE", "LIFECYCLESTATUS" };
      for (int i = 0; i < names.Length; i++)
        properties[names[i]] = new ListItemProperty(new DatasourceProperty(names[i], typeof(object), true), i);

      var row = new ReviewerValidatedItem();
      row.Initialize(7, 3, new object[] { 42, "Roads", 3, 2 }, properties);
      Assert.Equal(42, row.Identifier);
      Assert.Equal("REVTABLELINE_RELATIONSHIP", row.RelationshipName);
      Assert.Equal(ItemValidatedType.Feature, row.TypeOfItemValidated);
      Assert.Equal(2, row.GetValue<int>("lifecyclestatus"));
      Assert.False(row.IsDirty);

      row["LIFECYCLESTATUS"] = 4;
      Assert.True(row.IsDirty);
      Assert.Equal(new[] { 3 }, row.ModifiedProperties);
      Assert.Equal(4, row.GetValue<int>("LIFECYCLESTATUS"));

      // A result without geometry is a row's: nothing to zoom to.
      row.Initialize(8, 4, new object[] { 43, "Roads", DBNull.Value, 1 }, properties);
      Assert.False(row.HasRelatedFeature);
      Assert.Equal(ItemValidatedType.Row, row.TypeOfItemValidated);
    }
  }
}
