using ArcGIS.Desktop.Defense.DistanceAndDirection.Enums;
using ArcGIS.Desktop.Defense.DistanceAndDirection.Models;
using ArcGIS.Desktop.Defense.DistanceAndDirection.ViewModels;
using System.Collections.ObjectModel;
using Xunit;

namespace Tests.ArcGISDesktopDefense
{
  public class RangeRingsTests
  {
    // Job: cumulative range rings, as the assistant hands them their distance list, stand each the listed distance
    // beyond the ring before, as many as the number of rings; a text that is no number is passed over.
    [Fact]
    public void CumulativeRingsAddUpTheListedDistances()
    {
      OutputDistanceViewModel.OutputDistanceListItem = new ObservableCollection<OutputDistanceModel>
      {
        new OutputDistanceModel { OutputDistance = "100", UniqueRowId = 1 },
        new OutputDistanceModel { OutputDistance = "x", UniqueRowId = 2 },
        new OutputDistanceModel { OutputDistance = "250", UniqueRowId = 3 },
        new OutputDistanceModel { OutputDistance = "50", UniqueRowId = 4 },
        new OutputDistanceModel { OutputDistance = "75", UniqueRowId = 5 },
      };
      var range = new RangeViewModel(true) { RingType = RingTypes.Cumulative, NumberOfRings = 3 };
      Assert.Equal(new[] { 100.0, 350.0, 400.0 }, range.GetRingDistances());
    }
  }
}
