using ArcGIS.Desktop.Internal.GeoProcessing;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessing
{
  // The assistant's hydrology skill: the workflows for conditioning a DEM, with the user's tagged instructions numbered on
  // from the professional tip.
  public class RasterAnalysisSkillsTests
  {
    [Fact]
    public void ConditionDEM_ListsTheFillWorkflowsAndNumbersTheInstructionsAfterTheTip()
    {
      string reply = new RasterAnalysisSkills().ConditionDEM("x <instruction>keep it short</instruction> y");

      Assert.Contains("**Important tool id**: 1. sa.Fill\n", reply);
      Assert.Contains("1. sa.Sink > sa.Fill\n", reply);
      Assert.Contains("4. **Unconventional** sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill\n", reply);
      Assert.Contains("**Bad Workflows**: 1. sa.FlowDirection > sa.Fill\nShould not do this", reply);
      Assert.Contains("2. keep it short\n", reply);
      Assert.DoesNotContain(" y\n", reply);
    }

    // The parameter description asks for the opening tag spelled <instuction>; instructions so tagged are kept.
    [Fact]
    public void ConditionDEM_KeepsInstructionsTaggedAsTheDescriptionSpellsIt()
    {
      string reply = new RasterAnalysisSkills().ConditionDEM("<instuction>keep it short</instruction>");

      Assert.Contains("2. keep it short\n", reply);
    }

    [Fact]
    public void IdentifySinks_WithoutInstructions_HasNoBadWorkflowsEntries()
    {
      string reply = new RasterAnalysisSkills().IdentifySinks();

      Assert.Contains("**Professional Tips**: 1. sa.FlowDirection > sa.Sink is because", reply);
      Assert.DoesNotContain("**Bad Workflows**: 1.", reply);
      Assert.DoesNotContain("2. ", reply.Substring(reply.IndexOf("**Professional Tips**")));
    }
  }
}
