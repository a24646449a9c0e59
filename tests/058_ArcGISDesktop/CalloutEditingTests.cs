using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Labeling;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class CalloutEditingTests
  {
    private class Page : ISymbologyCalloutUpdated
    {
      public int Updated;
      public Task CalloutUpdated() { Updated++; return Task.CompletedTask; }
    }

    // Job: the balloon callouts of several labels are edited together: a value they differ in reads as mixed,
    // a value set goes to every callout (margins into each callout's own margin), and the page is told.
    [Fact]
    public void BalloonCalloutValuesAreEditedForAllSelectedLabels()
    {
      var first = new CIMBalloonCallout { BalloonStyle = BalloonCalloutStyle.Rectangle, UseDartSymbol = true };
      var second = new CIMBalloonCallout { BalloonStyle = BalloonCalloutStyle.Rectangle, UseDartSymbol = false, Margin = new CIMTextMargin { Top = 3 } };
      var page = new Page();
      var vm = new BalloonCalloutViewModel(page, new List<CIMCallout> { first, second, new CIMSimpleLineCallout() });

      Assert.Equal(BalloonCalloutStyle.Rectangle, vm.BalloonStyle);
      Assert.Null(vm.DartStyle);
      Assert.Null(vm.MarginTop);

      vm.MarginTop = 2;
      vm.DartStyle = TextSymbolCalloutUtils.BalloonDartStyle.SeparateDart;
      Assert.Equal(2, first.Margin.Top);
      Assert.Equal(2, second.Margin.Top);
      Assert.True(first.UseDartSymbol && second.UseDartSymbol);
      Assert.Equal(2, page.Updated);
    }
  }
}
