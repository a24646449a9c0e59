/*
 * Tracks a background operation for display: pending, running, infinite, error and warning flags,
 * a position with text and status text, and a way to cancel. Start comes in two forms, taking
 * either a cancel command or a CancellationTokenSource. Stop records whether the operation ended
 * in error or with warnings. A geoprocessing callback handler can be stored and read back.
 */
using System.Threading;
using System.Windows.Input;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProgressData
  {
    bool IsPending { get; }
    bool IsRunning { get; }
    bool IsInfinite { get; }
    bool IsError { get; }
    bool HasWarnings { get; }
    bool CanCancel { get; }
    bool ShowStatus { get; set; }
    int Pos { get; set; }
    string Text { get; set; }
    bool IsInterrupt { get; }
    /// <summary>
    /// Called when the user clicks "cancel" to abort the background operation.
    /// </summary>
    ICommand OnCancel { get; }
    string StatusText { get; set; }
    CancellationTokenSource CancellationTokenSource { get; set; }
    void Start(ICommand cancelCmd = null);
    void Start(CancellationTokenSource cancel);
    void Stop(bool asError, bool hasWarnings);
    GPToolExecuteEventHandler GetGPCallbackHandler();
    void SetGPCallbackHandler(GPToolExecuteEventHandler handler);
  }
}
