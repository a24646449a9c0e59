using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.ControlPoints;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using Xunit;

namespace Tests.Drone2Map
{
    public class ControlAccuracyTests
    {
        // The control accuracy dialog fills a field only with the value that all the points share; a blank
        // field keeps OK off until the defaults are taken.
        [Fact]
        public void AccuracyOfSeveralPointsIsShownOnlyWhenSharedAndDefaultsMakeTheInputValid()
        {
            var points = new List<SpatialControlPoint>
            {
                new GroundControlPoint { XYAccuracy = 0.02, ZAccuracy = 0.05 },
                new GroundControlPoint { XYAccuracy = 0.03, ZAccuracy = 0.05 },
            };
            var vm = new SetControlAccuracyViewModel(null, points);

            Assert.Null(vm.XYAccuracy);
            Assert.Equal(0.05, vm.ZAccuracy);
            Assert.False(vm.IsValidInput);

            vm.DefaultCommand.Execute(null);

            Assert.Equal(ArcGIS.Desktop.Drone2Map.Properties.Settings.Default.ControlXYAccuracy, vm.XYAccuracy);
            Assert.True(vm.IsValidInput);
        }
    }
}
