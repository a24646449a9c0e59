/*
 * Code-behind for the video pane control, which finds its docking containers by walking the WPF
 * visual tree and uses them to switch the pane into and out of a full-screen floating window.
 * FindContainers supplies the tab container and a host element: the floating window, or the tab
 * container's parent when docked in the main window. SetFullScreen, SetNormalScreen and
 * IsFullScreen search every tab of that container for the pane flagged as maximized, so at most
 * one pane per container is taken full screen. Full-screen sizing converts screen pixels with a
 * DPI ratio computed once per process. On load, the view model's docked or floating state is
 * recorded, and gaining focus activates the pane.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Docking;
using QuaneniaSoftware.Windows.Controls.Docking.Primitives;
using System.Linq;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.FullMotionVideo
{
    internal partial class VideoPaneView : System.Windows.Controls.UserControl
    {
        private Rect _normalRect;
        private WindowState _normalState;
        /// <summary>
        /// Set only by SetFullScreen and cleared only by SetNormalScreen; other instances read it
        /// through FindPane to find the pane that holds the saved window state.
        /// </summary>
        private bool _isMaximized = false; //default is not maximized on startup
        /// <summary>
        /// Slot sizes given to the split container when a docked pane is alone in its tab
        /// container.
        /// </summary>
        readonly double[] DockedWindowRatios = new double[] { 0.55, 0.45 };
        private const string VideoFrameControlName = "VideoFrameControl";

        /// <summary>
        /// Defaults that hold until SetFullScreen overwrites them with the window's actual values.
        /// </summary>
        private WindowStyle _normalStyle = WindowStyle.SingleBorderWindow;
        private ResizeMode _normalResizeMode = ResizeMode.CanResize;
        private bool _normalTopmost = false;

        /// <summary>
        /// Ratio of the system DPI to 96, e.g. 144 DPI gives 1.5, so a 2880-pixel-wide screen
        /// becomes 1920 WPF units.
        /// </summary>
        private static double _screenDpiRatio = 1.0;

        static VideoPaneView()
        {
            using (System.Drawing.Graphics dpi = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                // Graphics.FromHwnd(IntPtr.Zero) gives a screen device context, so this is the
                // system DPI; it is read once, so later DPI changes are not picked up.
                _screenDpiRatio = dpi.DpiX / DpiX;
            }
        }
        public static double DpiRatio()
        {
            return _screenDpiRatio;
        }
        public static float DpiX { get { return 96f; } }
        public static float DpiY { get { return 96f; } }


        public VideoPaneView()
        {
            InitializeComponent();
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Any non-null cursor assigned to the control is cleared at once; the reassignment
            // raises this handler again, which stops because Cursor is then null.
            if (e.Property == FrameworkElement.CursorProperty && Cursor != null)
            {
                Cursor = null;
            }
        }
        /// <summary>
        /// Depth-first search of the visual tree below parent. A child matches when this pane is an
        /// instance of that child's dependency type, and the match is returned through an as-cast;
        /// any exception during the walk yields null.
        /// </summary>
        private VideoPaneView FindPane(DependencyObject parent)
        {
            int children = 0;
            VideoPaneView mainPane = null;
            try
            {
                children = VisualTreeHelper.GetChildrenCount(parent);
                if (children > 0)
                {
                    for (int i = 0; i < children; i++)
                    {
                        DependencyObject pane = VisualTreeHelper.GetChild(parent, i);

                        if (pane.DependencyObjectType.IsInstanceOfType(this))
                        {
                            mainPane = pane as VideoPaneView;
                            break;
                        }
                        else
                        {
                            if ((mainPane = FindPane(pane)) != null)
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return mainPane;
        }
        /// <summary>
        /// Walks from this control up to the visual root, keeping the first TabbedMdiContainer
        /// ancestor. If the root has the main window's type, the second item is the tab container's
        /// visual parent; otherwise it is the root itself, such as a floating window. Any exception
        /// returns null instead of a tuple.
        /// </summary>
        private Tuple<TabbedMdiContainer, DependencyObject> FindContainers()
        {
            TabbedMdiContainer mdic = null;
            DependencyObject parentToSet = null;
            bool found = false;
            DependencyObject foundParent = this;
            DependencyObject parent = null;
            try
            {
                while ((parent = VisualTreeHelper.GetParent(foundParent)) != null)
                {
                    // A throwaway TabbedMdiContainer is created for each ancestor checked until
                    // the first match.
                    if (!found)
                    {
                        // found doc manager within hierarchy
                        if (found = parent.DependencyObjectType.IsInstanceOfType(new TabbedMdiContainer()))
                        {
                            mdic = parent as TabbedMdiContainer;
                        }
                    }
                    foundParent = parent;
                }

                //check to see if the main window has been found -- we should stop here
                if (foundParent.DependencyObjectType.IsInstanceOfType(System.Windows.Application.Current.MainWindow))
                {
                    //get the parent window in case of floating
                    parentToSet = VisualTreeHelper.GetParent(mdic);
                }
                else
                {
                    parentToSet = foundParent;
                }
                return new Tuple<TabbedMdiContainer, DependencyObject>(mdic, parentToSet);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// True when any tab of the container holds a pane with _isMaximized set, not only this
        /// one.
        /// </summary>
        public bool IsFullScreen()
        {
            var containers = FindContainers();

            if (containers != null)
            {
                foreach (var dw in containers.Item1.Windows)
                {
                  VideoPaneView pane = FindPane(dw);
                  if(pane != null && pane._isMaximized)
                    return true;
                }
            }
            return false;
        }
        public void SetFullScreen()
        {
            Tuple<TabbedMdiContainer, DependencyObject> containers;
            if ((containers = FindContainers()) == null)
                return;

            // Only one pane may be full screen at a time; if another one already is, this call
            // does nothing.
            foreach (var dw in containers.Item1.Windows)
            {
                VideoPaneView pane = FindPane(dw);
                if(pane != null && pane._isMaximized)
                { return; }
            }
            // A docked pane is first floated into its own window, then the containers are found
            // again so Item2 becomes that window.
            if (!(containers.Item2 is Window))
            {
                containers.Item1.SelectedWindow.Float();
                                                                   
                if ((containers = FindContainers()) == null)
                    return;
            }

            Window eventWindow;
            if ((eventWindow = containers.Item2 as Window) != null)
            {
                System.Windows.Forms.Screen[] screens = System.Windows.Forms.Screen.AllScreens;

                // PointToScreen gives device pixels, matching the pixel-based working areas. The
                // window's top-left corner picks the screen, and if no working area contains it
                // nothing changes.
                Point screenCoords = eventWindow.PointToScreen(new Point(0, 0));
                foreach (var screen in screens)
                {
                    if (screen.WorkingArea.Contains((int)screenCoords.X, (int)screenCoords.Y))
                    {
                        // The normal bounds, style, state, resize mode and topmost flag are saved so
                        // SetNormalScreen can restore them.
                        _isMaximized = true;
                        _normalRect = new Rect(eventWindow.Left, eventWindow.Top, eventWindow.Width, eventWindow.Height);
                        _normalStyle = eventWindow.WindowStyle;
                        _normalState = eventWindow.WindowState;
                        _normalResizeMode = eventWindow.ResizeMode;
                        _normalTopmost = eventWindow.Topmost;

                        // Bounds cover the whole screen, including any taskbar, and are divided by
                        // the DPI ratio to get WPF units; the position uses the working area's
                        // corner instead.
                        eventWindow.Height = screen.Bounds.Height / _screenDpiRatio;
                        eventWindow.Width = screen.Bounds.Width / _screenDpiRatio;

                        eventWindow.Left = screen.WorkingArea.Left / _screenDpiRatio;
                        eventWindow.Top = screen.WorkingArea.Top / _screenDpiRatio;
                        eventWindow.Topmost = true;
                        eventWindow.WindowStyle = WindowStyle.None;
                        eventWindow.ResizeMode = ResizeMode.NoResize;
                        // Locking the tab stops it from being dragged or closed while the window
                        // fills the screen.
                        containers.Item1.SelectedWindow.CanDragTab = false;
                        containers.Item1.SelectedWindow.CanClose = false;
                        containers.Item1.SelectedWindow.MoveToFirst();
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Restores the window from the maximized pane's saved values, which may belong to another
        /// instance. The tab can be dragged and closed again but stays floating. Only the first
        /// maximized pane found is handled.
        /// </summary>
        public void SetNormalScreen()
        {
            Tuple<TabbedMdiContainer, DependencyObject> containers;
            if ((containers = FindContainers()) == null)
                return;
            foreach (var dw in containers.Item1.Windows)
            {
                var pane = FindPane(dw);
              if(pane != null && pane._isMaximized)
              {
                dw.CanClose = true;
                dw.CanDragTab = true;
                Window eventWindow;
                if ((eventWindow = containers.Item2 as Window) != null)
                {
                    // The saved rect holds WPF units read from the window, so no DPI conversion is
                    // needed here.
                    eventWindow.Height = pane._normalRect.Height;
                    eventWindow.Width = pane._normalRect.Width;
                    eventWindow.Left = pane._normalRect.Left;
                    eventWindow.Top = pane._normalRect.Top;
                    eventWindow.WindowState = pane._normalState;
                    eventWindow.WindowStyle = pane._normalStyle;
                    eventWindow.ResizeMode = pane._normalResizeMode;
                    eventWindow.Topmost = pane._normalTopmost;
                }
                pane._isMaximized = false;
                break;
              }            
            }
        }
        /// <summary>
        /// Sizes the window so the frame is width wide at the video's aspect ratio, adding back the
        /// chrome around the frame. E.g. a 1280x720 video at width 1000 gives height 562.5; if only
        /// 900 fits in the maximum track width, the common scale of 0.9 yields a 900x506.25 frame
        /// plus chrome.
        /// </summary>
        private void SetVideoPlayerWindowToSize(Window window, double width)
        {
            var frame = this.FindName(VideoFrameControlName) as VideoFrameControl;

            // Measure the extra space within the window
            var extraWidth = window.ActualWidth - frame.ActualWidth;
            var extraHeight = window.ActualHeight - frame.ActualHeight;

            // Scale UI size to video aspect ratio
            double videoWidth = (this.DataContext as VideoPaneViewModel).Video.Width;
            double videoHeight = ((this.DataContext as VideoPaneViewModel).Video.Height / (double)videoWidth) * width;

            // Figure out how to make the window the right size... Easy enough
            var safeWidth = Math.Min(width, SystemParameters.MaximumWindowTrackWidth - extraWidth);
            var safeHeight = Math.Min(videoHeight, SystemParameters.MaximumWindowTrackHeight - extraHeight);
            // Scale proportionally, constrained to the largest proportional dimension available in the system
            var commonScale = Math.Min((safeWidth / width), (safeHeight / videoHeight));

            window.SizeToContent = SizeToContent.Manual;
            window.Width = (commonScale * width) + extraWidth;
            window.Height = (commonScale * videoHeight) + extraHeight;

        }

        /// <summary>
        /// Fits the window to the video's aspect ratio from the frame's current size. A
        /// wider-than-tall window keeps the frame height and derives the width; otherwise the frame
        /// width is kept and the height derived. E.g. a 1920x1080 video in an 800x600 frame gives
        /// 1066.67x600 before proportional clamping to the maximum track size.
        /// </summary>
        private void SetVideoPlayerWindowToFitVideo(Window window)
        {
            var frame = this.FindName(VideoFrameControlName) as VideoFrameControl;

            // Measure the extra space within the window
            var extraWidth = window.ActualWidth - frame.ActualWidth;
            var extraHeight = window.ActualHeight - frame.ActualHeight;

            double videoWidth = (this.DataContext as VideoPaneViewModel).Video.Width;
            double videoHeight = (this.DataContext as VideoPaneViewModel).Video.Height;

            double desiredWidth = 0;
            double desiredHeight = 0;

            if (window.ActualWidth > window.ActualHeight)
            {
                desiredWidth = ((videoWidth / videoHeight) * frame.ActualHeight);
                desiredHeight = frame.ActualHeight;
            }
            else
            {
                desiredWidth = frame.ActualWidth;
                desiredHeight = (videoHeight / videoWidth) * frame.ActualWidth;
            }

            var safeWidth = Math.Min(desiredWidth, SystemParameters.MaximumWindowTrackWidth - extraWidth);
            var safeHeight = Math.Min(desiredHeight, SystemParameters.MaximumWindowTrackHeight - extraHeight);
            // Scale proportionally, constrained to the largest proportional dimension available in the system
            var commonScale = Math.Min((safeWidth / desiredWidth), (safeHeight / desiredHeight));

            window.SizeToContent = SizeToContent.Manual;
            window.Width = (commonScale * desiredWidth) + extraWidth;
            window.Height = (commonScale * desiredHeight) + extraHeight;
        }

        private void VideoView_Resized(object sender, RoutedEventArgs e)
        {
            FindContainers();
        }

        private void VideoView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Tuple<TabbedMdiContainer, DependencyObject> containers = null;
                VideoPaneViewModel model = this.DataContext as VideoPaneViewModel;

                // Runs only while visible and inside a tab container; errors anywhere in this
                // handler are swallowed.
                if (!this.IsVisible || (containers = FindContainers()) == null)
                    return;

                // When FindContainers took the main-window branch, Item2 is the tab container's
                // own parent, so this test holds; a floating window root normally fails it.
                bool bIsDocked = containers.Item2.DependencyObjectType.IsInstanceOfType(VisualTreeHelper.GetParent(containers.Item1));
                
                // A Floating state is never changed back here, so a pane recorded as floating
                // stays so on later loads.
                if (((model.WindowState != VideoPaneViewModel.VideoPlayerWindowState.Floating)) && bIsDocked)
                {
                    model.WindowState = VideoPaneViewModel.VideoPlayerWindowState.Docked;
                    if (containers.Item1.Windows.Count == 1)
                    {
                        // Item2 is taken to be a split panel whose templated parent is the split
                        // container; a sole docked pane gets the 55/45 slot split.
                        var main = ((containers.Item2 as SplitContainerPanel).TemplatedParent as SplitContainer);
                        main.ResizeSlots(DockedWindowRatios);
                    }
                }
                else if (model.WindowState != VideoPaneViewModel.VideoPlayerWindowState.Floating && !bIsDocked)
                {
                    model.WindowState = VideoPaneViewModel.VideoPlayerWindowState.Floating;
                }
                Keyboard.Focus(this);
            }
            catch (Exception)
            {
            }
        }

        private void VideoView_GotFocus(object sender, RoutedEventArgs e)
        {
            var view = this.DataContext as VideoPaneViewModel;

            // Focusing the control makes its pane the active one if it is not already.
            if (view != null && view != FrameworkApplication.Panes.ActivePane)
                (view as Pane).Activate();
        }
    }
}
