using System;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>A progress dialog and the cancelable progressor of a task that reports to it; disposing it closes the dialog.</summary>
  internal sealed class CancelableTaskMonitor : IDisposable
  {
    private readonly CancelableProgressorSource _source;

    public CancelableTaskMonitor(string message, string cancelMessage, bool delayedShow)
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
}
