using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopEditing
{
  [Collection("Framework model")]
  public class TopologyFixTests
  {
    // Job: the topology fixes (the parcel planarize fix) ask the module for the errors of the chosen topology that
    // involve the selected features; a layer whose data connection names no topology has none to fix.
    [Fact]
    public async Task ALayerWithoutATopologyHasNoErrorsToFix()
    {
      var errors = await EditingModule.QueryService.QueryTopologyErrorFeatures(new TopologyLayer(), SelectionSet.FromDictionary(new Dictionary<MapMember, long[]>()));
      Assert.Empty(errors);
    }
  }
}
