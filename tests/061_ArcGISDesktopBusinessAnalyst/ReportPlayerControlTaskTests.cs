/*
 * Checks that a report player control task started with a callback stays pending while awaited,
 * and that it completes with exactly the result later set on the awaiter handed to that callback.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.InfographicPlayerControl;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class ReportPlayerControlTaskTests
  {
    [Fact]
    public async Task AwaitingAPlayerCallResumesWithTheResultItIsGivenLater()
    {
      ReportPlayerControlAwaiter pending = null;
      var playerCall = ReportPlayerControlTask.Run(a => pending = a);
      async Task<FunctionOutput<string>> Caller() => await playerCall;

      var call = Caller();
      Assert.False(call.IsCompleted);
      var output = new FunctionOutput<string>();
      pending.Result = output;
      Assert.Same(output, await call);
    }
  }
}
