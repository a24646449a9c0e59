using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts;
using Xunit;

namespace Tests.Layouts
{
  // The presentation's page activation runs through a serial invoker: a function that throws must
  // not stop the later calls from running.
  public class SerialDelayedInvokerTests
  {
    [Fact]
    public async Task ACallAfterAFunctionThatThrewStillRuns()
    {
      var invoker = new SerialDelayedInvoker(0);
      await Assert.ThrowsAsync<InvalidOperationException>(() => invoker.InvokeTask(() => throw new InvalidOperationException()));

      bool ran = false;
      await invoker.InvokeTask(() => { ran = true; return Task.CompletedTask; });
      Assert.True(ran);
    }
  }
}
