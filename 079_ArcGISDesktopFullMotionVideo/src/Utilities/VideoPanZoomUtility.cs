/*
 * Tracks which rectangle of a video frame is shown in an on-screen view as the user zooms with the
 * mouse wheel and drags to pan. It also maintains a small orientation-map overlay marking that
 * rectangle. Initialize must run first to set the full frame size and the viewport. Zoom and Pan
 * change the viewport, clamp it inside the frame, and pass it to a caller-supplied callback. Each
 * then refreshes the overlay's bound properties and raises VideoViewChanged. The two conversion
 * methods map between view points and frame pixels using the same viewport and view size.
 */
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
    internal class VideoPanZoomUtility : PropertyChangedBase
    {
        #region Constants
            /// <summary>
            /// Zoom steps run from 1 to 10; MinZoom also serves as the smallest view width and
            /// height reported in GetVideoViewParams.
            /// </summary>
            private const int MinZoom = 1;
            private const int MaxZoom = 10;
            /// <summary>
            /// Fixed width of the orientation map; its height is derived from the video's aspect
            /// ratio.
            /// </summary>
            private const double OMWidth = 100;
        #endregion

        #region Fields
            private System.Drawing.Size _video;
            /// <summary>
            /// Portion of the frame currently shown, in frame pixels; Pan and Zoom keep it inside
            /// _video.
            /// </summary>
            private System.Drawing.Rectangle _viewport;
            /// <summary>
            /// Current zoom step, kept between MinZoom and MaxZoom; step n shows 1/1.5^(n-1) of the
            /// frame's width.
            /// </summary>
            private int _zoomStep = 1;
            private Size _view;
            /// <summary>
            /// Mouse position from the previous Pan call, used to measure drag distance.
            /// </summary>
            private Point _prevCenter;
            private Point _currCenter;
            private double _omHeight;
            private Size _omViewport;
            private Visibility _omVisibility = Visibility.Collapsed;
            private Thickness _omViewportMargin;
        #endregion

        #region EventHandlers
            internal event EventHandler<VideoViewChangedEventArgs> VideoViewChanged;

            internal class VideoViewChangedEventArgs : EventArgs
            {
                public VideoViewChangedEventArgs(VideoViewParams vvParams, MouseEventArgs e = null)
                {
                    VVParams = vvParams;
                    // Position is taken relative to the event's source element; MousePt is null
                    // when no mouse event is given, as with ViewSizeChangedCmd.
                    MousePt = e?.GetPosition((IInputElement)e.Source);
                }

                public Point? MousePt { get; private set; }

                public VideoViewParams VVParams { get; private set; }
            }
        #endregion

        #region Functions

            /// <summary>
            /// Resets to the unzoomed state with the viewport covering the whole frame. For
            /// 1920x1080 the map height is 100 * 1080 / 1920 = 56.25.
            /// </summary>
            public void Initialize(int videoWidth, int videoHeight)
            {
                _video = new System.Drawing.Size(videoWidth, videoHeight);
                _viewport = new System.Drawing.Rectangle(0, 0, videoWidth, videoHeight);
                OrientationMapHeight = OMWidth * ((double)videoHeight / (double)videoWidth);
                UpdateOrientationMap();
            }

            internal bool IsZoomed
            {
                // True whenever the viewport is narrower than the frame, which is the case after
                // any zoom-in step.
                get { return _viewport.Width < _video.Width; }
            }

            internal double VideoToViewRatio
            {
                get { return _view.Width > 0 ? (_video.Width / _view.Width) : 0; }
            }

            public double ViewWidth
            {
                get { return _view.Width; }
                set
                {
                    // Rounds up to whole units and raises no notification; listeners learn of size
                    // changes through ViewSizeChangedCmd.
                    value = Math.Ceiling(value);
                    if (value != _view.Width)
                    {
                        _view.Width = value;
                    }
                }
            }

            public double ViewHeight
            {
                get { return _view.Height; }
                set
                {
                    value = Math.Ceiling(value);
                    if (value != _view.Height)
                    {
                        _view.Height = value;
                    }
                }
            }

            public double OrientationMapHeight
            {
                get { return _omHeight; }
                set
                {
                    SetProperty(ref _omHeight, value, () => OrientationMapHeight);
                }
            }

            public Visibility OrientationMapVisibility
            {
                get { return _omVisibility; }
                set
                {
                    SetProperty(ref _omVisibility, value, () => OrientationMapVisibility);
                }
            }

            public Thickness OrientationMapViewportMargin
            {
                get { return _omViewportMargin; }
                set
                {
                    SetProperty(ref _omViewportMargin, value, () => OrientationMapViewportMargin);
                }
            }

            public double OrientationMapViewportWidth
            {
                get { return _omViewport.Width; }
            }

            public double OrientationMapViewportHeight
            {
                get { return _omViewport.Height; }
            }

            /// <summary>
            /// Scales the viewport into map units and offsets it by 4. For a 1920x1080 frame with
            /// viewport (320,180,1280,720): width floor(66.67) = 66, height floor(37.5) = 37,
            /// margin x floor(4 + 16.67) = 20, y floor(4 + 9.375) = 13.
            /// </summary>
            private void UpdateOrientationMap()
            {
                OrientationMapVisibility = IsZoomed ? Visibility.Visible : Visibility.Collapsed;
                _omViewport.Width = Math.Floor(OMWidth * ((double)_viewport.Width / (double)_video.Width));
                _omViewport.Height = Math.Floor(_omHeight * ((double)_viewport.Height / (double)_video.Height));
                var x = Math.Floor(4 + OMWidth * ((double)_viewport.X / _video.Width));
                var y = Math.Floor(4 + _omHeight * ((double)_viewport.Y / (double)_video.Height));
                OrientationMapViewportMargin = new Thickness(x, y, 0, 0);
                // The width and height have no setters, so change notification is raised by hand.
                NotifyPropertyChanged(() => OrientationMapViewportWidth);
                NotifyPropertyChanged(() => OrientationMapViewportHeight);
            }

            private void NotifyVideoViewChanged(MouseEventArgs e = null)
            {
                VideoViewChanged?.Invoke(this, new VideoViewChangedEventArgs(GetVideoViewParams(), e));
            }

            internal VideoViewParams GetVideoViewParams()
            {
                return new VideoViewParams()
                {
                    ViewWidth = Math.Max(MinZoom, Convert.ToInt32(ViewWidth)),
                    ViewHeight = Math.Max(MinZoom, Convert.ToInt32(ViewHeight)),
                    ViewportX = _viewport.X,
                    ViewportY = _viewport.Y,
                    ViewportWidth = _viewport.Width,
                    ViewportHeight = _viewport.Height
                };
            }

            /// <summary>
            /// Returns isPanning unchanged. The drag distance is measured in view units and applied
            /// straight to frame pixels, scaled by a zoom-dependent factor.
            /// </summary>
            internal bool Pan(MouseEventArgs mouseEventArgs, bool isPanning, Action<System.Drawing.Rectangle, System.Drawing.Size> PanFunction)
            {
                var newCenter = mouseEventArgs.GetPosition((IInputElement)mouseEventArgs.Source);
                if (isPanning)
                {
                    _currCenter = newCenter;
                    // Factor applied to the drag: steps 1 to 3 move 1.9 times the drag, step 4
                    // moves 1.33 times, and step 5 and above move 0.5 times.
                    var panStep = _zoomStep >= 5 ? -0.5 : _zoomStep == 4 ? 0.33 : _zoomStep >= 0 ? 0.9 : 0;
                    _viewport.X -= (int)((_currCenter.X - _prevCenter.X) * (1 + panStep));
                    _viewport.Y -= (int)((_currCenter.Y - _prevCenter.Y) * (1 + panStep));
                    // Clamps so the viewport never leaves the frame; with no zoom the upper bound
                    // is 0, so X and Y stay at 0.
                    _viewport.X = Math.Min(Math.Max(0, _viewport.X), _video.Width - _viewport.Width);
                    _viewport.Y = Math.Min(Math.Max(0, _viewport.Y), _video.Height - _viewport.Height);

                    PanFunction.Invoke(_viewport, _video);
                    UpdateOrientationMap();
                    NotifyVideoViewChanged(mouseEventArgs);
                }

                // Recorded even when not panning, so the first move of a new drag is measured from
                // the latest position instead of an older one.
                _prevCenter = newCenter;
                
                return isPanning;
            }

            internal bool Zoom(MouseWheelEventArgs mousewheelEventArgs, Action<System.Drawing.Rectangle, System.Drawing.Size> ZoomFunction)
            {

                if (mousewheelEventArgs.Delta == 0)
                {
                    return false;
                }
                // Only the sign of Delta matters, so each wheel event moves exactly one step
                // whatever its magnitude.
                var direction = mousewheelEventArgs.Delta / (Math.Abs(mousewheelEventArgs.Delta));
                if ((_zoomStep == MinZoom && direction < 0) || (_zoomStep == MaxZoom && direction > 0))
                {
                    return false;
                }

                var oldViewport = _viewport;
                var centerX = _viewport.X + _viewport.Width / 2;
                var centerY = _viewport.Y + _viewport.Height / 2;
                // Zooms about the current viewport center. For 1920x1080 going from step 1 to 2:
                // zoom 1.5, size 1280x720, center (960,540), giving X 320 and Y 180.
                _zoomStep = Math.Min(Math.Max(_zoomStep + direction, MinZoom), MaxZoom);
                var zoom = Math.Pow(1.5, _zoomStep - 1);
                _viewport.Width = (int)(_video.Width / zoom);
                _viewport.Height = (int)(_video.Height / zoom);
                _viewport.X = centerX - _viewport.Width / 2;
                _viewport.Y = centerY - _viewport.Height / 2;
                // Recentering near an edge could push the viewport out of the frame; clamping
                // shifts it back inside and so moves the center.
                _viewport.X = Math.Min(Math.Max(0, _viewport.X), _video.Width - _viewport.Width);
                _viewport.Y = Math.Min(Math.Max(0, _viewport.Y), _video.Height - _viewport.Height);

                ZoomFunction.Invoke(_viewport, _video);
                UpdateOrientationMap();
                NotifyVideoViewChanged(mousewheelEventArgs);

                // True when the new viewport differs from the old one.
                return (_viewport != oldViewport);
            }

            /// <summary>
            /// Maps a view point to frame pixels through the viewport, with Y negated. View width
            /// 640, X 320, viewport X 320 and width 1280 gives 320/640 * 1280 + 320 = 960. NaN
            /// input yields (0,0).
            /// </summary>
            internal WKSPoint ConvertVideoPointToVideoCoord(Point videoPoint)
            {
                if (double.IsNaN(videoPoint.X) || double.IsNaN(videoPoint.Y))
                {
                    return new WKSPoint() { X = 0, Y = 0 };
                }

                return new WKSPoint()
                {
                    X = ((videoPoint.X / _view.Width) * _viewport.Width + _viewport.X),
                    Y = ((videoPoint.Y / _view.Height) * _viewport.Height + _viewport.Y) * (-1),
                };
            }

            /// <summary>
            /// Inverse of ConvertVideoPointToVideoCoord: it negates Y back, subtracts the viewport
            /// origin and scales to the view size.
            /// </summary>
            internal Point ConvertVideoCoordToVideoPoint(WKSPoint videoCoord)
            {
                if (double.IsNaN(videoCoord.X) || double.IsNaN(videoCoord.Y))
                {
                    return new Point(0, 0);
                }

                return new Point()
                {
                    X = ((videoCoord.X - _viewport.X) / _viewport.Width) * _view.Width,
                    Y = ((-1 * videoCoord.Y - _viewport.Y) / _viewport.Height) * _view.Height
                };
            }

            public RelayCommand ViewSizeChangedCmd
            {
                get
                {
                    // Builds a new command on every read. The command can always execute and
                    // raises VideoViewChanged with no mouse position.
                    return new RelayCommand(() => { NotifyVideoViewChanged(); }, () => { return true; }, true, true);
                }
            }
        #endregion
    }
}
