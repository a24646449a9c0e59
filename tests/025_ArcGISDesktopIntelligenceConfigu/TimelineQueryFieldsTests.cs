using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using Xunit;

namespace Tests.ArcGISDesktop.Intelligence.Configuration
{
  public class TimelineQueryFieldsTests
  {
    // A timeline layer drawn by a unique value renderer on two fields queries both fields.
    [Fact]
    public void GetSubFields_UniqueValueRendererOnTwoFieldsNamesBoth()
    {
      var renderer = new CIMUniqueValueRenderer { Fields = new[] { "Type", "Status" } };

      Assert.Equal(new[] { "Type", "Status" }, renderer.GetSubFields(null));
    }

    // A field map pair without a target leaves its field as given; the other pairs still map theirs.
    [Fact]
    public void ScrubSubFields_PairWithoutTargetKeepsTheField()
    {
      var filter = new QueryFilter { SubFields = "OBJECTID,Start time,Label" };

      filter.ScrubSubFields(new[] { ("Label", (string)null), ("Start time", "Start") });

      Assert.Equal("OBJECTID,Start,Label", filter.SubFields);
    }
  }
}
