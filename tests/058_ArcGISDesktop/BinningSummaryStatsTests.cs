/*
 * Drives the binning summary statistics page through two rows bound to the same aggregate field.
 * It checks the statistic each row gets and the result field name derived from it. It also checks
 * page validity as one name is edited to collide with the other and is then restored.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class BinningSummaryStatsTests
  {
    // Job: a statistic added on the binning page takes a free statistic of its field, and two result fields of one name make the page invalid.
    [Fact]
    public void AddedStatisticsTakeFreeTypesAndDuplicateNamesInvalidateThePage()
    {
      var page = new BinningLayerSummaryStatsViewModel();
      var fields = new BulkObservableCollection<CIMAggregateField> { new CIMAggregateField { AggregatedFieldName = "POP", FieldName = "POP" } };
      var first = new AggregateFieldItemViewModel(fields, page);
      var second = new AggregateFieldItemViewModel(fields, page);
      page.BinningFields.Add(first);
      page.BinningFields.Add(second);

      // Both rows pick POP. The first is expected to get Sum, and the second, with Sum on POP
      // already taken, the next free statistic, Mean.
      first.SelectedCIMAggregateField = fields[0];
      second.SelectedCIMAggregateField = fields[0];
      Assert.Equal(AggregateFieldItemType.UserAdded, second.FieldItemType);
      Assert.Equal("Sum_POP", first.SelectedResultFieldName);
      Assert.Equal("Mean_POP", second.SelectedResultFieldName);
      Assert.True(page.IsValid);
      Assert.True(page.IsModified);

      // Differs from Sum_POP only in case, yet the page becomes invalid, so the name clash is
      // found regardless of case.
      second.SelectedResultFieldName = "sum_pop";
      Assert.False(page.IsValid);
      Assert.True(second.HasValidationError);

      second.SelectedResultFieldName = "Mean_POP";
      Assert.True(page.IsValid);
    }
  }
}
