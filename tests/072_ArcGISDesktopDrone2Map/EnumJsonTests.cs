using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.PropertyPages;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Drone2Map
{
    public class EnumJsonTests
    {
        // A project file names its products by their display names and reads them back.
        [Fact]
        public void ProductTypeRoundTripsByDisplayName()
        {
            string json = JsonConvert.SerializeObject(ProjectProductTypeEnum.ClipArea);
            Assert.Equal("\"Clip Area\"", json);
            Assert.Equal(ProjectProductTypeEnum.ClipArea, JsonConvert.DeserializeObject<ProjectProductTypeEnum>(json));
        }

        // A file written by another version may name values this one doesn't know.
        [Fact]
        public void UnknownNameReadsAsUnknownOrLowestMember()
        {
            Assert.Equal(ProjectProductTypeEnum.Unknown, JsonConvert.DeserializeObject<ProjectProductTypeEnum>("\"Hologram\""));
            Assert.Equal(TemperatureUnitEnum.Celsius, JsonConvert.DeserializeObject<TemperatureUnitEnum>("\"Kelvin\""));
            Assert.Null(JsonConvert.DeserializeObject<ProjectProductTypeEnum?>("null"));
        }
    }
}
