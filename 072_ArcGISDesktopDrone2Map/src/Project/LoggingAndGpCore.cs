using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// The logging and geoprocessing a project (or a batch project) does: the lines of its log
    /// (the display log beside its processing logs, rolled when it grows), and the geoprocessing
    /// tools it runs, whose messages go to its log and which it can cancel.
    /// </summary>
    internal sealed class LoggingAndGpCore
    {
        private readonly object _logLock = new object();
        private readonly object _gpLock = new object();
        private CancellationTokenSource _gpCancellation;

        #region Geoprocessing

        /// <summary>
        /// Runs the tool with its parameters, environments and flags, logging its name before and
        /// its messages after; null when the tool could not be started.
        /// </summary>
        public async Task<IGPResult> ExecuteGPToolAsync(ILoggingProject owner, GPToolInfo toolInfo)
        {
            if (toolInfo == null || string.IsNullOrWhiteSpace(toolInfo.Path))
                return null;
            var cancellation = CurrentCancellation();
            if (cancellation.IsCancellationRequested)
                return null;

            owner?.Log(toolInfo.DisplayName ?? toolInfo.Path, toolInfo.Category, ProjectLogLevel.Basic, MessageType.Info);
            Drone2MapLogger.Debug($"Executing {toolInfo.Path} ({string.Join(", ", toolInfo.Parameters ?? Enumerable.Empty<string>())})",
                nameof(LoggingAndGpCore), nameof(ExecuteGPToolAsync), ServiceContracts.ApplicationLoggerType.Task);
            try
            {
                var result = await Geoprocessing.ExecuteToolAsync(toolInfo.Path, toolInfo.Parameters, toolInfo.Environments,
                    cancellation.Token, null, toolInfo.ExecutionFlags);
                foreach (var message in result?.Messages ?? Enumerable.Empty<IGPMessage>())
                    owner?.LogGpMessage(message.Text, message.Type);
                if (result == null || result.IsFailed)
                    owner?.Log($"{toolInfo.DisplayName ?? toolInfo.Path} failed", toolInfo.Category, ProjectLogLevel.Basic, MessageType.Error);
                else if (result.IsCanceled)
                    owner?.Log($"{toolInfo.DisplayName ?? toolInfo.Path} was canceled", toolInfo.Category, ProjectLogLevel.Basic, MessageType.Warn);
                return result;
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                Drone2MapLogger.Error(ex, nameof(LoggingAndGpCore), nameof(ExecuteGPToolAsync), ServiceContracts.ApplicationLoggerType.Task);
                owner?.Log($"{toolInfo.DisplayName ?? toolInfo.Path}: {ex.Message}", toolInfo.Category, ProjectLogLevel.Basic, MessageType.Error);
                return null;
            }
        }

        /// <summary>
        /// Runs the tools one after another; false at the first that does not succeed (the rest
        /// are not run). A tool without flags of its own runs with <paramref name="flags"/>.
        /// </summary>
        public async Task<bool> ExecuteGPToolsAsync(ILoggingProject owner, IEnumerable<GPToolInfo> toolsList, GPExecuteToolFlags flags = GPExecuteToolFlags.RefreshProjectItems)
        {
            if (toolsList == null)
                return false;
            foreach (var tool in toolsList.Where(x => x != null))
            {
                var toolInfo = tool.ExecutionFlags == GPExecuteToolFlags.Default && flags != GPExecuteToolFlags.Default
                    ? new GPToolInfo(tool.DisplayName, tool.Path, tool.Category, tool.Parameters, flags, tool.Environments)
                    : tool;
                var result = await ExecuteGPToolAsync(owner, toolInfo);
                if (result == null || result.IsFailed || result.IsCanceled)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Cancels the tools running and those asked for until the next processing starts.
        /// </summary>
        public void TryCancelGpExecution()
        {
            lock (_gpLock)
            {
                try
                {
                    _gpCancellation?.Cancel();
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        private CancellationTokenSource CurrentCancellation()
        {
            lock (_gpLock)
                return _gpCancellation ??= new CancellationTokenSource();
        }

        /// <summary>
        /// Post-processing starts without the cancellation of an earlier run.
        /// </summary>
        public Task OnBeforePostProcessingStartAsync()
        {
            ResetCancellation();
            return Task.CompletedTask;
        }

        public Task OnPostProcessingEndAsync()
        {
            ResetCancellation();
            return Task.CompletedTask;
        }

        private void ResetCancellation()
        {
            lock (_gpLock)
            {
                _gpCancellation?.Dispose();
                _gpCancellation = null;
            }
        }

        #endregion

        #region Logging

        /// <summary>
        /// Writes a line to the project's display log (its time, severity, level and part of the
        /// workflow).
        /// </summary>
        public void LogMain(ILoggingProject owner, object msg, ProjectWorkflowCategory lineSource, ProjectLogLevel level, MessageType messageType = MessageType.Info)
        {
            if (msg == null)
                return;
            var path = owner?.DisplayLogPath;
            if (string.IsNullOrWhiteSpace(path))
                return;
            var line = FormatLine(DateTime.Now, msg, lineSource, level, messageType);
            try
            {
                lock (_logLock)
                {
                    FileUtils.Instance.EnsureFilePathParentExists(path);
                    File.AppendAllText(path, line);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Drone2MapLogger.Warn(ex, nameof(LoggingAndGpCore), nameof(LogMain));
            }
        }

        /// <summary>
        /// A line of the display log: tab separated, ending with a new line.
        /// </summary>
        internal static string FormatLine(DateTime time, object msg, ProjectWorkflowCategory lineSource, ProjectLogLevel level, MessageType messageType) =>
            string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}\t{4}{5}",
                time, messageType, level, lineSource, msg, Environment.NewLine);

        /// <summary>
        /// Writes the message to the application's log, at the message's severity, under the
        /// project's name.
        /// </summary>
        public void Log(ILoggingProject owner, object msg, MessageType messageType)
        {
            if (msg == null)
                return;
            var text = string.IsNullOrWhiteSpace(owner?.Name) ? msg.ToString() : $"[{owner.Name}] {msg}";
            switch (messageType)
            {
                case MessageType.Error:
                    Drone2MapLogger.Error(text, nameof(LoggingAndGpCore));
                    break;
                case MessageType.Warn:
                    Drone2MapLogger.Warn(text, nameof(LoggingAndGpCore));
                    break;
                default:
                    Drone2MapLogger.Info(text, nameof(LoggingAndGpCore));
                    break;
            }
        }

        /// <summary>
        /// Moves the display log to the processing log folder (under its name and the time) when it
        /// is larger than <paramref name="ifLargerThan"/> bytes, so a new one starts; true when it
        /// was moved.
        /// </summary>
        public bool RollUiLoggerIfLargerThan(ILoggingProject owner, long ifLargerThan = 0)
        {
            var path = owner?.DisplayLogPath;
            if (string.IsNullOrWhiteSpace(path))
                return false;
            lock (_logLock)
            {
                var file = new FileInfo(path);
                if (!file.Exists || file.Length <= ifLargerThan)
                    return false;
                var folder = string.IsNullOrWhiteSpace(owner.ProcessingLogFolder) ? file.DirectoryName : owner.ProcessingLogFolder;
                var rolled = Path.Combine(folder, string.Format(CultureInfo.InvariantCulture, "{0}_{1:yyyyMMdd_HHmmss}{2}",
                    Path.GetFileNameWithoutExtension(path), DateTime.Now, Path.GetExtension(path)));
                for (var i = 1; File.Exists(rolled); i++)
                    rolled = Path.Combine(folder, string.Format(CultureInfo.InvariantCulture, "{0}_{1:yyyyMMdd_HHmmss}_{2}{3}",
                        Path.GetFileNameWithoutExtension(path), DateTime.Now, i, Path.GetExtension(path)));
                try
                {
                    Directory.CreateDirectory(folder);
                    File.Move(path, rolled);
                    return true;
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    Drone2MapLogger.Warn(ex, nameof(LoggingAndGpCore), nameof(RollUiLoggerIfLargerThan));
                    return false;
                }
            }
        }

        #endregion
    }
}
