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

    // Job: a curve course given by its central angle goes to the engine with that angle as its
    // deflection; an angle is not turned as a north azimuth.
    [Fact]
    public void ACurveCoursesCentralAngleGoesToTheEngineAsItsDeflection()
    {
      var course = new Course(COGOLineBuilder.CreateCOGOCircularArc(new CircularArcDefinition { RadialDirection = 90, CentralAngle = 30, Radius = 20 }));

      Assert.Equal(30.0, course.ToCourseDetails().deflection, 9);
    }

    // Job: the chord of a curve given by its entrance tangent bearing turns to the curve's side, as
    // from its radial bearing: heading east, a right curve (positive radius) bears south of east and a
    // left one north of east.
    [Fact]
    public void AChordBearingFromATangentTurnsToTheCurvesSide()
    {
      Assert.Equal(120.0, new CircularArcDefinition { TangentDirection = 90, ChordLength = 10, Radius = 10 }.CalculateChordDirection(), 9);
      Assert.Equal(60.0, new CircularArcDefinition { TangentDirection = 90, ChordLength = 10, Radius = -10 }.CalculateChordDirection(), 9);
      Assert.Equal(120.0, new CircularArcDefinition { RadialDirection = 180, ChordLength = 10, Radius = 10 }.CalculateChordDirection(), 9);
    }
  }
}
