using System;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  /// <summary>A flag that is true while a using block of its Set runs (nested blocks count).</summary>
  internal sealed class BusyFlag
  {
    private int _count;

    public IDisposable Set()
    {
      _count++;
      return new Reset(this);
    }

    public static implicit operator bool(BusyFlag flag) => flag != null && flag._count > 0;

    private sealed class Reset : IDisposable
    {
      private BusyFlag _flag;
      public Reset(BusyFlag flag) => _flag = flag;
      public void Dispose()
      {
        if (_flag != null)
          _flag._count--;
        _flag = null;
      }
    }
  }
}
