using System.Linq;
using ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisNetworkDiagrams
{
  public class SortColumnChooserTests
  {
    // Dropping a sort column on another one moves it to that column's place: B dropped on D in
    // A B C D gives A C D B, and D dropped back on B gives A D C B.
    [Fact]
    public void DroppedColumnTakesTheTargetsPlace()
    {
      var chooser = new SortColumnChooserViewModel();
      var items = "ABCD".Select((c, i) => new SortedDataGridColumnItem(new DataGridColumnItem(c.ToString(), c.ToString(), i, true, null), i)).ToArray();
      foreach (var item in items)
        chooser.OrderedColumns.Add(item);

      chooser.MoveTo(items[1], items[3]);
      Assert.Equal(new[] { items[0], items[2], items[3], items[1] }, chooser.OrderedColumns);

      chooser.MoveTo(items[3], items[2]);
      Assert.Equal(new[] { items[0], items[3], items[2], items[1] }, chooser.OrderedColumns);
    }
  }
}
