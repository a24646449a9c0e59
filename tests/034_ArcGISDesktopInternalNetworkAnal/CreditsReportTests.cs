using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisTransportation
{
  public class CreditsReportTests
  {
    // Job: the solve's credit check, where the caller shows no dialog for a report without an estimate or an
    // informative one, blocks the solve as the report's own blocking flag says.
    [Fact]
    public void CreditCheckWithoutDialogBlocksAsTheReportSays()
    {
      CreditsReportUtility.ShowCreditCheckReport(new QueryCreditsUtility.credits_report(), out bool block, true, true, false);
      Assert.False(block);

      var informative = new QueryCreditsUtility.credits_report { credits_estimate = 5, user_credits = 20, can_block_workflow = true };
      CreditsReportUtility.ShowCreditCheckReport(informative, out block, true, false, true);
      Assert.True(block);
    }
  }
}
