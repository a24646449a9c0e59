using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Presentations;
using Xunit;

namespace Tests.Layouts
{
  // A shared map held by one lock at a time: while the holder is being released, a second caller that takes the map
  // from the first newcomer releases that newcomer in turn, so only the last one holds it.
  public class LockableMapTests
  {
    private class Holder : IMapLock
    {
      public Task Released = Task.CompletedTask;
      public int Unlocks;
      public Task UnlockMap() { Unlocks++; return Released; }
    }

    [Fact]
    public async Task TwoCallersDisplacingOneHolderLeaveOnlyTheLastHolding()
    {
      var map = new LockableMap(null);
      var release = new TaskCompletionSource();
      Holder first = new Holder { Released = release.Task }, second = new Holder(), third = new Holder();
      await map.LockMap(first);

      var secondLocks = map.LockMap(second);
      var thirdLocks = map.LockMap(third);
      release.SetResult();
      await Task.WhenAll(secondLocks, thirdLocks);

      Assert.Same(third, map.MapLock);
      Assert.Equal(1, second.Unlocks);
    }
  }
}
