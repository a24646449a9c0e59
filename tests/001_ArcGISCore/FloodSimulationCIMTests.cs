using ArcGIS.Core.CIM;
using Xunit;

namespace Tests.ArcGISCore
{
  // A flood simulation layer keeps its drainage and water source objects in one storage
  // document (written with SerializeCartoXObject, read with DeserializeCIMObject): the objects
  // read back as the one flood CIM family that the type names resolve to.
  public class FloodSimulationCIMTests
  {
    [Fact]
    public void FloodStorageDocumentReadsBackItsObjectsAsTheClassesTheyName()
    {
      var storage = new CIMFloodSimulationStorage
      {
        Culverts = new[] { new CIMFloodSimulationCulvert { Name = "Culvert", Width = 2, ProfileType = FloodSimulationCulvertProfileType.Arched } },
        WaterSinkAreas = new[] { new CIMFloodSimulationWaterSinkArea { Name = "Sink", MaximumIntake = 3, Visible = false } },
        WaterSources = new[] { new CIMFloodSimulationWaterSource { Name = "Source", WaterRateTransitionTime = 4 } },
      };

      string xml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(storage);
      var copy = Assert.IsType<CIMFloodSimulationStorage>(ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(xml));

      CIMFloodSimulationObject[] drainage = [.. copy.Culverts, .. copy.WaterSinkAreas];
      var culvert = Assert.IsType<CIMFloodSimulationCulvert>(drainage[0]);
      var sink = Assert.IsType<CIMFloodSimulationWaterSinkArea>(drainage[1]);
      Assert.Equal(("Culvert", 2d, FloodSimulationCulvertProfileType.Arched), (culvert.Name, culvert.Width, culvert.ProfileType));
      Assert.Equal(("Sink", 3d, false), (sink.Name, sink.MaximumIntake, sink.Visible));
      Assert.Equal(4, Assert.Single(copy.WaterSources).WaterRateTransitionTime);
      Assert.Null(copy.Barriers);
    }
  }
}
