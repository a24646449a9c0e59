using System;
using System.Diagnostics;
using System.IO;
using RalveNia;
using Xunit;

namespace Tests.RalveNia
{
  public class ProgramTests
  {
    private static int Run(params string[] args)
    {
      var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet") { UseShellExecute = false };
      start.ArgumentList.Add(typeof(UploadRegion).Assembly.Location);
      foreach (string arg in args)
        start.ArgumentList.Add(arg);
      using var process = Process.Start(start);
      process.WaitForExit();
      return process.ExitCode;
    }

    private static string NewFile(string name, long length)
    {
      string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, name);
      using (var file = File.Create(path))
        file.SetLength(length);
      return path;
    }

    [Fact]
    public void Run_with_two_arguments_it_exits_with_minus_one_and_with_three_it_stops_at_the_parent_check()
    {
      string report = NewFile("crash.dmp", 10);
      string info = NewFile("info.txt", 10);
      Assert.Equal(-1 & 0xFF, Run(report, "me@example.com"));
      // Here the parent-process counter is not available, which the program turns into -7
      // before it touches any file.
      Assert.Equal(-7 & 0xFF, Run(report, "me@example.com", info));
      Assert.True(File.Exists(info));
    }

    [Fact]
    public void A_missing_report_or_one_over_fifty_megabytes_is_not_sent()
    {
      string info = NewFile("info.txt", 10);
      var program = new Program();
      Assert.Equal(-2, program.UploadErrorFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dmp"), "me@example.com", info));
      Assert.Equal(-3, program.UploadErrorFile(NewFile("big.dmp", 50 * 1024 * 1024 + 1), "me@example.com", info));
      Assert.True(File.Exists(info));
    }

    [Fact]
    public void A_report_that_cannot_be_sent_gives_minus_eight_and_its_info_and_xml_files_are_removed()
    {
      string info = NewFile("info.txt", 0);
      File.WriteAllText(info, "details", System.Text.Encoding.Unicode);
      string report = Path.Combine(Path.GetDirectoryName(info), "crash.dmp");
      File.WriteAllText(report, "crash bytes");

      Assert.Equal(-8, new Program().UploadErrorFile(report, "me@example.com", info));
      Assert.False(File.Exists(info));
      Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(info), "*.xml"));
    }
  }
}
