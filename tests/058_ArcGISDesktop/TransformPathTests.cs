/*
 * Drives TransformPath rows inside a TransformTableViewModel. One test deletes a row through its
 * command. The other has a CoordinateSystemsChanging handler refuse a source change and checks
 * that the path keeps its old coordinate system and name.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Map;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class TransformPathTests
  {
    private static readonly CoordinateSystem Wgs84 = new CoordinateSystem("GCS_WGS_1984", 4326, "GEOGCS[\"GCS_WGS_1984\"]");
    private static readonly CoordinateSystem WebMercator = new CoordinateSystem("WGS_1984_Web_Mercator_Auxiliary_Sphere", 3857, "PROJCS[\"Web_Mercator\"]");
    private static readonly CoordinateSystem Nad83 = new CoordinateSystem("GCS_North_American_1983", 4269, "GEOGCS[\"GCS_North_American_1983\"]");

    // Job: the user removes a transformation path from the map's table with the row's delete button.
    [Fact]
    public void TheDeleteCommandTakesThePathOutOfTheTable()
    {
      // A table for the map's CIM path; with the flag true the paths added to it are fully
      // editable.
      var table = new TransformTableViewModel("CIMPATH=map/map.json", true);
      var path = new TransformPath(table, Wgs84, null, WebMercator, null);
      table.Paths.Add(path);

      Assert.True(path.FullyEditable);
      Assert.True(path.DeleteCmd.CanExecute(null));
      // Executing the command removes the row from the table that owns it.
      path.DeleteCmd.Execute(null);

      Assert.Empty(table.Paths);
    }

    // A path B->A has the same endpoints as A->B; a table handler refusing it leaves the path as it was.
    [Fact]
    public async Task ANewSourceTheTableRefusesLeavesThePathUnchanged()
    {
      var table = new TransformTableViewModel("CIMPATH=map/map.json", true);
      var first = new TransformPath(table, Wgs84, null, WebMercator, null);
      var second = new TransformPath(table, Nad83, null, Wgs84, null);
      table.Paths.Add(first);
      table.Paths.Add(second);
      // The handler sees the path as it would become and refuses it by throwing when any row
      // shares its endpoints.
      table.CoordinateSystemsChanging += (s, e) =>
      {
        if (table.Paths.Any(p => p.EqualEndpoints(e.TransformPath)))
          throw new DuplicateTransformPathException();
      };

      // Changing the second path's source to WebMercator makes WebMercator to Wgs84, the reverse
      // of the first row, so the handler throws. The exception comes out of the awaited change.
      await Assert.ThrowsAsync<DuplicateTransformPathException>(() => second.ChangeSourceCoordinateSystem(WebMercator, null));

      // The refusal leaves both the system object and its shown name as they were.
      Assert.Same(Nad83, second.XYCoordinateSystem);
      Assert.Equal("GCS_North_American_1983", second.XYCoordinateSystemName);
    }
  }
}
