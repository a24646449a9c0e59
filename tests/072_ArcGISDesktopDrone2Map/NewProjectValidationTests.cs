using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Project.NewProject;
using Xunit;

namespace Tests.Drone2Map
{
    public class NewProjectValidationTests
    {
        // A new project whose images cover more than 500 square kilometres (its extent in metres) is
        // larger than expected; without a development registry value the limit stays 500.
        [Fact]
        public void AProjectOverMoreThanFiveHundredSquareKilometresIsLargerThanExpected()
        {
            var within = new NewProjectValidationResult() { ProjectEnvelope = EnvelopeBuilderEx.CreateEnvelope(0, 0, 25000, 20000, null) };
            Assert.Equal(500, within.ProjectAreaSquareKilometers, 6);
            Assert.False(within.IsProjectLargerThanExpected);

            var larger = new NewProjectValidationResult() { ProjectEnvelope = EnvelopeBuilderEx.CreateEnvelope(0, 0, 25001, 20000, null) };
            Assert.True(larger.IsProjectLargerThanExpected);
            Assert.False(new NewProjectValidationResult().IsProjectLargerThanExpected);
        }
    }
}
