using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class PasteLayersOperationTests
  {
    // A paste whose insert fails leaves the map no longer adding members through an operation.
    [Fact]
    public async Task AFailedPasteClearsTheMapsAddingFlag()
    {
      var map = new Map();
      Operation paste = new PasteLayersOperation(map, new ClipboardLayerInterop[0], null, 0);

      await Assert.ThrowsAnyAsync<Exception>(() => paste.DoAsync());

      Assert.False(map.AddingMemberViaOperation);
    }
  }
}
