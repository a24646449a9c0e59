using System.Collections.Generic;
using System.Reflection;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.APIResponse;
using ArcGIS.Desktop.Internal.DataReviewer;
using Xunit;

namespace Tests.ArcGISDesktopDataReviewer
{
  // The data validation assistant answers a request for rules with the rules that the data quality skill suggests for
  // the layer, each a numbered link that runs the assistant's function of that check.
  public class DataValidationAssistantTests
  {
    // Job: the suggested rules are listed as links to the checks' functions, with a readable overview and the
    // configuration the skill recommends.
    [Fact]
    public void SuggestedRulesAreListedAsLinksToTheirChecks()
    {
      var rules = new List<SuggestedReviewerRuleInfo>
      {
        new SuggestedReviewerRuleInfo
        {
          ReviewerRuleName = "Find Dangles",
          ReviewerRuleConfigOverview = "Find dangling ends using a tolerance.",
          ReviewerRuleConfigParameters = new Dictionary<string, string> { ["tolerance"] = " 2 " },
        },
      };
      var build = typeof(DataValidationAssistantExtension).GetMethod("BuildPredictRulesOutput", BindingFlags.NonPublic | BindingFlags.Static);

      var output = (string)build.Invoke(null, new object[] { "Roads", rules });

      Assert.Equal(
        "## Predicted data validation rules for the `Roads` layer\n\n" +
        "1. [Find Dangles](aichoice:FindDanglesAI?overview=validate%20dangling%20ends%20using%20tolerance)\n" +
        "    **Overview:** validate dangling ends using tolerance\n" +
        "    **Recommended configuration:** tolerance: 2\n\n",
        output.Replace("\r\n", "\n"));
    }
  }
}
