using System.Linq;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisTransportation
{
  // The network analysis page of the backstage options.
  public class BackStageOptionsTests
  {
    // Job: a message that a property shows already is not added twice, and the property's other messages stay.
    [Fact]
    public void ARepeatedMessageKeepsTheOtherMessages()
    {
      var page = new BackStageOptionsViewModel();

      page.AddValidationMessage("DefaultAnalysisNetworkDataSourcePath", "The path is not a network dataset.", true);
      page.AddValidationMessage("DefaultAnalysisNetworkDataSourcePath", "The path is locked.", false);
      page.AddValidationMessage("DefaultAnalysisNetworkDataSourcePath", "The path is not a network dataset.", true);

      Assert.Equal(new[] { ("The path is not a network dataset.", true), ("The path is locked.", false) },
        page.GetErrors("DefaultAnalysisNetworkDataSourcePath").Cast<(string, bool)>());
    }
  }
}
