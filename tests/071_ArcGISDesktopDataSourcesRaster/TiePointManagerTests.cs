using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class TiePointManagerTests
  {
    // A session that records the one georeferencing call the toggle makes.
    public class Session : DispatchProxy
    {
      internal object[] UpdateArgs;
      protected override object Invoke(MethodInfo targetMethod, object[] args)
      {
        if (targetMethod.Name == "UpdateGCPPropertyAsync")
          UpdateArgs = args;
        return targetMethod.ReturnType == typeof(Task) ? Task.CompletedTask : null;
      }
    }

    // The tie point manager's type toggle: a tie point (type 1) becomes a multi tie point (type 4), shown as MTP,
    // and the session stores the new type for the point's OID.
    [Fact]
    public async Task ToggleTypeMakesATiePointAMultiTiePoint()
    {
      var session = DispatchProxy.Create<IBlockGeoreferencingSupport, Session>();
      var manager = new TiePointManagerViewModel(session);
      var point = new ImageTiePointInfo(pointID: 7, imageID: 3, oid: 42, type: 1);
      manager.SelectedTiePoint = point;

      await manager.OnToggleTypeAsync();

      Assert.Equal("MTP", point.TypeStr);
      Assert.True(point.IsMTP);
      var args = ((Session)(object)session).UpdateArgs;
      Assert.Equal(new[] { 42 }, (int[])args[0]);
      Assert.Equal(esriGCPProperty.Type, (esriGCPProperty)args[1]);
      Assert.Equal(4, (int)args[2]);
    }

    // Toggling the same tie point twice makes it a tie point again: the second toggle starts from the
    // type the first one set, and the flag follows the type.
    [Fact]
    public async Task ToggleTypeTwiceMakesItATiePointAgain()
    {
      var session = DispatchProxy.Create<IBlockGeoreferencingSupport, Session>();
      var manager = new TiePointManagerViewModel(session);
      var point = new ImageTiePointInfo(pointID: 7, imageID: 3, oid: 42, type: 1);
      manager.SelectedTiePoint = point;
      Assert.False(point.IsMTP);

      await manager.OnToggleTypeAsync();
      await manager.OnToggleTypeAsync();

      Assert.Equal(1, point.Type);
      Assert.Equal("TP", point.TypeStr);
      Assert.False(point.IsMTP);
      Assert.Equal(1, (int)((Session)(object)session).UpdateArgs[2]);
    }
  }
}
