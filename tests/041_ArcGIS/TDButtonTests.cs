using ArcGIS.Desktop.TerritoryDesign;
using Xunit;

namespace Tests.TerritoryDesign
{
    public class TDButtonTests
    {
        [Fact]
        public void LevelParameterNamesTheLevelAndItsIndex()
        {
            // The geoprocessing tools and their history find a level by this form.
            Assert.Equal("Region[2]", TDButton.ComposeGPTDLevelParameterValue("Region", 2));
        }
    }
}
