using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisFacility
{
  public class UnitIdentifiableModelTests
  {
    // A feature that holds unit IDs covers its units from the first through the last, both
    // included; the count follows the last unit as it changes.
    [Fact]
    public void TheUnitCountIncludesBothEnds()
    {
      var model = new UnitIdentifiableModel(7, "{0F0F0F0F-0000-0000-0000-000000000001}", 12, 3, 5, "Cables", null);
      Assert.Equal(3, model.NumUnits);

      model.LastUnit = 3;
      Assert.Equal(1, model.NumUnits);
      Assert.Equal(0, new UnitIdentifiableModel(7, null, 13, 1, 0, "Cables", null).NumUnits);
    }
  }
}
