/*
 * Hosts a video frame inside its own floating window and keeps that window's size in step with the
 * video's resolution. On Loaded it takes the view model from DataContext, gives the frame a bitmap
 * the size of the video and finds the hosting window, which counts only if it is not the main
 * window. It then hooks that window's Closing event and the frame grid's SizeChanged event. The
 * first successful load applies a default size; later loads restore the size saved on the video
 * and refit it. Grid size changes save the window size and set the Large/Medium layout flags,
 * closing saves it one last time, and the toolbar button handlers drop keyboard focus.
 */
namespace ArcGIS.Desktop.FullMotionVideo.Videos
{
    using ArcGIS.Desktop.FullMotionVideo.Controls;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Interaction logic for VideoPane.xaml
    /// </summary>
    internal partial class VideoPane : UserControl
    {
        #region Fields

        /// <summary>
        /// Set only after a load that found a floating window, so loads while the pane is docked
        /// keep retrying the first-time setup.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Null while the pane is not in a separate window and after that window closes; every
        /// sizing method checks it before doing anything.
        /// </summary>
        private Window _videoWindow;
        private VideoPaneViewModel _videoPaneViewModel;
        /// <summary>
        /// Horizontal chrome added to the video width when the window width is set, and taken off
        /// the grid width before the layout breakpoints are checked.
        /// </summary>
        private const double VideoWindowBorderWidth = 22;
        /// <summary>
        /// Grid widths below this, after the border is removed, clear IsVideoPlayerLarge.
        /// </summary>
        private const double VideoWindowBreakpointMedium = 420;
        /// <summary>
        /// Grid widths below this, after the border is removed, clear IsVideoPlayerMedium.
        /// </summary>
        private const double VideoWindowBreakpointSmall = 250;

        #endregion Fields

        #region Constructors

        public VideoPane()
        {
            InitializeComponent();
            // Unchecking the follow toggle drops keyboard focus just as the Click handlers do.
            FollowVideoBtn.Unchecked += FollowVideoBtn_Unchecked;
        }

        #endregion Constructors

        #region Private and Internal Methods

        private void ClearFocus()
        {
            // Logical focus moves to the quick-launch grid first, and then keyboard focus is
            // removed entirely.
            QuickLaunchCtrlsGrid.Focus();
            Keyboard.ClearFocus();
        }

        /// <summary>
        /// Walks visual parents until none is left and returns that root; a null start returns
        /// null.
        /// </summary>
        private static DependencyObject FindTopWindow(DependencyObject child)
        {
            if (child == null)
            {
                return null;
            }

            while (true)
            {
                var parentObject = VisualTreeHelper.GetParent(child);

                if (parentObject == null)
                {
                    break;
                }

                child = parentObject;
            }

            return child;
        }

        private Window GetWindow()
        {
            var parent = FindTopWindow(this);
            // A root of the same type as the main window means the pane is docked there, so null
            // is returned and no window sizing happens.
            if ((parent != null) && (parent.GetType() != Application.Current.MainWindow.GetType()) && (parent is Window))
            {
                return parent as Window;
            }

            return null;
        }

        private bool InititalizeVideoPlayerWindow()
        {
            _videoWindow = GetWindow();
            try
            {
                // Removing before adding keeps a single subscription even though Loaded can run
                // this many times.
                videoFrameControl.VideoFrameControlGrid.SizeChanged -= VideoFrameControlGrid_SizeChanged;
                videoFrameControl.VideoFrameControlGrid.SizeChanged += VideoFrameControlGrid_SizeChanged;

                // The grid handler is hooked even without a floating window, but true is returned
                // only when one was found.
                if (_videoWindow != null)
                {
                    _videoWindow.Closing -= VideoWindow_Closing;
                    _videoWindow.Closing += VideoWindow_Closing;

                    return true;
                }
            }
            catch (Exception)
            {
                // Any failure while hooking handlers is reported as no window.
                return false;
            }

            return false;
        }

        public void SetVideoPlayerWindowToDefaultSize()
        {
            // Fits the video's native size to the screen, then shrinks it to a fixed default. For
            // example, a 1920x1080 video hits the first rule: factor 512/1920 gives 512x288, so
            // the window is 534 wide and 288 plus the chrome height tall.
            if (_videoWindow != null)
            {
                // Height of everything in the window except the video frame, such as the toolbars
                // and title bar.
                var heightDifference = _videoWindow.ActualHeight - videoFrameControl.ActualHeight;
                var maxWidth = SystemParameters.MaximumWindowTrackWidth;
                var maxHeight = SystemParameters.MaximumWindowTrackHeight - heightDifference;

                var videoWidth = _videoPaneViewModel.VideoViewModel.Video.VideoController.Width;
                var videoHeight = _videoPaneViewModel.VideoViewModel.Video.VideoController.Height;

                var clampedWidth = Math.Min(videoWidth, maxWidth);
                var clampedHeight = Math.Min(videoHeight, maxHeight);

                // Taking the smaller ratio scales both sides by the same amount, so the aspect
                // ratio survives the clamp.
                var widthRatio = clampedWidth / videoWidth;
                var heightRatio = clampedHeight / videoHeight;
                var ratio = Math.Min(widthRatio, heightRatio);

                clampedWidth = videoWidth * ratio;
                clampedHeight = videoHeight * ratio;

                _videoWindow.SizeToContent = SizeToContent.Manual;
                var factor = 1.0;
                // Every factor is at most 1, so this only shrinks. A 500x300 video gets 480/500 =
                // 0.96 and becomes 480x288. A 400x400 video gets 320/400 = 0.8 and becomes
                // 320x320. A 300x200 video is left as it is.
                if (clampedWidth >= 512)
                {
                    factor = 512 / clampedWidth;
                }
                else if (clampedWidth >= 480)
                {
                    factor = 480 / clampedWidth;
                }
                else if (clampedHeight >= 320)
                {
                    factor = 320 / clampedHeight;
                }
                clampedHeight *= factor;
                clampedWidth *= factor;
                _videoWindow.Width = clampedWidth + VideoWindowBorderWidth;
                _videoWindow.Height = clampedHeight + heightDifference;
            }
        }

        /// <summary>
        /// Resize video player to have a resolution based on the video source. Fit this resolution within allowable screen space.
        /// </summary>
        public void SetVideoPlayerWindowToFitVideo()
        {
            if (_videoWindow != null)
            {
                var heightDifference = _videoWindow.ActualHeight - videoFrameControl.ActualHeight;
                var maxWidth = SystemParameters.MaximumWindowTrackWidth;
                // The height limit is the work area minus the chrome, so the whole window fits on
                // screen.
                var maxHeight = SystemParameters.WorkArea.Height - heightDifference;

                double initialWidth = 0;
                double initialHeight = 0;
                // In a landscape window the frame's current height is kept and the width follows
                // the video's aspect ratio. For example, a 1920x1080 video in a 300-high frame
                // gets 533.3 wide; a portrait window keeps the width instead.
                if (_videoWindow.ActualWidth > _videoWindow.ActualHeight)
                {
                    initialWidth = (double)_videoPaneViewModel.VideoViewModel.Video.VideoController.Width / _videoPaneViewModel.VideoViewModel.Video.VideoController.Height * videoFrameControl.ActualHeight;
                    initialHeight = videoFrameControl.ActualHeight;
                }
                else
                {
                    var newHeight = (double)_videoPaneViewModel.VideoViewModel.Video.VideoController.Height / _videoPaneViewModel.VideoViewModel.Video.VideoController.Width * videoFrameControl.ActualWidth;
                    initialWidth = videoFrameControl.ActualWidth;
                    initialHeight = newHeight;
                }

                var clampedWidth = Math.Min(initialWidth, maxWidth);
                var clampedHeight = Math.Min(initialHeight, maxHeight);

                // If the height limit bites, for example 1200 high against a 900 limit, the ratio
                // of 0.75 also scales the width.
                var widthRatio = clampedWidth / initialWidth;
                var heightRatio = clampedHeight / initialHeight;
                var ratio = Math.Min(widthRatio, heightRatio);

                clampedWidth = initialWidth * ratio;
                clampedHeight = initialHeight * ratio;

                _videoWindow.SizeToContent = SizeToContent.Manual;
                _videoWindow.Width = clampedWidth + VideoWindowBorderWidth;
                _videoWindow.Height = clampedHeight + heightDifference;
            }
        }

        /// <summary>
        /// Resize video player to have a resolution based on the video source. Fit this resolution within allowable screen
        /// space.
        /// </summary>
        private void SetVideoPlayerWindowToFitVideo(bool isHeightChanged, bool isWidthChanged)
        {
            if (_videoWindow != null)
            {
                var heightDifference = _videoWindow.ActualHeight - videoFrameControl.ActualHeight;
                var maxWidth = SystemParameters.MaximumWindowTrackWidth;
                var maxHeight = SystemParameters.WorkArea.Height - heightDifference;

                double initialWidth = 0;
                double initialHeight = 0;
                // The dimension the user changed is kept and the other is derived from the video's
                // aspect ratio. When both or neither changed, the window's landscape or portrait
                // shape decides, as in the public overload.
                if (isHeightChanged && !isWidthChanged)
                {
                    initialWidth = (double)_videoPaneViewModel.VideoViewModel.Video.VideoController.Width / _videoPaneViewModel.VideoViewModel.Video.VideoController.Height * videoFrameControl.ActualHeight;
                    initialHeight = videoFrameControl.ActualHeight;
                }
                else if (!isHeightChanged & isWidthChanged)
                {
                    var newHeight = (double)_videoPaneViewModel.VideoViewModel.Video.VideoController.Height / _videoPaneViewModel.VideoViewModel.Video.VideoController.Width * videoFrameControl.ActualWidth;
                    initialWidth = videoFrameControl.ActualWidth;
                    initialHeight = newHeight;
                }
                else
                {
                    if (_videoWindow.ActualWidth > _videoWindow.ActualHeight)
                    {
                        initialWidth = (double)_videoPaneViewModel.VideoViewModel.Video.VideoController.Width / _videoPaneViewModel.VideoViewModel.Video.VideoController.Height * videoFrameControl.ActualHeight;
                        initialHeight = videoFrameControl.ActualHeight;
                    }
                    else
                    {
                        var newHeight = (double)_videoPaneViewModel.VideoViewModel.Video.VideoController.Height / _videoPaneViewModel.VideoViewModel.Video.VideoController.Width * videoFrameControl.ActualWidth;
                        initialWidth = videoFrameControl.ActualWidth;
                        initialHeight = newHeight;
                    }
                }

                var clampedWidth = Math.Min(initialWidth, maxWidth);
                var clampedHeight = Math.Min(initialHeight, maxHeight);

                var widthRatio = clampedWidth / initialWidth;
                var heightRatio = clampedHeight / initialHeight;
                var ratio = Math.Min(widthRatio, heightRatio);

                clampedWidth = initialWidth * ratio;
                clampedHeight = initialHeight * ratio;

                _videoWindow.SizeToContent = SizeToContent.Manual;
                _videoWindow.Width = clampedWidth + VideoWindowBorderWidth;
                _videoWindow.Height = clampedHeight + heightDifference;
            }
        }

        private void FollowVideoBtn_Unchecked(object sender, RoutedEventArgs e)
        {
            ClearFocus();
        }

        /// <summary>
        /// Runs once after the first render: it hooks the grid's SizeChanged again and then
        /// unsubscribes itself. Any exception, including a sender that is not a PresentationSource,
        /// is swallowed.
        /// </summary>
        private void PresentationSource_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                videoFrameControl.VideoFrameControlGrid.SizeChanged -= VideoFrameControlGrid_SizeChanged;
                videoFrameControl.VideoFrameControlGrid.SizeChanged += VideoFrameControlGrid_SizeChanged;
                var source = sender as PresentationSource;
                source.ContentRendered -= PresentationSource_ContentRendered;
            }
            catch (Exception)
            {
            }
        }

        private void VideoFrameControlGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Breakpoints use the grid's new width, less the border width when a floating
                // window exists.
                var width = e.NewSize.Width;
                if (_videoWindow != null)
                {
                    // The current window size is saved on the video on every resize, so a later
                    // load can restore it.
                    _videoPaneViewModel.VideoViewModel.Video.VideoWindowHeight = _videoWindow.ActualHeight;
                    _videoPaneViewModel.VideoViewModel.Video.VideoWindowWidth = _videoWindow.ActualWidth;
                    width -= VideoWindowBorderWidth;
                }
                if (_videoPaneViewModel.VideoViewModel != null)
                {
                    // Graphics are updated before the layout flags change. With a width of 300,
                    // for example, Large becomes false and Medium stays true.
                    _videoPaneViewModel.VideoViewModel.UpdateVideoGraphics();
                    if (width < VideoWindowBreakpointMedium)
                    {
                        _videoPaneViewModel.VideoViewModel.IsVideoPlayerLarge = false;
                    }
                    else
                    {
                        _videoPaneViewModel.VideoViewModel.IsVideoPlayerLarge = true;
                    }
                    if (width < VideoWindowBreakpointSmall)
                    {
                        _videoPaneViewModel.VideoViewModel.IsVideoPlayerMedium = false;
                    }
                    else
                    {
                        _videoPaneViewModel.VideoViewModel.IsVideoPlayerMedium = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unsubscribes itself and saves the final window size on the video; any error there is
        /// swallowed.
        /// </summary>
        private void VideoWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (_videoWindow != null)
                    _videoWindow.Closing -= VideoWindow_Closing;
                if ((_videoPaneViewModel != null) && (_videoPaneViewModel.VideoViewModel != null) && (_videoPaneViewModel.VideoViewModel.Video != null))
                {
                    if (_videoWindow != null)
                    {
                        _videoPaneViewModel.VideoViewModel.Video.VideoWindowHeight = _videoWindow.ActualHeight;
                        _videoPaneViewModel.VideoViewModel.Video.VideoWindowWidth = _videoWindow.ActualWidth;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Cleared in finally so later resize events skip the window steps even if saving
                // failed; the next Loaded looks for the window again.
                _videoWindow = null;
            }
        }

        private void VideoView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The view model is refreshed from DataContext on every load, and a load without a
                // video controller stops here.
                _videoPaneViewModel = this.DataContext as VideoPaneViewModel;
                var controller = _videoPaneViewModel?.VideoViewModel?.Video?.VideoController;
                if (controller == null)
                {
                    return;
                }
                if (_videoPaneViewModel.VideoViewModel == null)
                {
                    return;
                }
                // A new bitmap of the video's pixel size is made on every load, using 24-bit BGR
                // pixels and a DPI value of 1 on each axis.
                videoFrameControl.VideoFrame.Source = new WriteableBitmap(_videoPaneViewModel.VideoViewModel.Video.VideoController.Width, _videoPaneViewModel.VideoViewModel.Video.VideoController.Height, 1, 1, PixelFormats.Bgr24, null);
                if (!_isInitialized)
                {
                    if (InititalizeVideoPlayerWindow())
                    {
                        // The ContentRendered hook is added only on the first initialization, and
                        // it re-subscribes the grid handler after rendering.
                        var source = PresentationSource.FromVisual(sender as Visual);
                        if (source != null)
                        {
                            source.ContentRendered -= PresentationSource_ContentRendered;
                            source.ContentRendered += PresentationSource_ContentRendered;
                        }
                        // A video that has not started is sent to one second and then back to the
                        // start.
                        if (_videoPaneViewModel.VideoViewModel.Video.VideoController.ElapsedTime == TimeSpan.Zero)
                        {
                            _videoPaneViewModel.VideoViewModel.Video.VideoController.SeekTo(new TimeSpan(0, 0, 0, 1), false);
                            _videoPaneViewModel.VideoViewModel.Video.VideoController.JumpToStart();
                        }
                        // The default size is applied first, and then the resulting window size is
                        // stored as the video's remembered size.
                        SetVideoPlayerWindowToDefaultSize();
                        _videoPaneViewModel.VideoViewModel.Video.VideoWindowHeight = _videoWindow.ActualHeight;
                        _videoPaneViewModel.VideoViewModel.Video.VideoWindowWidth = _videoWindow.ActualWidth;
                        _isInitialized = true;
                    }
                }
                else
                {
                    // Later loads restore the size saved on the video, then refit it to the
                    // video's aspect ratio.
                    if (InititalizeVideoPlayerWindow())
                    {
                        _videoWindow.Height = _videoPaneViewModel.VideoViewModel.Video.VideoWindowHeight;
                        _videoWindow.Width = _videoPaneViewModel.VideoViewModel.Video.VideoWindowWidth;
                        SetVideoPlayerWindowToFitVideo();
                    }
                    if (_videoPaneViewModel.VideoViewModel.Video.VideoController.ElapsedTime == TimeSpan.Zero)
                    {
                        _videoPaneViewModel.VideoViewModel.Video.VideoController.SeekTo(new TimeSpan(0, 0, 0, 1), false);
                        _videoPaneViewModel.VideoViewModel.Video.VideoController.JumpToStart();
                    }
                    else
                    {
                        // A video that has already started is sought to its current elapsed time
                        // again, so the new bitmap is refilled at that position.
                        _videoPaneViewModel.VideoViewModel.Video.VideoController.SeekTo(_videoPaneViewModel.VideoViewModel.Video.VideoController.ElapsedTime, false);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception during load ends the setup silently and leaves _isInitialized
                // unchanged if it had not been set.
                return;
            }
        }

        #endregion Private and Internal Methods

        #region Button Press Handler Methods

        private void BufferLiveVideoStreamBtn_Click(object sender, RoutedEventArgs e)
        {
            ClearFocus();
        }

        private void CreateGraphicsBtn_Click(object sender, RoutedEventArgs e)
        {
            ClearFocus();
        }

        private void ExtractFrameBtn_Click(object sender, RoutedEventArgs e)
        {
            ClearFocus();
        }

        private void ExportClipBtn_Click(object sender, RoutedEventArgs e)
        {
            ClearFocus();
        }

        private void FollowVideoBtn_Click(object sender, RoutedEventArgs e)
        {
            // Focus is dropped only when follow mode is off after the click, so an active follow
            // toggle keeps keyboard focus.
            if (_videoPaneViewModel.VideoViewModel?.IsFollowVideoEnabled == false)
            {
                ClearFocus();
            }
        }

        private void MapInformationBtn_Click(object sender, RoutedEventArgs e)
        {
            ClearFocus();
        }

        private void RemoveGraphicsBtn_Click(object sender, RoutedEventArgs e)
        {
            ClearFocus();
        }

        private void SaveGraphicsBtn_Click(object sender, RoutedEventArgs e)
        {
            ClearFocus();
        }

        private void ResizePlayerBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Refits the window around the video's aspect ratio; if that throws, focus is not
                // cleared.
                SetVideoPlayerWindowToFitVideo();
                ClearFocus();
            }
            catch (Exception)
            {
            }
        }

        private void ZoomToVideoBtn_Click(object sender, RoutedEventArgs e)
        {
            ClearFocus();
        }

        private void ZoomToFrameBtn_Click(object sender, RoutedEventArgs e)
        {
            ClearFocus();
        }

        private void ZoomToFrameCenterBtn_Click(object sender, RoutedEventArgs e)
        {
            ClearFocus();
        }

        #endregion Button Press Handler Methods
    }
}
