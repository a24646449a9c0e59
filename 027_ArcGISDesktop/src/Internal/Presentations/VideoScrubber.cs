/*
 * Turns a progress bar into a click-and-drag seek bar with two optional text labels: one marks the
 * current value and one follows the mouse showing a time text. Pressing the left button sets
 * IsScrubbing and captures the mouse. While scrubbing, mouse moves map the pointer's x to Value,
 * and releasing the button sets the final Value and releases capture. Each mouse move also
 * repositions both labels through their left margins, keeping them inside the bar's width. Mouse
 * enter and leave show and hide the labels.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


namespace ArcGIS.Desktop.Internal.Presentations
{
  internal class VideoScrubber : ProgressBar
  {
    #region Private Properties
    private Cursor DefaultCursor { get; set; }
    /// <summary>
    /// Half-transparent black (alpha 128 of 255), applied as the background of each label when it
    /// is assigned.
    /// </summary>
    private Color DefaultTextBackgroundColor { get; set; } = Color.FromArgb(128, 0, 0, 0);
    #endregion

    #region Constructor
    public VideoScrubber() : base()
    {
      PreviewMouseLeftButtonDown += VideoScrubber_PreviewMouseLeftButtonDown;
      PreviewMouseLeftButtonUp += VideoScrubber_PreviewMouseLeftButtonUp;
      MouseEnter += VideoScrubber_MouseEnter;
      MouseLeave += VideoScrubber_MouseLeave;
      MouseMove += VideoScrubber_MouseMove;
      Loaded += VideoScrubber_Loaded;
    }

    private void VideoScrubber_Loaded(object sender, RoutedEventArgs e)
    {
      if (Background is SolidColorBrush bgBrush)
      {
        // Keeps the solid background's RGB but sets alpha to 35, so the track is mostly
        // transparent; non-solid brushes are left unchanged.
        var color = Color.FromArgb(35, bgBrush.Color.R, bgBrush.Color.G, bgBrush.Color.B);
        Background = new SolidColorBrush(color);
      }
    }

    private void VideoScrubber_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      IsScrubbing = true;
      DefaultCursor = FrameworkApplication.ActiveTool?.Cursor as Cursor;
      Cursor = Cursors.Hand;
      // Capture keeps move and up events coming to this control after the pointer leaves the bar,
      // so dragging past either end still updates Value and ends scrubbing here.
      Mouse.Capture(this);
    }

    private void VideoScrubber_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      var position = e.GetPosition(this);
      // Example: a release at x=150 on a 300-wide bar with Minimum 0 and Maximum 10 gives 0.5, so
      // Value is 5; under capture x can fall outside the bar, and the clamp pins it to an end.
      var relativePositionPercent = Math.Clamp(position.X / ActualWidth, 0, 1);
      Value = Minimum + ((Maximum - Minimum) * relativePositionPercent);
      IsScrubbing = false;
      Cursor = Cursors.Arrow;
      Mouse.Capture(this, CaptureMode.None);
    }

    private void VideoScrubber_MouseMove(object sender, MouseEventArgs e)
    {
      // Clears scrubbing when the button is no longer down, so later moves stop changing Value.
      if (Mouse.PrimaryDevice.LeftButton != MouseButtonState.Pressed && IsScrubbing)
        IsScrubbing = false;

      // Both labels use PositionLabel's half-width for edge fitting, or 0 when it is not set.
      var halfLabelWidth = (PositionLabel?.ActualWidth ?? 0) * .5;

      if (PositionLabel != null)
      {
        if (PositionLabel.Visibility != Visibility.Visible)
          PositionLabel.Visibility = Visibility.Visible;

        var labelMargin = PositionLabel.Margin;

        var pageValue = Value;
        var relativePositionPercent = (pageValue - Minimum) / (Maximum - Minimum);
        relativePositionPercent = Math.Clamp(relativePositionPercent, 0, 1);
        // Example: width 200, fraction 0.9, a 40-wide label, zero margins: left is 180, and 180+40
        // exceeds 200, so diff is 20 and left becomes 160, flush with the right edge. Otherwise
        // the label is centered by subtracting half its width, unless left is within half a width
        // of the start, where it stays unshifted.
        labelMargin.Left = Margin.Left + (ActualWidth * relativePositionPercent);
        if (labelMargin.Left + (halfLabelWidth * 2.0) + labelMargin.Right > ActualWidth)
        {
          var diff = (labelMargin.Left + (halfLabelWidth * 2.0) + labelMargin.Right) - ActualWidth;
          labelMargin.Left -= diff;
        }
        else if (labelMargin.Left > halfLabelWidth)
          labelMargin.Left -= halfLabelWidth;

        PositionLabel.Margin = labelMargin;
      }

      if (CursorPositionLabel != null)
      {
        var mousePosition = e.GetPosition(this);
        var relativePositionPercent = Math.Clamp(mousePosition.X / ActualWidth, 0, 1);
        // Only while scrubbing does the pointer drive Value, giving live seeking during a drag.
        if (IsScrubbing)
          Value = Minimum + ((Maximum - Minimum) * relativePositionPercent);

        var cursorLabelMargin = CursorPositionLabel.Margin;

        cursorLabelMargin.Left = mousePosition.X;
        var label = (DataContext as PresentingWindowViewModel)?.VM?.ActivePageItem as VideoPageViewModel;
        // The time text comes from the pointer's fraction via the active page item; it is empty
        // when that item is not a VideoPageViewModel.
        string cursorPositionValue = label?.GetTimeLabel(relativePositionPercent) ?? string.Empty;
        CursorPositionLabel.Text = cursorPositionValue;

        if (cursorLabelMargin.Left + (halfLabelWidth * 2.0) + cursorLabelMargin.Right > ActualWidth)
        {
          var diff = (cursorLabelMargin.Left + (halfLabelWidth * 2.0) + cursorLabelMargin.Right) - ActualWidth;
          cursorLabelMargin.Left -= diff;
        }
        else if (cursorLabelMargin.Left > halfLabelWidth)
          cursorLabelMargin.Left -= halfLabelWidth;

        CursorPositionLabel.Margin = cursorLabelMargin;

        // True only when not scrubbing and the two labels' left edges are more than one label
        // width plus 5 apart; the cursor label is hidden otherwise, so it never covers the
        // position label.
        bool overlapsPageIndicator = !IsScrubbing && Math.Abs(CursorPositionLabel.Margin.Left - (PositionLabel?.Margin.Left ?? 0)) > (halfLabelWidth * 2.0) + 5;

        if (overlapsPageIndicator && CursorPositionLabel.Visibility != Visibility.Visible)
          CursorPositionLabel.Visibility = Visibility.Visible;
        else if (!overlapsPageIndicator && CursorPositionLabel.Visibility == Visibility.Visible)
          CursorPositionLabel.Visibility = Visibility.Hidden;
      }
    }

    private void VideoScrubber_MouseLeave(object sender, MouseEventArgs e)
    {
      if (PositionLabel != null)
        PositionLabel.Visibility = Visibility.Hidden;

      if (CursorPositionLabel != null)
        CursorPositionLabel.Visibility = Visibility.Hidden;
    }

    private void VideoScrubber_MouseEnter(object sender, MouseEventArgs e)
    {
      if (PositionLabel != null)
        PositionLabel.Visibility = Visibility.Visible;

      // The cursor label stays hidden while scrubbing, matching the rule in MouseMove.
      if (CursorPositionLabel != null && !IsScrubbing)
        CursorPositionLabel.Visibility = Visibility.Visible;
    }

    #endregion
    #region Dependency Properties
    public static readonly DependencyProperty IsScrubbingProperty = DependencyProperty.Register(nameof(IsScrubbing), typeof(bool), typeof(VideoScrubber), new PropertyMetadata(false));
    public bool IsScrubbing
    {
      get => (bool)GetValue(IsScrubbingProperty);
      set => SetValue(IsScrubbingProperty, value);
    }

    public static readonly DependencyProperty PositionLabelProperty = DependencyProperty.Register(nameof(PositionLabel), typeof(TextBlock), typeof(VideoScrubber), new PropertyMetadata(null));
    public TextBlock PositionLabel
    {
      get => (TextBlock)GetValue(PositionLabelProperty);
      set
      {
        // Tints the label's background before storing it.
        value.Background = new SolidColorBrush(DefaultTextBackgroundColor);
        SetValue(PositionLabelProperty, value);
      }
    }

    public static readonly DependencyProperty CursorPositionLabelProperty = DependencyProperty.Register(nameof(CursorPositionLabel), typeof(TextBlock), typeof(VideoScrubber), new PropertyMetadata(null));
    public TextBlock CursorPositionLabel
    {
      get => (TextBlock)GetValue(CursorPositionLabelProperty);
      set
      {
        value.Background = new SolidColorBrush(DefaultTextBackgroundColor);
        SetValue(CursorPositionLabelProperty, value);
      }
    }
    #endregion
  }
}
