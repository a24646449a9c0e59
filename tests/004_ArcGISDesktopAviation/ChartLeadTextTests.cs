using System.Collections.Generic;
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.ViewModels.Preferences;
using Xunit;

namespace Tests.ArcGISDesktopAviation
{
  public class ChartLeadTextTests
  {
    // Job: typing an expression for a label side that shows a field switches it to expression mode and keeps the
    // typed text.
    [Fact]
    public void TypedExpressionSwitchesFromFieldMode()
    {
      var vm = new ChartLeadTextViewModel(new ChartLeadText(ChartLeadFieldType.field, "NAME"));
      vm.UpdateSourceFields(new List<string> { "NAME" });

      vm.Expression = "$feature.NAME + ' ft'";

      Assert.True(vm.IsExpression);
      Assert.Equal("[Expression]", vm.Field);
      Assert.Equal("$feature.NAME + ' ft'", vm.Expression);
      Assert.Equal("[Expression]", vm.SourceFields[0]);
    }
  }
}
