using System.Collections.Generic;
using QuaneniaSoftware.Windows.Controls.Bars;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using Xunit;

namespace Tests.QuaneniaSoftwareWindowsControlsB
{
  public class VariantSizingTests
  {
    // Extents of three ribbon items at large, medium and small; NaN marks a size the item doesn't support.
    private static System.Func<int, VariantSize, double> Extents(params double[][] extents) =>
      (index, size) => size == VariantSize.Collapsed ? 0 : extents[index][3 - (int)size];

    private static readonly double[][] ThreeButtons = { new[] { 40.0, 30, 20 }, new[] { 40.0, 30, 20 }, new[] { 40.0, 30, 20 } };

    // A row that fits keeps every item large; one that doesn't is reduced from its last item first,
    // a size at a time (medium for all, then small for all), and stops as soon as it fits.
    [Fact]
    public void Row_IsReducedFromTheLastItem_UntilItFits()
    {
      Assert.Equal(new[] { VariantSize.Large, VariantSize.Large, VariantSize.Large }, VariantSizeReducer.Reduce(3, Extents(ThreeButtons), 120, null));
      Assert.Equal(new[] { VariantSize.Large, VariantSize.Large, VariantSize.Medium }, VariantSizeReducer.Reduce(3, Extents(ThreeButtons), 110, null));
      Assert.Equal(new[] { VariantSize.Medium, VariantSize.Medium, VariantSize.Small }, VariantSizeReducer.Reduce(3, Extents(ThreeButtons), 80, null));
      Assert.Equal(new[] { VariantSize.Small, VariantSize.Small, VariantSize.Collapsed }, VariantSizeReducer.Reduce(3, Extents(ThreeButtons), 45, null));
    }

    // Sizes an item doesn't support are passed over: it starts at its largest supported size and is never
    // reduced to one it lacks; an item that supports no visible size is collapsed from the start.
    [Fact]
    public void UnsupportedSizes_ArePassedOver()
    {
      var extents = Extents(new[] { double.NaN, 30, double.NaN }, new[] { 40.0, 30, 20 }, new[] { double.NaN, double.NaN, double.NaN });
      Assert.Equal(new[] { VariantSize.Medium, VariantSize.Large, VariantSize.Collapsed }, VariantSizeReducer.Reduce(3, extents, 100, null));
      Assert.Equal(new[] { VariantSize.Medium, VariantSize.Small, VariantSize.Collapsed }, VariantSizeReducer.Reduce(3, extents, 50, null));

      // Collapsing is a size like the others: an item that can't collapse keeps its smallest size even when the row overflows.
      System.Func<int, VariantSize, double> noCollapse = (index, size) => size == VariantSize.Collapsed ? double.NaN : 20;
      Assert.Equal(new[] { VariantSize.Small }, VariantSizeReducer.Reduce(1, noCollapse, 5, null));
    }

    // With variants, only the items they name are reduced, in the order given, and only to a smaller size;
    // the first variant that makes the row fit is the last applied.
    [Fact]
    public void Variants_ReduceTheItemsTheyName_InPriorityOrder()
    {
      var variants = new List<KeyValuePair<int, VariantSize>>
      {
        new KeyValuePair<int, VariantSize>(0, VariantSize.Small),
        new KeyValuePair<int, VariantSize>(7, VariantSize.Small),      // no such item
        new KeyValuePair<int, VariantSize>(0, VariantSize.Large),      // not smaller than its size
        new KeyValuePair<int, VariantSize>(2, VariantSize.Collapsed),
        new KeyValuePair<int, VariantSize>(1, VariantSize.Small),
      };
      Assert.Equal(new[] { VariantSize.Small, VariantSize.Large, VariantSize.Collapsed }, VariantSizeReducer.Reduce(3, Extents(ThreeButtons), 60, variants));
      // Variants that never make the row fit leave it as reduced as they can, and nothing else is reduced.
      Assert.Equal(new[] { VariantSize.Small, VariantSize.Small, VariantSize.Collapsed }, VariantSizeReducer.Reduce(3, Extents(ThreeButtons), 10, variants));
    }
  }
}
