using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class CopyPasteHelperTests
  {
    // Copy path with nothing selected gives an empty path, as the clipboard command awaits it.
    [Fact]
    public async Task CopyPathOfEmptySelectionIsEmpty()
    {
      string path = await new CopyPasteHelper().CopyPathAsync(new List<GraphItem>());

      Assert.Equal("", path);
    }
  }
}
