/*
 * Runs the tools listed in the shared execute-info object one after another, each either locally
 * through Geoprocessing.ExecuteToolAsync or through its remote task proxy. For each tool it works
 * out the environments, flags and starting progress, logs the parameters, calls an optional
 * pre/post callback, and stores the result under the tool's path. The loop ends at the first
 * failed or canceled result. The last result then sets the final history Status.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core.Geoprocessing;
using System.Diagnostics;
using System.Dynamic;
using System.Threading;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.DataSourcesRaster.RemoteTask;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  internal partial class GPToolExecuteHandler : PropertyChangedBase, IDisposable
  {
    /// <summary>
    /// Returns the result of the last tool that ran. Returns null when GPToolInfos is null or when
    /// any exception is caught. A ToolCount of zero makes Last throw, so it ends in the catch path.
    /// </summary>
    public async Task<IGPResult> ExecuteToolAsync()
    {
      IGPResult lastResult = null;
      try
      {
        IsRunning = true;
        _gpToolExecuteInfo.CurrentToolPath = string.Empty;
        LogMessage(GPMessageType.Start, "BeginExecute");

        // A token source already stored on the execute info is reused, so cancelling through that
        // source stops this run. One is created and stored only when none exists.
        var cancelableToken = _gpToolExecuteInfo.CancellationTokenSource as CancellationTokenSource;
        if (cancelableToken == null)
        {
          cancelableToken = new CancellationTokenSource();
          _gpToolExecuteInfo.CancellationTokenSource = cancelableToken;
        }
        CancellationToken cancellationToken = cancelableToken.Token;

        var gpToolInfos = _gpToolExecuteInfo.GPToolInfos;
        if (gpToolInfos == null)
          return null;

        List<IGPResult> gpResults = new List<IGPResult>();
        string jobId = string.Empty;
        IGPResult previousResult = null;

        Status = esriHistoryItemStatus.esriHistoryItemStatusExecuting;
        StatusMessage = ImageClassificationResources.Running;

        int toolCount = _gpToolExecuteInfo.ToolCount;

        // The loop is bounded by ToolCount, not by the list itself, so ToolCount must not exceed
        // the number of entries in GPToolInfos.
        for (int i = 0; i < toolCount; i++)
        {
          _gpToolExecuteInfo.CurrentToolPath = gpToolInfos[i].Path;
          _gpToolExecuteInfo.ProgressCallback = gpToolInfos[i].ProgressCallback;

          // Per-tool environments replace the shared set entirely rather than merging with it.
          IEnumerable<KeyValuePair<string, string>> gpEnvironments = _gpToolExecuteInfo.Environments;
          if (gpToolInfos[i].Environments != null)
            gpEnvironments = gpToolInfos[i].Environments;

          IRemoteTaskProxy remoteTask = gpToolInfos[i].RemoteTask;
          if (remoteTask == null)
          {
            // The parallel processing factor is added only for local tools. It goes at the front
            // of the list and is skipped when any key already matches it case-insensitively, so an
            // explicit per-tool value wins.
            string parallelProcessingFactor = _gpToolExecuteInfo.ParallelProcessingFactor as string;
            if (!string.IsNullOrWhiteSpace(parallelProcessingFactor))
            {
              const string ppfKey = "parallelProcessingFactor";

              bool found = gpEnvironments?.Any(kvp => string.Compare(kvp.Key, ppfKey, true) == 0) ?? false;
              if (!found)
              {
                var listEnv = new List<KeyValuePair<string, string>>();
                listEnv.Add(new KeyValuePair<string, string>(ppfKey, parallelProcessingFactor));
                if (gpEnvironments != null)
                  foreach (var kvp in gpEnvironments)
                    listEnv.Add(kvp);
                gpEnvironments = listEnv.AsReadOnly();
              }
            }
          }

          GPExecuteToolFlags gpFlags = _gpToolExecuteInfo.Flags;
          if (gpToolInfos[i].ExecutionFlags != null)
            gpFlags = gpToolInfos[i].ExecutionFlags;

          // Every tool runs with the background GP thread flag, whatever flags it was given.
          gpFlags = gpFlags | RunOnBackgroundGPThread;

          // Progress band start for this tool; for example, with 4 tools the second (i = 1) starts
          // at 25.
          _gpToolExecuteInfo.CurrentToolStartingProgressVal = ((double)i / (double)toolCount) * 100.0;

          _gpToolExecuteInfo.ShowInBatchProgress = gpToolInfos[i].ShowInBatchProgress;

          LogMessage(GPMessageType.Informative, DisplayText = gpToolInfos[i].DisplayName + "...");

          // The callback is awaited with (false, null) before the tool runs and with (true,
          // result) after it, whichever path runs the tool.
          Func<bool, IGPResult, Task<bool>> func = gpToolInfos[i].PreAndPostRunCallback as Func<bool, IGPResult, Task<bool>>;
          if (func != null)
          {
            await func(false, null);
          }

          IGPResult gpResult = null;
          if (remoteTask != null)
          {
            // A remote task receives the ReturnValue of the last local result if there is one,
            // otherwise the previous remote JobID, which is empty for the first tool. Its own
            // JobID is kept for the next remote step.
            gpResult = await remoteTask.ExecuteAsync(new RemoteTaskExecuteEventHandler(OnUpdateProgress), cancellationToken, gpFlags, previousResult != null ? previousResult.ReturnValue : jobId, _gpToolExecuteInfo.ProgressCallback != null);
            jobId = remoteTask.JobID;
          }
          else
          {
            // Parameters and environments are written to the log only when the tool is added to
            // history.
            if ((gpFlags & GPExecuteToolFlags.AddToHistory) == GPExecuteToolFlags.AddToHistory)
            {
              LogMessage(GPMessageType.Informative, $"{System.Environment.NewLine}--- [{RasterResources.RFxParametersTab}] ---{System.Environment.NewLine}");

              LogMessage(GPMessageType.Informative, string.Join(System.Environment.NewLine, gpToolInfos[i].Parameters as IEnumerable<string>));

              LogMessage(GPMessageType.Informative, $"{System.Environment.NewLine}--- [/{RasterResources.RFxParametersTab}] ---{System.Environment.NewLine}");

              if (gpEnvironments != null)
              {
                LogMessage(GPMessageType.Informative, $"{System.Environment.NewLine}--- [{RasterResources.Environments}] ---{System.Environment.NewLine}");

                LogMessage(GPMessageType.Informative, string.Join(System.Environment.NewLine, gpEnvironments.Select(p => ($"{p.Key}='{p.Value}'"))));

                LogMessage(GPMessageType.Informative, $"{System.Environment.NewLine}--- [/{RasterResources.Environments}] ---{System.Environment.NewLine}");
              }
            }

            gpResult = await Geoprocessing.ExecuteToolAsync(gpToolInfos[i].Path, gpToolInfos[i].Parameters, gpEnvironments, cancellationToken, new GPToolExecuteEventHandler(OnUpdateProgress), gpFlags);
            // Only local results feed previousResult, and that then takes precedence over jobId
            // for later remote tasks.
            previousResult = gpResult;
          }

          if (func != null)
          {
            await func(true, gpResult);
          }

          gpResults.Add(gpResult);

          // A repeated tool path gets its loop index appended to keep keys unique; for example, a
          // second "Clip" at i = 1 is stored as "Clip_1".
          dynamic resultKey = gpToolInfos[i].Path;
          if (_gpToolExecuteInfo.GPToolResults.ContainsKey(resultKey))
            resultKey = $"{resultKey}_{i}";
          _gpToolExecuteInfo.GPToolResults.Add(resultKey, gpResult);

          LogMessage(GPMessageType.Stop, "Break");

          if (gpResult.IsFailed || gpResult.IsCanceled)
            break;
        }

        // After a break this is the failed or canceled tool's result, not one from later in the
        // list.
        lastResult = gpResults.Last();
      }
      catch (Exception ex)
      {
        // Exceptions are not rethrown; the caller sees a null result, Status is set to error and
        // the message is kept in StatusMessage.
        Trace.WriteLine(ex.Message);
        Status = esriHistoryItemStatus.esriHistoryItemStatusError;
        StatusMessage = ex.Message;
      }
      finally
      {
        IsRunning = false;
      }

      // Status precedence runs failure first, then cancel (including the handler's own
      // IsCanceled), then warnings, then success. A null result leaves Status as the catch block
      // set it.
      if (lastResult != null)
      {
        if (lastResult.IsFailed)
        {
          Status = esriHistoryItemStatus.esriHistoryItemStatusError;
        }
        else if (IsCanceled || lastResult.IsCanceled)
        {
          Status = esriHistoryItemStatus.esriHistoryItemStatusCancel;
        }
        else if (!lastResult.IsFailed && !lastResult.IsCanceled && lastResult.HasWarnings)
        {
          Status = esriHistoryItemStatus.esriHistoryItemStatusWarning;
        }
        else
        {
          Status = esriHistoryItemStatus.esriHistoryItemStatusSucceed;
        }
      }
      return lastResult;
    }
  }
}
