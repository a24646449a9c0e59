using System;

namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
  /// <summary>
  /// Paces an export: each update calls Step, which says whether this update is exported. With
  /// PulseType.Data every rate-th update is, with PulseType.Time the first update after each
  /// rate seconds, with PulseType.None every update.
  /// </summary>
  internal class ExportTimer
  {
    private PulseType _unit;
    private int _rate;
    private int _count;
    private DateTime _last;

    internal bool Enabled { get; private set; }

    /// <summary>Starts pacing; a data or time rate below 1 cannot pace and is refused.</summary>
    internal bool Start(PulseType unit, int rate)
    {
      if (unit != PulseType.None && rate < 1)
        return false;
      _unit = unit;
      _rate = rate;
      _count = 0;
      _last = DateTime.MinValue;
      return Enabled = true;
    }

    internal bool Step()
    {
      if (!Enabled)
        return false;
      switch (_unit)
      {
        case PulseType.Data:
          return _count++ % _rate == 0;
        case PulseType.Time:
          var now = DateTime.UtcNow;
          if ((now - _last).TotalSeconds < _rate)
            return false;
          _last = now;
          return true;
        default:
          return true;
      }
    }

    internal void Stop() => Enabled = false;
  }
}
