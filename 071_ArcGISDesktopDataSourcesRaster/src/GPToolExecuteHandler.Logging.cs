/*
 * Forwards tool results, messages, progress and running state to a status callback and a logger,
 * and tears down the execution state when done. Logging and notification calls are queued onto the
 * UI thread through RunOnUIThread and do nothing when no logger is set. Progress and status reach
 * only loggers that implement IVisualLoggerSync. Close releases the cancellation source and
 * completion task held in _gpToolExecuteInfo, then clears and disposes that object.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.Utils.Logging;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.DataSourcesRaster.RemoteTask;

namespace ArcGIS.Desktop.DataSourcesRaster
{
    internal partial class GPToolExecuteHandler : PropertyChangedBase, IDisposable
    {
        /// <summary>
        /// Any exception thrown by the status callback is caught and discarded, so reporting never
        /// passes a failure back to the caller.
        /// </summary>
        private void ReportStatus(IGPResult result)
        {
            try
            {
                if (_gpToolExecuteInfo.OnStatusUpdateCallback != null)
                    _gpToolExecuteInfo.OnStatusUpdateCallback(this, result);
            }
            catch { }
        }
        private void Close()
        {
            // The field is set to null at the end, so a second call returns here and does nothing.
            if (_gpToolExecuteInfo == null)
                return;
            var gpToolExecuteInfo = _gpToolExecuteInfo.CancellationTokenSource;
            if (gpToolExecuteInfo != null)
            {
                gpToolExecuteInfo.Dispose();
            }
            var taskCompletionSource = _gpToolExecuteInfo.TaskCompletionSource as TaskCompletionSource<bool>;
            if (taskCompletionSource != null)
            {
                // TrySetCanceled leaves an already completed task unchanged, so waiting code sees
                // cancellation only if no result was set before Close.
                taskCompletionSource.TrySetCanceled();
                taskCompletionSource.Task.Dispose();
            }
            _gpToolExecuteInfo.TaskCompletionSource = null;
            _gpToolExecuteInfo.Owner = null;


            (_gpToolExecuteInfo as Internal.DataSourcesRaster.Utils.ObservableDynamicObject).Dispose();
            _gpToolExecuteInfo = null;
        }

        private void LogMessages(IGPMessage[] messages)
        {
            if (_loggerSync != null)
            {
                // The lambda reads _loggerSync when it runs on the UI thread, not when it is
                // queued.
                DataSourcesRasterUtils.RunOnUIThread(() =>
                {
                    _loggerSync.LogMessages(messages);
                });
            }

        }
        private void LogMessage(GPMessageType msgType, string msgText)
        {
            if (_loggerSync != null)
            {
                DataSourcesRasterUtils.RunOnUIThread(() =>
                {
                    _loggerSync.LogMessage(msgType, msgText);
                });
            }
        }
        private void NotifyProgress(double progressVal)
        {
            // Plain loggers receive only messages; progress updates go only to loggers that
            // implement IVisualLoggerSync.
            if (_loggerSync is IVisualLoggerSync)
            {
                DataSourcesRasterUtils.RunOnUIThread(() =>
                {
                    (_loggerSync as IVisualLoggerSync).UpdateProgress(progressVal);
                });
            }
        }
        private void NotifyStatus(bool isRunning)
        {
            if (_loggerSync is IVisualLoggerSync)
            {
                DataSourcesRasterUtils.RunOnUIThread(() =>
                {
                    (_loggerSync as IVisualLoggerSync).UpdateStatus(isRunning);
                });
            }
        }
    }

}
