using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.NeighborhoodExplorer;
using Xunit;

namespace Tests.NeighborhoodExplorer
{
  public class NeighborSortingTests
  {
    // The weights table's sort commands hand the column name to the layer's parameters: the
    // neighbors are reordered by that column and numbered again from 0.
    [Fact]
    public void SetSelectionDataSorting_ReordersByColumnAndReindexes()
    {
      var pvm = new ParametersViewModel
      {
        SelectionData = new ObservableCollection<Neighbor>
        {
          new Neighbor(7, 70, new Coordinate2D(0, 0), 0.5),
          new Neighbor(3, 30, new Coordinate2D(1, 1), 2),
          new Neighbor(5, 50, new Coordinate2D(2, 2), 1),
        }
      };

      pvm.SetSelectionDataSorting("Weight", false);
      Assert.Equal(new long[] { 3, 5, 7 }, pvm.SelectionData.Select(n => n.UniqueID));
      Assert.Equal(new[] { 0, 1, 2 }, pvm.SelectionData.Select(n => n.Index));

      pvm.SetSelectionDataSorting("OID", true);
      Assert.Equal(new long[] { 30, 50, 70 }, pvm.SelectionData.Select(n => n.OID));
    }
  }
}
