/*
 * Checks that GetSubFields returns a unique value renderer's fields in order.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Intelligence.Helpers;
using Xunit;

namespace Tests.ArcGISDesktop.Intelligence
{
  public class RendererSubFieldsTests
  {
    [Fact]
    public void UniqueValueRendererOnTwoFieldsNamesBothFields()
    {
      var renderer = new CIMUniqueValueRenderer { Fields = new[] { "Type", "Status" } };

      // A null argument is accepted here.
      Assert.Equal(new[] { "Type", "Status" }, renderer.GetSubFields(null));
    }
  }
}
