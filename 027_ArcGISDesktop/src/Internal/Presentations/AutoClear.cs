using System;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// Runs its action once when disposed: a flag set for the length of a block is cleared when the block
  /// ends, also when it throws or returns early.
  /// </summary>
  internal sealed class AutoClear : IDisposable
  {
    private Action _clear;

    public AutoClear(Action clear)
    {
      _clear = clear;
    }

    public void Dispose()
    {
      var clear = _clear;
      _clear = null;
      clear?.Invoke();
    }
  }
}
