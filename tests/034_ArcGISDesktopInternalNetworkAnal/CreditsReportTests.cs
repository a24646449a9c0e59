using ArcGIS.Desktop.Core.Geoprocessing;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisTransportation
{
  public class CreditsReportTests
  {
    // A report without an estimate (the default one) warns and never blocks.
    [Fact]
    public void ReportWithoutEstimateWarnsAndDoesNotBlock()
    {
      var report = new QueryCreditsUtility.credits_report();
      Assert.Equal(GPMessageType.Warning, report.Report().Item2);
      Assert.False(report.can_block_workflow);
    }

    // An estimate above the user's credits is an error when it blocks and a warning when not.
    [Fact]
    public void EstimateAboveUserCreditsIsErrorOnlyWhenBlocking()
    {
      var report = new QueryCreditsUtility.credits_report { credits_estimate = 12, user_credits = 10, can_block_workflow = true };
      Assert.Equal(GPMessageType.Error, report.Report().Item2);
      Assert.Equal(GPMessageType.Warning, (report with { can_block_workflow = false }).Report().Item2);
      Assert.Equal(GPMessageType.Informative, (report with { user_credits = 20 }).Report().Item2);
    }
  }
}
