using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.OBVOZOElraVo
{
  // The MOJ importer reads each input map file's coordinate system (its 座標系 element) before it converts
  // anything: files merged into one output must share one plane rectangular zone and at most one may be arbitrary.
  public class MOJImporterTests : IDisposable
  {
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "moj_" + Guid.NewGuid().ToString("N"));

    public MOJImporterTests() => Directory.CreateDirectory(_dir);

    public void Dispose() => Directory.Delete(_dir, true);

    private sealed class Reports : IProgress<Tuple<TraceLevel, int, string, bool>>
    {
      public readonly List<Tuple<TraceLevel, int, string, bool>> Items = new();
      public void Report(Tuple<TraceLevel, int, string, bool> value) => Items.Add(value);
    }

    private string WriteMap(string fileName, string coordinateSystem)
    {
      string path = Path.Combine(_dir, fileName);
      File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<地図 xmlns=\"http://www.moj.go.jp/MINJI/tizuxml\">" +
        "<version>1.0</version><地図名>テスト</地図名><座標系>" + coordinateSystem + "</座標系></地図>");
      return path;
    }

    private static Tuple<TraceLevel, int, string, bool> Merge(params string[] files)
    {
      var reports = new Reports();
      new OBVOZO.ElraVo.MOJImporter.MOJImporter { InputFiles = files, OutWorkspace = "out.gdb", OutPfx = "MOJ", IsMerge = true }.Execute(reports);
      return reports.Items.Last();
    }

    [Fact]
    public void MergeStopsOnFilesOfDifferentOrArbitraryCoordinateSystems()
    {
      var zones = Merge(WriteMap("a.xml", "公共座標9系"), WriteMap("b.xml", "公共座標10系"));
      Assert.Equal(TraceLevel.Error, zones.Item1);
      Assert.StartsWith("異なる座標系を持つ複数のファイル", zones.Item3);
      Assert.True(zones.Item4);

      var arbitrary = Merge(WriteMap("c.xml", "任意座標系"), WriteMap("d.xml", "任意座標系"));
      Assert.Equal(TraceLevel.Error, arbitrary.Item1);
      Assert.StartsWith("任意座標系のファイルが複数", arbitrary.Item3);
    }
  }
}
