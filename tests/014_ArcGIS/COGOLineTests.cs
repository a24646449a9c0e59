using ArcGIS.Desktop.Internal.Editing.COGO;
using Xunit;
using Def = ServiceContracts.esriCOGODefinitionType;

namespace Tests.ArcGISDesktopEditing
{
  public class COGOLineTests
  {
    // Job: a curve course entered by a bearing and a length or angle goes to the engine as the
    // definition type of that pair.
    [Fact]
    public void ACurveCourseGoesToTheEngineAsItsBearingAndParameterPair()
    {
      COGOLine byChord = COGOLineBuilder.CreateCOGOCircularArc(new CircularArcDefinition { ChordDirection = 45, ChordLength = 10, Radius = 20 });
      COGOLine byRadial = COGOLineBuilder.CreateCOGOCircularArc(new CircularArcDefinition { RadialDirection = 90, CentralAngle = 30, Radius = 20 });

      Assert.Equal(Def.esriCOGOChordBearingChordLength, byChord.GetCOGODefinitionType());
      Assert.Equal(Def.esriCOGORadialEntranceBearingDelta, byRadial.GetCOGODefinitionType());
    }
  }
}
