using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // The measure tools' pick of a measure at the clicked point of a route: a single measure is taken without asking,
  // and a point with no measure gives none (NaN), so the tool records nothing.
  public class IdentifyMeasureToolTests
  {
    [Fact]
    public async Task ASingleMeasureIsTakenAndNoMeasureGivesNaN()
    {
      Assert.Equal(12.5, await ToolUtilities.OpenSelectMeasureDialogAsync(new[] { 12.5 }, 3, false));
      Assert.True(double.IsNaN(await ToolUtilities.OpenSelectMeasureDialogAsync(Array.Empty<double>(), 3, false)));
    }
  }
}
