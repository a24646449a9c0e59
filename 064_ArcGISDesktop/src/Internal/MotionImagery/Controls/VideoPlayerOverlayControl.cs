using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls
{
  /// <summary>
  /// A control shown as an overlay on a video player: the control, whether it can be moved and resized, where it
  /// first stands, and the settings the wrapper that hosts it follows while shown (its anchor, margin and whether
  /// it keeps its aspect ratio); the wrapper reports where the control was moved to.
  /// </summary>
  public class VideoPlayerOverlayControl : IVideoPlayerOverlayControl, INotifyPropertyChanged
  {
    private OverlayControlRelativePosition _relativePosition;
    private bool _maintainAspectRatio;
    private Thickness _margin;

    public VideoPlayerOverlayControl(FrameworkElement control, bool canMove, bool canResizeHorizontally, bool canResizeVertically,
      OverlayControlRelativePosition relativePosition = OverlayControlRelativePosition.TopLeft, double initialXRatio = 0.0, double initialYRatio = 0.0)
    {
      Control = control;
      CanMove = canMove;
      CanResizeHorizontally = canResizeHorizontally;
      CanResizeVertically = canResizeVertically;
      _relativePosition = relativePosition;
      InitialXRatio = initialXRatio;
      InitialYRatio = initialYRatio;
      _margin = control?.Margin ?? new Thickness(0);
    }

    public FrameworkElement Control { get; }

    public bool CanMove { get; }

    public bool CanResizeHorizontally { get; }

    public bool CanResizeVertically { get; }

    public double InitialXRatio { get; }

    public double InitialYRatio { get; }

    public OverlayControlRelativePosition RelativePosition
    {
      get => _relativePosition;
      set => Set(ref _relativePosition, value);
    }

    public bool MaintainAspectRatio
    {
      get => _maintainAspectRatio;
      set => Set(ref _maintainAspectRatio, value);
    }

    /// <summary>The space kept between the control and the player's edges.</summary>
    public Thickness Margin
    {
      get => _margin;
      set => Set(ref _margin, value);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>Raised by the wrapper that shows the control when the control is moved.</summary>
    public event EventHandler<OverlayControlPositionChangedEventArgs> PositionChanged;

    internal void RaisePositionChanged(OverlayControlPositionChangedEventArgs args) => PositionChanged?.Invoke(this, args);

    private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
      if (Equals(field, value))
        return;
      field = value;
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
