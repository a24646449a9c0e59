using ArcGIS.Desktop.Internal.Reports;
using Xunit;

namespace Tests.Layouts
{
  // The field changes of a report operation tell whether there is anything to apply.
  public class ReportFieldChangesTests
  {
    // With no report or section change added there is nothing to apply.
    [Fact]
    public void NoChangeAddedHasNoChanges()
    {
      Assert.False(new ReportFieldChanges().HasChanges);
    }
  }
}
