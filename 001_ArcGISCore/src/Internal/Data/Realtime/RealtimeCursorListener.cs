/*
 * Completes the task source handed to the constructor with the keepWaiting flag from the first
 * OnNotify call.
 */
using System.Threading.Tasks;

namespace ArcGIS.Core.Internal.Data.Realtime
{
  internal sealed class RealtimeCursorListener : IRealtimeCursorListener
  {
    private TaskCompletionSource<bool> _tcs;
    internal RealtimeCursorListener(TaskCompletionSource<bool> tcs)
    {
      if (tcs == null)
        throw new System.ArgumentNullException("tcs");

      _tcs = tcs;
    }

    void IRealtimeCursorListener.OnNotify(bool keepWaiting)
    {
      // TrySetResult ignores every notification after the first instead of throwing.
      _tcs.TrySetResult(keepWaiting);
    }
  }
}
