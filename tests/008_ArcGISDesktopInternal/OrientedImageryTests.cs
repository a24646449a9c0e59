using ArcGIS.Desktop.Internal.Catalog.PropertyPages.OrientedImageryDataset;
using Xunit;

namespace Tests.Catalog
{
  public class OrientedImageryTests
  {
    // The oriented imagery dataset's page refuses a number left empty, with the message of the part's
    // oriented imagery strings (read from its resource file, a key's text being the key).
    [Fact]
    public void EmptyNumberIsAnInputError()
    {
      var row = new NameValuePairCustom("Camera heading", string.Empty, OrientedImageryUtil.CameraHeadingKey, isNumeric: true);

      Assert.Equal("EmptyValueError", row[nameof(NameValuePairCustom.PropertyNumericValue)]);
      Assert.True(row.HasInputError);
      Assert.True(row.IsValueDifferentFromSource);
    }
  }
}
