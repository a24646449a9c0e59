/*
 * Writes small fixed-width DM files in Shift_JIS into a temporary folder, runs DMCheck on them,
 * and reads the progress reports and the CSV report it leaves. One test checks the encoding
 * columns. The other checks that a second run keeps the first report and writes a suffixed one,
 * and that a run with no check chosen or a missing output folder reports an error and writes
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using OBVOZO.ElraVo.DMImporter;
using Xunit;

namespace Tests.OBVOZOElraVoDMImporter
{
  // The check reads each DM file's sheet record (M) through the DM reader and reports, per file,
  // whether its text is Shift_JIS or JIS, in a CSV in the output folder.
  public class DMCheckTests : IDisposable
  {
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own folder; Dispose deletes
    /// it with everything in it.
    /// </summary>
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "dmcheck_" + Guid.NewGuid().ToString("N"));
    private static readonly Encoding Sjis;

    /// <summary>
    /// On .NET Core shift_jis exists only after the code pages provider is registered; without it
    /// GetEncoding throws.
    /// </summary>
    static DMCheckTests()
    {
      Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
      Sjis = Encoding.GetEncoding("shift_jis");
    }

    public DMCheckTests() => Directory.CreateDirectory(_dir);

    public void Dispose() => Directory.Delete(_dir, true);

    /// <summary>
    /// Keeps every report in arrival order. Unlike Progress&lt;T&gt;, Report runs at once on the
    /// calling thread, so the list is complete when Execute returns.
    /// </summary>
    private sealed class Reports : IProgress<Tuple<TraceLevel, int, string, bool>>
    {
      public readonly List<Tuple<TraceLevel, int, string, bool>> Items = new();
      public void Report(Tuple<TraceLevel, int, string, bool> value) => Items.Add(value);
    }

    /// <summary>Pads to a width in Shift_JIS bytes, as the fixed-width records count them.</summary>
    private static string Pad(string s, int bytes, bool right = false)
    {
      // Widths count Shift_JIS bytes, not chars. "地図" has 2 chars but 4 bytes, so a width of 20
      // adds 16 spaces. A string longer than the width makes a negative count, and the string
      // constructor throws.
      string fill = new string(' ', bytes - Sjis.GetByteCount(s));
      return right ? fill + s : s + fill;
    }

    /// <summary>A DM file with one sheet record: its header line, frame line, and blank neighbour and revision lines.</summary>
    private string WriteDM(string fileName, string sheetName)
    {
      // The record marker, an ID, the sheet name in 20 bytes, a right-aligned number in 5 bytes ("
      // 500"), a title in 30 bytes and two two-char fields follow each other without separators.
      string header = "M " + "AB000001" + Pad(sheetName, 20) + Pad("500", 5, true) + Pad("TITLE", 30) + " 0" + "0";
      string frame = Pad("-1000", 7, true) + Pad("-2000", 7, true) + Pad("1000", 7, true) + Pad("2000", 7, true)
        + "   " + Pad("1", 6, true) + Pad("5", 7, true) + Pad("1", 3, true);
      string path = Path.Combine(_dir, fileName);
      // Five lines joined with CRLF plus a final CRLF. The last three are empty, and the whole
      // text is encoded as Shift_JIS.
      File.WriteAllText(path, string.Join("\r\n", header, frame, "", "", "") + "\r\n", Sjis);
      return path;
    }

    [Fact]
    public void CheckReportsEachFilesTextEncoding()
    {
      // The sheet name here has two-byte characters; the ASCII-only name in the next file is what
      // the check lists as JIS.
      string sjisFile = WriteDM("a.dm", "地図");
      string jisFile = WriteDM("b.dm", "MAP");
      var reports = new Reports();

      new DMCheck { InputFiles = new[] { sjisFile, jisFile }, OutFolder = _dir, IsJis = true }.Execute(reports);

      Assert.DoesNotContain(reports.Items, r => r.Item1 == TraceLevel.Error);
      // At least one report carries 100 in its number slot.
      Assert.Contains(reports.Items, r => r.Item2 == 100);
      string[] rows = File.ReadAllLines(Path.Combine(_dir, "文字コード.txt"), Encoding.UTF8);
      // Each file gets a row with a running ObjectID, and its quoted path goes in the SJIS or the
      // JIS column, with the other left empty.
      Assert.Equal(new[] { "ObjectID,SJIS,JIS", "1,\"" + sjisFile + "\",", "2,,\"" + jisFile + "\"" }, rows);
      // With only IsJis set, the second report file is not written.
      Assert.False(File.Exists(Path.Combine(_dir, "座標区分.txt")));
    }

    [Fact]
    public void CheckKeepsEarlierReportsAndStopsWithoutChecksOrFolder()
    {
      string file = WriteDM("a.dm", "MAP");
      // Two runs into the same folder: the second does not overwrite the first report but writes a
      // copy with the _1 suffix.
      new DMCheck { InputFiles = new[] { file }, OutFolder = _dir, IsJis = true }.Execute(null);
      new DMCheck { InputFiles = new[] { file }, OutFolder = _dir, IsJis = true }.Execute(null);
      Assert.True(File.Exists(Path.Combine(_dir, "文字コード.txt")));
      Assert.True(File.Exists(Path.Combine(_dir, "文字コード_1.txt")));

      var noCheck = new Reports();
      // Neither check flag is set here, and the next run names a folder that does not exist.
      new DMCheck { InputFiles = new[] { file }, OutFolder = _dir }.Execute(noCheck);
      var noFolder = new Reports();
      new DMCheck { InputFiles = new[] { file }, OutFolder = Path.Combine(_dir, "missing"), Is3d = true }.Execute(noFolder);

      foreach (var reports in new[] { noCheck, noFolder })
        Assert.Contains(reports.Items, r => r.Item1 == TraceLevel.Error && r.Item4);
      // Still only the two reports from the first runs, so the failed runs wrote no file.
      Assert.Equal(2, Directory.GetFiles(_dir, "*.txt").Length);
    }
  }
}
