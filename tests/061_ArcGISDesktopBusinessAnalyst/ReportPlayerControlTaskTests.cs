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
      var output = new FunctionOutput<string>();
      var call = Task.Run(async () => await ReportPlayerControlTask.Run(a => pending = a));
      await Task.Delay(50);
      Assert.False(call.IsCompleted);
      pending.Result = output;
      Assert.Same(output, await call);
    }
  }
}
