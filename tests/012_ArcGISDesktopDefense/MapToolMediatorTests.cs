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

    // Job: two pages of the same class that listen under one token both hear the notice.
    [Fact]
    public void TwoListenersOfTheSameClassBothHearTheSketch()
    {
      var first = new Listener();
      var second = new Listener();
      MapToolMediator.Register("test-two-listeners", first.On);
      MapToolMediator.Register("test-two-listeners", second.On);
      MapToolMediator.Notify("test-two-listeners", "polygon");
      Assert.Equal(new object[] { "polygon" }, first.Got);
      Assert.Equal(new object[] { "polygon" }, second.Got);
    }

    private class Listener
    {
      public System.Collections.Generic.List<object> Got { get; } = new System.Collections.Generic.List<object>();
      public void On(object args) => Got.Add(args);
    }
  }
}
