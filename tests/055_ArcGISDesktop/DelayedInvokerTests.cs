using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Xunit;

namespace Tests.ArcGISDesktop
{
  public class DelayedInvokerTests
  {
    // A burst of calls (a user typing, a selection changing) runs only the latest work, once.
    [Fact]
    public async Task Burst_RunsOnlyTheLatestWorkOnce()
    {
      var invoker = new DelayedInvoker(50);
      int runs = 0;
      string ran = null;
      var first = invoker.Invoke(() => { runs++; ran = "first"; });
      var second = invoker.Invoke(() => { runs++; ran = "second"; });
      var third = invoker.Invoke(() => { runs++; ran = "third"; });
      await Task.WhenAll(first, second, third);
      Assert.Equal(1, runs);
      Assert.Equal("third", ran);
    }

    // Work asked for while earlier work runs gets its own run after it.
    [Fact]
    public async Task InvokeTask_CallDuringTheRun_RunsAgainWithTheLatestWork()
    {
      var invoker = new DelayedInvoker(10);
      var release = new TaskCompletionSource<bool>();
      int firstRuns = 0, secondRuns = 0;
      var running = invoker.InvokeTask(async () => { firstRuns++; await release.Task; });
      while (firstRuns == 0)
        await Task.Delay(5);
      var during = invoker.InvokeTask(() => { secondRuns++; return Task.CompletedTask; });
      release.SetResult(true);
      await Task.WhenAll(running, during);
      Assert.Equal(1, firstRuns);
      Assert.Equal(1, secondRuns);
    }
  }
}
