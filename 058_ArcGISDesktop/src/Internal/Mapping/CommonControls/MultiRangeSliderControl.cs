using System;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// The slider of a symbol's scale ranges: its stops are scales, with the two ends shown as Infinity
  /// (no outer limit) and MaxValue (no inner limit).
  /// </summary>
  public class MultiRangeSliderControl : Control
  {
    public static string Infinity => LocalResources.CommonControls.Infinity;

    public static string MaxValue => LocalResources.CommonControls.MaxValue;

    /// <summary>A range's inner end that has no limit (a max scale of 0).</summary>
    public static string Zero => "0";
  }

  /// <summary>A stop the slider added (no old stop), deleted (no new stop) or moved.</summary>
  public class MultiRangeSliderStopChangedEventArgs : EventArgs
  {
    public MultiRangeSliderStopChangedEventArgs(string oldStop, string newStop)
    {
      OldStop = oldStop;
      NewStop = newStop;
    }

    public string OldStop { get; }

    public string NewStop { get; }
  }
}
