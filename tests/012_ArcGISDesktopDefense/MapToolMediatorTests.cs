using ArcGIS.Desktop.Defense.ClearingGrids.Helper;
using Xunit;

namespace Tests.ArcGISDesktopDefense
{
  public class MapToolMediatorTests
  {
    // Job: the grid tool's sketch reaches each listener once, however often it registered.
    [Fact]
    public void ASketchReachesAListenerOnceEvenWhenItRegisteredTwice()
    {
      var got = new System.Collections.Generic.List<object>();
      System.Action<object> listener = got.Add;
      MapToolMediator.Register("test-sketch", listener);
      MapToolMediator.Register("test-sketch", listener);
      MapToolMediator.Notify("test-sketch", "polygon");
      MapToolMediator.Notify("test-other", "ignored");
      Assert.Equal(new object[] { "polygon" }, got);
    }
  }
}
