using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Framework.Threading.Tasks
{
  /// <summary>A progress dialog and the cancelable progressor of a task that reports to it; disposing it closes the dialog.</summary>
  internal sealed class CancelableTaskMonitor : IDisposable
  {
    private readonly CancelableProgressorSource _source;

    public CancelableTaskMonitor(string message, string cancelMessage, bool delayedShow = false)
    {
      ProgressDialog = new ProgressDialog(message, cancelMessage, delayedShow);
      _source = new CancelableProgressorSource(ProgressDialog);
    }

    public ProgressDialog ProgressDialog { get; }

    public CancelableProgressor Progressor => _source.Progressor;

    public bool IsCancelled => _source.IsCancellationRequested;

    public void Dispose()
    {
      _source.Dispose();
      ProgressDialog.Dispose();
    }
  }

  /// <summary>A task that gives a result and the cancelable progressor it runs with (no dialog); cancelling waits for it to end.</summary>
  internal sealed class CancelableTaskMonitor<T>
  {
    private readonly CancelableProgressorSource _source = new CancelableProgressorSource();

    public Task<T> Task { get; set; }

    public CancelableProgressor Progressor => _source.Progressor;

    /// <summary>Cancels the task and waits for it to end; a task that ends by its cancellation raises nothing.</summary>
    public async Task CancelTask()
    {
      _source.CancellationTokenSource.Cancel();
      if (Task == null)
        return;
      try
      {
        await Task;
      }
      catch (OperationCanceledException)
      {
      }
    }
  }
}
