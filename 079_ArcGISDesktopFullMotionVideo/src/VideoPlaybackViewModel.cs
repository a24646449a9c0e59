using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Controls;

namespace ArcGIS.Desktop.FullMotionVideo
{
  /// <summary>
  /// View model of the video pane's timeline (VideoPlaybackControl): the elapsed position of the
  /// subscribed video, the visible window of the timeline (zoomed and scrolled), the range chosen for
  /// a segment export, and the jump-to time box. Times are in seconds from the video's start.
  /// </summary>
  internal class VideoPlaybackViewModel : PropertyChangedBase, IDisposable
  {
    /// <summary>Each zoom step shows the window narrower (or wider) by this factor.</summary>
    internal const double ZoomStep = 2.0;

    private Video _video;
    private double _position;
    private double _duration;
    private double _viewportStart;
    private double _viewportEnd;
    private double _viewportWidth;
    private double _horizontalOffset;
    private bool _isRangeActive;
    private double _rangeStart;
    private double _rangeEnd;
    private bool _isJumpToEnabled;
    private string _jumpToText = string.Empty;
    private bool _isScrubbing;

    #region Properties

    public Video Video => _video;

    /// <summary>The elapsed position; set by the user (while scrubbing, or by the slider) it seeks the video.</summary>
    public double Position
    {
      get => _position;
      set
      {
        if (SetProperty(ref _position, value, () => Position) && _isScrubbing)
          _video?.SeekTo(TimeSpan.FromSeconds(value));
      }
    }

    public double Duration
    {
      get => _duration;
      private set => SetProperty(ref _duration, value, () => Duration);
    }

    public double ViewportStart
    {
      get => _viewportStart;
      private set => SetProperty(ref _viewportStart, value, () => ViewportStart);
    }

    public double ViewportEnd
    {
      get => _viewportEnd;
      private set => SetProperty(ref _viewportEnd, value, () => ViewportEnd);
    }

    /// <summary>How many times the whole timeline is wider than the visible window.</summary>
    public double Scale => ViewportEnd > ViewportStart && Duration > 0 ? Duration / (ViewportEnd - ViewportStart) : 1.0;

    /// <summary>The width in pixels of the timeline's visible part.</summary>
    public double ViewportWidth
    {
      get => _viewportWidth;
      set => SetProperty(ref _viewportWidth, value, () => ViewportWidth);
    }

    public bool IsRangeActive
    {
      get => _isRangeActive;
      private set => SetProperty(ref _isRangeActive, value, () => IsRangeActive);
    }

    public double RangeStart
    {
      get => _rangeStart;
      set => SetProperty(ref _rangeStart, Math.Max(0, Math.Min(value, Duration)), () => RangeStart);
    }

    public double RangeEnd
    {
      get => _rangeEnd;
      set => SetProperty(ref _rangeEnd, Math.Max(0, Math.Min(value, Duration)), () => RangeEnd);
    }

    public bool IsJumpToEnabled
    {
      get => _isJumpToEnabled;
      private set => SetProperty(ref _isJumpToEnabled, value, () => IsJumpToEnabled);
    }

    /// <summary>The time typed in the jump-to box (h:mm:ss[.fff], mm:ss or seconds).</summary>
    public string JumpToText
    {
      get => _jumpToText;
      set => SetProperty(ref _jumpToText, value, () => JumpToText);
    }

    #endregion Properties

    #region Methods

    /// <summary>Follows another video (null: none); the timeline is reset to the whole video.</summary>
    internal void Subscribe(Video video)
    {
      if (_video != null)
        _video.PropertyChanged -= Video_PropertyChanged;

      _video = video;
      IsRangeActive = false;

      if (_video != null)
        _video.PropertyChanged += Video_PropertyChanged;

      Refresh();
      Reset();
      NotifyPropertyChanged(nameof(Video));
    }

    private void Video_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(Video.ElapsedTime) || e.PropertyName == nameof(Video.StartTime) || e.PropertyName == nameof(Video.EndTime) || string.IsNullOrEmpty(e.PropertyName))
        Refresh();
    }

    private void Refresh()
    {
      double duration = 0;
      double position = 0;
      if (_video != null)
      {
        duration = Math.Max(0, (_video.EndTime - _video.StartTime).TotalSeconds);
        position = _video.ElapsedTime.TotalSeconds;
      }

      bool wasWhole = ViewportStart == 0 && ViewportEnd == Duration;
      Duration = duration;
      if (wasWhole || ViewportEnd > duration)
        SetViewport(0, duration);

      // While the user drags the thumb the video's position does not move the thumb.
      if (!_isScrubbing)
      {
        _position = position;
        NotifyPropertyChanged(nameof(Position));
      }
    }

    /// <summary>Shows the span [begin, end] of the timeline (kept inside the video).</summary>
    internal void SetViewport(TimeSpan begin, TimeSpan end) => SetViewport(begin.TotalSeconds, end.TotalSeconds);

    private void SetViewport(double start, double end)
    {
      if (end < start)
        (start, end) = (end, start);
      start = Math.Max(0, start);
      end = Math.Min(Duration, end);
      if (end < start)
        end = start;

      ViewportStart = start;
      ViewportEnd = end;
      NotifyPropertyChanged(nameof(Scale));
    }

    /// <summary>Shows the whole video again.</summary>
    internal void Reset() => SetViewport(0, Duration);

    /// <summary>
    /// Zooms in (direction &gt; 0) or out (direction &lt; 0) by one step, keeping the time under
    /// the pixel x of the visible part where it is.
    /// </summary>
    internal void Zoom(int direction, double x)
    {
      if (direction == 0 || Duration <= 0)
        return;

      double span = ViewportEnd - ViewportStart;
      if (span <= 0)
        span = Duration;
      double fraction = ViewportWidth > 0 ? Math.Max(0, Math.Min(1, x / ViewportWidth)) : 0.5;
      double anchor = ViewportStart + fraction * span;
      double newSpan = direction > 0 ? span / ZoomStep : span * ZoomStep;
      newSpan = Math.Min(Duration, newSpan);

      double start = anchor - fraction * newSpan;
      if (start < 0) start = 0;
      if (start + newSpan > Duration) start = Duration - newSpan;
      SetViewport(start, start + newSpan);
    }

    /// <summary>Follows the scroll viewer: its horizontal offset moves the visible window.</summary>
    internal void Scroll(object sender, ScrollChangedEventArgs e)
    {
      if (e.HorizontalChange == 0)
        return;

      _horizontalOffset = e.HorizontalOffset;
      double extent = e.ExtentWidth;
      if (extent <= 0 || Duration <= 0)
        return;

      double span = ViewportEnd - ViewportStart;
      double start = _horizontalOffset / extent * Duration;
      SetViewport(start, start + span);
    }

    /// <summary>Marks the start (true) and end (false) of a thumb drag.</summary>
    internal void IsScrubbing(bool isScrubbing)
    {
      _isScrubbing = isScrubbing;
      if (!isScrubbing)
        _video?.SeekTo(TimeSpan.FromSeconds(_position), true);
    }

    /// <summary>
    /// Turns the range selection on or off. Turned on, it starts at the current position and runs to
    /// the end of the visible window; turned off, it returns the chosen (start, end) when the range
    /// holds some time, else null.
    /// </summary>
    internal Tuple<TimeSpan, TimeSpan> ActivateRange(bool activate)
    {
      if (activate)
      {
        RangeStart = Position;
        RangeEnd = ViewportEnd > Position ? ViewportEnd : Duration;
        IsRangeActive = true;
        return null;
      }

      Tuple<TimeSpan, TimeSpan> range = null;
      if (IsRangeActive && RangeEnd > RangeStart)
        range = Tuple.Create(TimeSpan.FromSeconds(RangeStart), TimeSpan.FromSeconds(RangeEnd));
      IsRangeActive = false;
      return range;
    }

    /// <summary>The jump-to box takes focus (true) or loses it (false); it shows the current position when taken.</summary>
    internal void EnableJumpTo(bool enable)
    {
      IsJumpToEnabled = enable;
      if (enable)
        JumpToText = TimeSpan.FromSeconds(Position).ToString(@"h\:mm\:ss\.fff", CultureInfo.InvariantCulture);
    }

    /// <summary>Seeks the video to the time typed in the jump-to box; a time that can't be read or lies outside the video is ignored.</summary>
    internal void JumpTo()
    {
      if (_video == null || !TryParseTime(JumpToText, out TimeSpan time))
        return;
      if (time < TimeSpan.Zero || time.TotalSeconds > Duration)
        return;

      Position = time.TotalSeconds;
      _video.SeekTo(time, true);
    }

    /// <summary>Reads h:mm:ss[.fff], mm:ss[.fff] or seconds.</summary>
    internal static bool TryParseTime(string text, out TimeSpan time)
    {
      time = TimeSpan.Zero;
      if (string.IsNullOrWhiteSpace(text))
        return false;

      text = text.Trim();
      string[] formats = { @"h\:mm\:ss\.FFFFFFF", @"h\:mm\:ss", @"hh\:mm\:ss\.FFFFFFF", @"hh\:mm\:ss", @"m\:ss\.FFFFFFF", @"m\:ss", @"mm\:ss\.FFFFFFF", @"mm\:ss" };
      if (TimeSpan.TryParseExact(text, formats, CultureInfo.InvariantCulture, out time))
        return true;

      if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds) && seconds >= 0)
      {
        time = TimeSpan.FromSeconds(seconds);
        return true;
      }
      return false;
    }

    public void Dispose()
    {
      if (_video != null)
        _video.PropertyChanged -= Video_PropertyChanged;
      _video = null;
    }

    #endregion Methods
  }
}
