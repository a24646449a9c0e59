/*
 * These tests check ortho mapping logging and run control, each with a small test class in place
 * of the real collaborator. ViewerLogger counts the messages a log window would show, Result is a
 * fixed geoprocessing result, and PortalTask runs a given function as its remote task. The tests
 * check four things. A CompositeLogger sends messages to its last window and to the file logger it
 * links to that window. FileLogger moves to a new file at its size limit.
 * GPJobsExecutionSynchronizer runs one job at a time and can cancel a waiting one.
 * GPToolExecuteHandler ends with the status of a canceled or throwing step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.DataSourcesRaster.RemoteTask;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.DataSourcesRaster.Utils.Logging;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class OrthoMappingLoggingAndRunsTests
  {
    /// <summary>
    /// Messages adds one for each single message and the array's length for a batch. FileLogger
    /// keeps whatever SetFileLogger was given.
    /// </summary>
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

    /// <summary>
    /// Only IsCanceled can be set. Every other member reports success with no values or messages.
    /// </summary>
    private sealed class Result : IGPResult
    {
      public bool IsCanceled { get; init; }
      public IReadOnlyList<string> Values => Array.Empty<string>();
      public IReadOnlyList<string> ValueTypes => Array.Empty<string>();
      public int ErrorCode => 0;
      public bool IsFailed => false;
      public IEnumerable<IGPMessage> Messages => Array.Empty<IGPMessage>();
      public bool HasWarnings => false;
      public IEnumerable<IGPMessage> ErrorMessages => Array.Empty<IGPMessage>();
      public IEnumerable<Tuple<string, string, string, bool>> Parameters => Array.Empty<Tuple<string, string, string, bool>>();
      public IEnumerable<Tuple<string, string, string>> Environments => Array.Empty<Tuple<string, string, string>>();
      public string ReturnValue => "";
    }

    /// <summary>
    /// ExecuteAsync ignores the callback, token and flags and runs Run on the thread pool. If Run
    /// throws, the returned task is faulted.
    /// </summary>
    private sealed class PortalTask : IRemoteTaskProxy
    {
      public Func<IGPResult> Run;
      public string JobID => "j1";
      public string TaskName => "GenerateRaster";
      public string ProcessingPortalURL => "";
      public esriRemoteTaskType TaskType => default;
      public Task<IGPResult> ExecuteAsync(RemoteTaskExecuteEventHandler callback, CancellationToken cancelToken, GPExecuteToolFlags flags,
        string prevTaskJobID = "", bool queryProgress = false) => Task.Run(Run);
    }

    // A session's messages go to its log window and to its log file; the window is linked to the
    // file logger, and a second window takes the first one's place.
    [Fact]
    public void CompositeLoggerHandsMessagesToTheWindowAndTheLogFile()
    {
      // A fresh folder per run keeps each test to its own log files. The finally block removes the
      // folder.
      string folder = Path.Combine(Path.GetTempPath(), "071_logs_" + Guid.NewGuid().ToString("N"));
      try
      {
        var composite = new CompositeLogger();
        var first = new ViewerLogger();
        // The limit is large enough that this test's single message stays in one file, which the
        // read further down expects.
        var file = new FileLogger(folder, "wks1", 2095172L);
        composite.AddLogger(first);
        composite.AddLogger(file);
        var second = new ViewerLogger();
        // The window added second takes the first one's place. GetLogger returns it, and the first
        // window receives no message.
        composite.AddLogger(second);
        // Linking hands the file logger to the current window through SetFileLogger.
        composite.LinkFileLoggers();

        composite.LogMessage(GPMessageType.Error, "Adjustment failed");

        Assert.Same(second, composite.GetLogger(typeof(IVisualLoggerSync)));
        Assert.Same(file, second.FileLogger);
        Assert.Equal(0, first.Messages);
        Assert.Equal(1, second.Messages);
        // The log folder holds one file with one line, ending in the message type in brackets and
        // then the text.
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
        // A limit of 10 with a longer message means the first file has reached the limit once the
        // message is written.
        var file = new FileLogger(folder, "wks1", 10);
        file.LogMessage(GPMessageType.Informative, "first message, longer than the limit");
        string firstPath = file.LogFilePath;
        // The marker goes to a new file, which holds only the marker. The first file remains, so
        // the folder holds two files.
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

      // The first run's work waits on release, so the first run is still going when the second run
      // is submitted.
      var first = synchronizer.ExecuteAsync("a", firstHandler, () => release.Task);
      var second = synchronizer.ExecuteAsync("b", secondHandler, () => { secondRan = true; return Task.FromResult(true); });

      Assert.True(secondHandler.IsQueued);
      Assert.False(firstHandler.IsQueued);
      // Cancellation is keyed by the session name passed to ExecuteAsync. Only the waiting b run
      // is taken off the queue; its task gives false and its work never runs.
      synchronizer.CancelAll("b");
      Assert.False(await second);
      Assert.False(secondRan);

      release.SetResult(true);
      Assert.True(await first);
      // After the cancel, session b can still run once the queue is free.
      Assert.True(await synchronizer.ExecuteAsync("b", secondHandler, () => Task.FromResult(true)));
    }

    // A step that comes back canceled (canceled from outside the handler) ends the run as canceled,
    // and a step that throws ends it as failed with the error's message, not as still running.
    [Fact]
    public async Task RunOfACanceledOrThrowingStepEndsWithThatStatus()
    {
      var handler = new GPToolExecuteHandler("a", null, null);
      // The remote step returns a result marked canceled, so the handler ends with cancel status.
      handler.AssignTools(new[] { new GPToolInfo("Generate", new PortalTask { Run = () => new Result { IsCanceled = true } }) }, GPExecuteToolFlags.None, null, null);
      await handler.ExecuteToolAsync();
      Assert.Equal(esriHistoryItemStatus.esriHistoryItemStatusCancel, handler.Status);

      // A throwing step makes ExecuteToolAsync give null and sets error status, with the
      // exception's message as StatusMessage.
      handler.AssignTools(new[] { new GPToolInfo("Generate", new PortalTask { Run = () => throw new InvalidOperationException("portal gone") }) }, GPExecuteToolFlags.None, null, null);
      Assert.Null(await handler.ExecuteToolAsync());
      Assert.Equal(esriHistoryItemStatus.esriHistoryItemStatusError, handler.Status);
      Assert.Equal("portal gone", handler.StatusMessage);
    }
  }
}
