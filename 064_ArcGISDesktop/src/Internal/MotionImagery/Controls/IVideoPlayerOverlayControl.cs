/*
 * Describes a WPF element laid over a video player: whether it may move or resize on each axis,
 * and where it starts, given as X and Y ratios together with an anchor position.
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls
{
  public interface IVideoPlayerOverlayControl
  {
    FrameworkElement Control { get; }

    bool CanMove { get; }

    bool CanResizeVertically { get; }

    bool CanResizeHorizontally { get; }

    double InitialXRatio { get; }

    double InitialYRatio { get; }

    OverlayControlRelativePosition RelativePosition { get; }
  }

  public enum OverlayControlRelativePosition
  {
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight,
    Center,
    TopCenter,
    BottomCenter,
    CenterLeft,
    CenterRight,
    CurrentPosition,
  }

  enum ResizeAction
  {
    /// <summary>
    /// As the first member, NotAssigned is 0, which is also the default value of an unset
    /// ResizeAction.
    /// </summary>
    NotAssigned,
    Move,
    Up,
    Down,
    Left,
    Right,
    UpLeft,
    UpRight,
    DownLeft,
    DownRight,
  }
}
