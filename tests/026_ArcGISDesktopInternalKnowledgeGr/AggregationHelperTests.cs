using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using Xunit;

namespace Tests.ArcGISDesktopKnowledgeGraph
{
  public class AggregationHelperTests
  {
    [Fact]
    public void AKeyWithMoreRowsThanColumnsEndsAndMarksTheUnmatchedRowsIgnored()
    {
      // Three rows, one column: only the middle row takes the column, the first and last stay
      // unmatched and come back as the ignore tag.
      var key = new object();
      var helper = new AggregationHelper(-1, _ => new List<int> { 2, 1, 3 }, isProvenance: true)
      {
        IndexProvenances = new List<InstanceProvenance> { null, null, null },
        TempProvenanceMap = new Dictionary<object, List<InstanceProvenance>> { [key] = new List<InstanceProvenance> { null } },
        bps = new BackgroundProgressorSource()
      };
      List<int> result = null;

      var run = Task.Run(() => helper.Aggregate(ref result));
      bool ended = run.Wait(10000);
      helper.bps.CancellationTokenSource.Cancel();

      Assert.True(ended);
      Assert.True(run.Result);
      Assert.Equal(new[] { -1, 1, -1 }, result);
    }
  }
}
