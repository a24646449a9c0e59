/*
 * Checks distance settings in the level dialog. A distance value with errors must be a number that
 * is not negative, or blank. Travel modes compare equal by name and by what is time based. The
 * unit lists must find an item built again for the same unit, since a combo box finds its
 * selection by equality.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels;
using Xunit;

namespace Tests.TerritoryDesign
{
    public class LevelSettingsDistanceTests
    {
        [Fact]
        public void DistanceValueMustBeAPositiveNumberOrBlank()
        {
            var prop = new DistancePropertyDoubleViewModel("Buffer");
            // A negative value gives an error, and the property still counts as changed.
            prop.Value = "-2";
            Assert.True(prop.HasErrors);
            Assert.True(prop.IsDirty);
            prop.Value = "abc";
            Assert.True(prop.HasErrors);
            // SetValue with a number clears the earlier text error. SetValue with null leaves an
            // empty string and no errors on Value.
            prop.SetValue(12.5);
            Assert.False(prop.HasErrors);
            prop.SetValue(null);
            Assert.Equal(string.Empty, prop.Value);
            Assert.False(prop.GetErrors(nameof(prop.Value)).Cast<string>().Any());
        }

        [Fact]
        public void DistanceTypeIsStraightLineOrTheTravelModeMeasuredByTime()
        {
            // The parameterless constructor gives straight-line distance: not time based, with an
            // empty travel mode JSON.
            var straight = new DistanceTypeItem();
            Assert.False(straight.IsTimeBased);
            Assert.Equal(string.Empty, straight.TravelModeJson);

            var driving = new DistanceTypeItem(new NetworkTravelMode { Name = "Driving Time", ImpedanceAttributeName = "Minutes", TimeAttributeName = "Minutes", DistanceAttributeName = "Miles" });
            Assert.True(driving.IsTimeBased);
            Assert.False(string.IsNullOrEmpty(driving.TravelModeJson));
            // This item differs in impedance and has no distance attribute, yet it equals the
            // driving item. Equality therefore rests on the name and the time attribute, not on
            // those two fields.
            Assert.Equal(driving, new DistanceTypeItem(new NetworkTravelMode { Name = "Driving Time", ImpedanceAttributeName = "Miles", TimeAttributeName = "Minutes" }));
            Assert.NotEqual(straight, driving);
        }

        // A new item for the same unit, as a stored setting gives it (the unit enums are embedded
        // interop types, so they are passed on by reflection).
        private static object BuiltAgain(object item) => System.Activator.CreateInstance(item.GetType(), item.GetType().GetProperty("Unit").GetValue(item));

        [Fact]
        public void UnitListsFindAnItemBuiltAgainForTheSameUnit()
        {
            // A combo box finds its selected item in its list by object equality.
            var searchUnits = new List<object>(ActiveLevelSettingsDistanceParametersPageViewModel.EsriUnitItems);
            // The last list entry is rebuilt from its Unit property and must be found by Contains,
            // meaning by Equals, not by reference.
            Assert.True(searchUnits.Contains(BuiltAgain(searchUnits[^1])));
            var measureUnits = new List<object>(DistancePropertyDistanceTypeViewModel.DistanceUnits);
            Assert.True(measureUnits.Contains(BuiltAgain(measureUnits[^1])));
        }
    }
}
