using System;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Bit flags, so values combine, e.g. 0b11 sets both modules.
  /// </summary>
  [Flags]
  public enum IntelligenceCapabilitiesFlags : int
  {
    None = 0b0,
    TimelineBasicNextGen = 0b1,
    UseTimelineModule = 0b10,
    // The timeline and data store menus' capabilities (no file gives their values): the next two bits.
    TimeSeries = 0b100,
    Datastore = 0b1000,
  }
}
