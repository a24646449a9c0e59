using ArcGIS.Desktop.Internal.Reports;
using Xunit;

namespace Tests.Layouts
{
  // The report wizard's shared data starts over when the wizard is opened again.
  public class ReportsWizardDataTests
  {
    [Fact]
    public void StartingOverClearsEveryTemplateKind()
    {
      var data = new ReportsWizardData { IsGroupingTemplate = true, IsLabelTemplate = true, IsCustomTemplate = true };

      data.Initialize();

      Assert.False(data.IsGroupingTemplate);
      Assert.False(data.IsLabelTemplate);
      Assert.False(data.IsCustomTemplate);
    }
  }
}
