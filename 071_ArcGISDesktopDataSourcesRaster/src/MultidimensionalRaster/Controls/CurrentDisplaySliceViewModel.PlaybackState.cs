using System;

using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
  /// <summary>
  /// A custom control to display and update the set of values defining the current position in the temporal or vertical extent of a multidimensional raster layer.
  /// It has two sections one is used to update the current position and the other to update the the time animation (i.e. play/pause, metadata display and furure update)
  /// </summary>
  internal partial class CurrentDisplaySliceViewModel : CustomControl, IMultidimensionalExtentSync, IDisposable
  {
    /// <summary>
    /// Range playback needs at least two range values and no running time playback, so the two
    /// modes never start together. A null RangeDimensionValues makes the comparison false, so range
    /// playback is unavailable.
    /// </summary>
    private bool CanPlayRange => !Settings.IsPlayingTime && Settings.RangeDimensionValues?.Count > 1;

    /// <summary>
    /// Returns whether the time animation play button/menu should be displayed or not.
    /// </summary>
    private bool IsTimePlaybackOff
    {
      get
      {
        return CanPlayTime && !Settings.IsPlayingTime;
      }
    }

    /// <summary>
    /// Returns whether the range dim animation play button/menu should be displayed or not.
    /// </summary>
    private bool IsRangePlaybackOff
    {
      get
      {
        // True only when range playback could start but is not running. A running range animation
        // returns false, which keeps the play button hidden.
        return CanPlayRange && !Settings.IsPlayingRange;
      }
    }

    /// <summary>
    /// Changes the direction of the range mode animation.
    /// </summary>
    private void OnSetPlayRangeDirection()
    {
      // Toggles the flag, so two calls bring the direction back to its starting value.
      Settings.IsRangeDirectionForward = !Settings.IsRangeDirectionForward;
    }
  }
}
