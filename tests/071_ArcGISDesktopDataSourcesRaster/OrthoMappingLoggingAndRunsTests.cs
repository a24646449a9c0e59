using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.DataSourcesRaster.Utils.Logging;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class OrthoMappingLoggingAndRunsTests
  {
    private sealed class ViewerLogger : IVisualLoggerSync
    {
      public IFileLoggerSync FileLogger;
      public int Messages;
      public void LogMessages(IGPMessage[] messages) => Messages += messages.Length;
      public void LogMessage(GPMessageType msgType, string msgText) => Messages++;
      public void UpdateProgress(double progressVal) { }
      public void UpdateStatus(bool isRunning) { }
      public void SetFileLogger(IFileLoggerSync fileLogger) => FileLogger = fileLogger;
    }

    // A session's messages go to its log window and to its log file; the window is linked to the
    // file logger, and a second window takes the first one's place.
    [Fact]
    public void CompositeLoggerHandsMessagesToTheWindowAndTheLogFile()
    {
      string folder = Path.Combine(Path.GetTempPath(), "071_logs_" + Guid.NewGuid().ToString("N"));
      try
      {
        var composite = new CompositeLogger();
        var first = new ViewerLogger();
        var file = new FileLogger(folder, "wks1", 2095172L);
        composite.AddLogger(first);
        composite.AddLogger(file);
        var second = new ViewerLogger();
        composite.AddLogger(second);
        composite.LinkFileLoggers();

        composite.LogMessage(GPMessageType.Error, "Adjustment failed");

        Assert.Same(second, composite.GetLogger(typeof(IVisualLoggerSync)));
        Assert.Same(file, second.FileLogger);
        Assert.Equal(0, first.Messages);
        Assert.Equal(1, second.Messages);
        string line = File.ReadAllLines(Directory.GetFiles(folder).Single()).Single();
        Assert.EndsWith("[Error] Adjustment failed", line);
      }
      finally
      {
        if (Directory.Exists(folder))
          Directory.Delete(folder, true);
      }
    }

    // Once the log file reaches the size limit the next message starts a new file.
    [Fact]
    public void FileLoggerStartsANewFileAtTheSizeLimit()
    {
      string folder = Path.Combine(Path.GetTempPath(), "071_logs_" + Guid.NewGuid().ToString("N"));
      try
      {
        var file = new FileLogger(folder, "wks1", 10);
        file.LogMessage(GPMessageType.Informative, "first message, longer than the limit");
        string firstPath = file.LogFilePath;
        file.AddClearLogsMarker();

        Assert.NotEqual(firstPath, file.LogFilePath);
        Assert.Equal(2, Directory.GetFiles(folder).Length);
        Assert.Equal(FileLogger.c_ClearLogsMarker, File.ReadAllText(file.LogFilePath).Trim());
      }
      finally
      {
        if (Directory.Exists(folder))
          Directory.Delete(folder, true);
      }
    }

    // Runs go one at a time: a second run waits queued until the first ends, and canceling its
    // session's runs takes it off the queue without running it.
    [Fact]
    public async Task SynchronizerQueuesRunsAndCancelTakesAWaitingRunOff()
    {
      var synchronizer = new GPJobsExecutionSynchronizer();
      var firstHandler = new GPToolExecuteHandler("a", null, null);
      var secondHandler = new GPToolExecuteHandler("b", null, null);
      var release = new TaskCompletionSource<bool>();
      bool secondRan = false;

      var first = synchronizer.ExecuteAsync("a", firstHandler, () => release.Task);
      var second = synchronizer.ExecuteAsync("b", secondHandler, () => { secondRan = true; return Task.FromResult(true); });

      Assert.True(secondHandler.IsQueued);
      Assert.False(firstHandler.IsQueued);
      synchronizer.CancelAll("b");
      Assert.False(await second);
      Assert.False(secondRan);

      release.SetResult(true);
      Assert.True(await first);
      Assert.True(await synchronizer.ExecuteAsync("b", secondHandler, () => Task.FromResult(true)));
    }
  }
}
