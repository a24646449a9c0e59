/*
 * Shows the splash window. The constructor scales the layout by the configured factor, picks
 * high-contrast or normal colours, fixes the size for one session state, and mirrors the layout
 * for right-to-left cultures. Once the native window exists, it is centred on the monitor that
 * holds the saved main-window position. The window refuses to close until the static Shutdown is
 * called; Shutdown uses the instance kept in a static field and closes it on that window's
 * dispatcher.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Win32;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Interaction logic for SplashScreenView.xaml
    /// </summary>
    internal partial class SplashScreenView : Window
    {
        /// <summary>
        /// Only the most recently constructed splash window is kept here, and Shutdown closes that
        /// one.
        /// </summary>
        private static Window _window = null;
        /// <summary>
        /// Only Shutdown sets this flag, and nothing resets it, so after one shutdown any later
        /// instance closes normally.
        /// </summary>
        private static bool _allowClose = false;

        public SplashScreenView()
        {
            InitializeComponent();

            // Scale startpage to match system DPI setting (ScaleFactor)
            double scale = FrameworkApplication.RegSettings.ScaleFactor;
            // A factor of exactly 1 leaves the layout without a transform.
            if (scale != 1.0)
                LayoutRoot.LayoutTransform = new ScaleTransform(scale, scale);

            //If the user is using HighContrast, load white theme.            
            SolidColorBrush foregroundSolidColorBrush = null;
            if (SystemParameters.HighContrast)
            {
                foregroundSolidColorBrush = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFFFF"));

                this.logo_background_shape.Fill = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#141414"));

                this.MainBackground.Fill = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#1F1F1F"));

                this.MainBorder.Visibility = Visibility.Visible;
            }
            else
            {
                foregroundSolidColorBrush = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#7FFFFFFF"));
            }

            // The foreground brush is added to this window's own resources under this key, so
            // resource lookups from inside the window find it.
            this.Resources.Add("Esri_StartPageText", foregroundSolidColorBrush);

            // When the session query returns 1, the window and its layout root are both fixed to
            // 628 by 308, so the root matches the window.
            if (Internal.Framework.FrameworkApplication.QuerySessionInformation() == 1)
            {
                this.Height = 308.0;
                this.Width = 628.0;

                this.LayoutRoot.Height = 308.0;
                this.LayoutRoot.Width = 628.0;
            }

            //RTL
            var ci = CultureInfo.CurrentUICulture;
            if (ci != null && ci.TextInfo.IsRightToLeft)
            {
                FlowDirection = System.Windows.FlowDirection.RightToLeft;
                // Inside the mirrored window, the title, glyph and logo are kept left-to-right and
                // given fixed positions, so they are not drawn reversed.
                prod_title_Avenir.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                prod_title_Avenir.SetValue(Canvas.LeftProperty, 100.0);
                logo_glyph_shape.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                logo_glyph_shape.SetValue(Canvas.LeftProperty, 75.0);
                Esri_logo.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                Esri_logo.HorizontalAlignment = HorizontalAlignment.Right;
                loading.SetValue(Canvas.LeftProperty, 210.0);
            }

            _window = this;
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            base.OnSourceInitialized(e);
            try
            {
                //based on the current window placement settings, position the splash screen here.
                //else default placement of the StartupUri
                string placementVal = Framework.Properties.Settings.Default.MainWindowPlacement;
                // A missing setting, a first field other than "WP", a position outside the virtual
                // screen, or an exception such as too few fields or a parse failure all leave the
                // default placement.
                if (string.IsNullOrEmpty(placementVal))
                    return;
                string[] arrPlacement = placementVal.Split(new char[] { '|' });
                if (arrPlacement[0] != "WP")
                    return;
                // Fields 7 and 8 are read as the saved x and y in device pixels and divided by the
                // DPI scale for the screen check; x = 3840 at scale 2 gives 1920.
                int x = int.Parse(arrPlacement[7]);
                int y = int.Parse(arrPlacement[8]);
                DpiScale dpiInfo = VisualTreeHelper.GetDpi(this);
                double fX = (x / dpiInfo.DpiScaleX);
                double fY = (y / dpiInfo.DpiScaleY);
                var screen = new Rect(0, 0, SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
                // Absolute values are tested, so a negative coordinate, as on a monitor left of or
                // above the primary one, still passes when its size fits.
                if (!screen.Contains(Math.Abs(fX), Math.Abs(fY)))
                    return;
                var monitorInfo = new MONITORINFO();
                // The monitor nearest the raw pixel point is used, so a point that lies between
                // monitors still finds one.
                IntPtr monitor = UnsafeNativeMethods.MonitorFromPoint(new System.Drawing.Point(x, y), MONITOR.MONITOR_DEFAULTTONEAREST);
                // cbSize must be set before GetMonitorInfo, which reads it to know the structure's
                // size.
                monitorInfo.cbSize = Marshal.SizeOf(monitorInfo);
                UnsafeNativeMethods.GetMonitorInfo(monitor, monitorInfo);

                // Get the mid point of the monitor. We want to position the splash screen on the same monitor as the main window
                double monitorMiddleX = monitorInfo.rcWork.left + (monitorInfo.rcWork.Width / 2);
                double monitorMiddleY = monitorInfo.rcWork.top + (monitorInfo.rcWork.Height / 2);

                // The work-area centre is in device pixels and is converted with this window's
                // DPI. A work area starting at 1920 with width 1920 gives 2880, which is 1920 at
                // scale 1.5, so a 628-wide window gets Left = 1606.
                monitorMiddleX = monitorMiddleX / dpiInfo.DpiScaleX;
                monitorMiddleY = monitorMiddleY / dpiInfo.DpiScaleY;

                this.Left = monitorMiddleX - (this.Width / 2);
                this.Top = monitorMiddleY - (this.Height / 2);

            }
            catch { }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Responsibility for closing the splashscreen lies with the StartPageWindow, or whoever created this.
            if (!_allowClose)
            {
                e.Cancel = true;
                return;
            }

            base.OnClosing(e);
        }

        internal static void Shutdown()
        {
            if (_window == null)
                return;
            _allowClose = true;
            // Invoke runs the close synchronously on the window's dispatcher, so Shutdown can be
            // called from any thread and returns only after the close; clearing the field makes a
            // second call return at once.
            _window.Dispatcher.Invoke(new System.Action(() =>
            {
                _window.Close();
                _window = null;
                return;
            }));
        }

        /// <summary>
        /// Lets the user drag the window by pressing the left button on whatever element this
        /// handler is attached to.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => this.DragMove();
    }
}
