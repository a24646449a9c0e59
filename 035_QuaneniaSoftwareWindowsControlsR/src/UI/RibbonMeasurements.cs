using System;
using System.Windows;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Interop;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.UI
{
    /// <summary>
    /// Contains measurement values common to a ribbon.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Most measurement values have been determined empirically and should not be changed unless absolutely
    /// necessary as drastically changing these values could cause drawing anomalies.
    /// </para>
    /// </remarks>
    /// <exclude/>
    /// <threadsafety static="true" instance="false"/>
    /// <preliminary/>
    public static class RibbonMeasurements
    {
        /// <summary>
        /// Specifies the height in pixels of the <sref path="Ribbon/RibbonApplicationButton"/> control.
        /// </summary>
        /// <remarks>This field is a constant value of 44.0.</remarks>
        /// <seealso cref="ButtonBaseLargeIconHeight"/>
        public const double ApplicationButtonHeight = 44.0;

        /// <summary>
        /// Specifies the width in pixels of the <sref path="Ribbon/RibbonApplicationButton"/> control.
        /// </summary>
        /// <remarks>This field is a constant value of 44.0.</remarks>
        public const double ApplicationButtonWidth = 44.0;

        /// <summary>
        /// Specifies the height in pixels of the <sref path="Ribbon/RibbonButtonBase"/> large icon.
        /// </summary>
        /// <remarks>This field is a constant value of 38.0.</remarks>
        public const double ButtonBaseLargeIconHeight = 38.0;

        /// <summary>
        /// The <see cref="GridLength"/> value for <see cref="ButtonBaseLargeIconHeight"/>.
        /// </summary>
        public static readonly GridLength ButtonBaseLargeIconHeightGridLength = new GridLength(ButtonBaseLargeIconHeight);

        /// <summary>
        /// Specifies the height in pixels of the <sref path="Ribbon/RibbonGroupDialogLauncherButton"/>.
        /// </summary>
        /// <remarks>This field is a constant value of 16.0.</remarks>
        public const double GroupDialogLauncherButtonHeight = 16.0;

        /// <summary>
        /// Specifies the width in pixels of the <sref path="Ribbon/RibbonGroupDialogLauncherButton"/>.
        /// </summary>
        /// <remarks>This field is a constant value of 16.0.</remarks>
        public const double GroupDialogLauncherButtonWidth = 16.0;

        /// <summary>
        /// Specifies the height in pixels of a <sref path="Ribbon/RibbonGroup"/> control.
        /// </summary>
        /// <remarks>This field is a constant value of 95.0.</remarks>
        public const double GroupHeight = 95.0;

        /// <summary>
        /// Specifies the offset in pixels from the top of a <sref path="Ribbon/RibbonGroup"/> control for
        /// the key tip of <sref path="Ribbon/RibbonControl"/> items in the first row.
        /// </summary>
        /// <value>A <see cref="Double"/> value.</value>
        public const double GroupControlKeyTipRowAOffset = 2.0;

        /// <summary>
        /// Specifies the offset in pixels from the top of a <sref path="Ribbon/RibbonGroup"/> control for
        /// the key tip of <sref path="Ribbon/RibbonControl"/> items in the second row.
        /// </summary>
        /// <value>A <see cref="Double"/> value.</value>
        public const double GroupControlKeyTipRowBOffset = 36.0;

        /// <summary>
        /// Specifies the offset in pixels from the top of a <sref path="Ribbon/RibbonGroup"/> control for
        /// the key tip of <sref path="Ribbon/RibbonControl"/> items in the third row.
        /// </summary>
        /// <value>A <see cref="Double"/> value.</value>
        public const double GroupControlKeyTipRowCOffset = 72.0;

        /// <summary>
        /// Specifies the offset in pixels from the top of a <sref path="Ribbon/RibbonGroup"/> control for
        /// the key tip of <sref path="Ribbon/RibbonControl"/> items in the fourth row.
        /// </summary>
        /// <value>A <see cref="Double"/> value.</value>
        public const double GroupControlKeyTipRowDOffset = 94.0;

        /// <summary>
        /// Specifies the height in pixels of the <sref path="Ribbon/RibbonGroup"/> label text.
        /// </summary>
        /// <remarks>This field is a constant value of 15.0.</remarks>
        public const double GroupLabelHeight = 15.0;

        /// <summary>
        /// The <see cref="GridLength"/> value for <see cref="GroupLabelHeight"/>.
        /// </summary>
        public static readonly GridLength GroupLabelHeightGridLength = new GridLength(GroupLabelHeight);

        /// <summary>
        /// Specifies the minimum width in pixels of a collapsed <sref path="Ribbon/RibbonGroup"/> control.
        /// </summary>
        /// <remarks>This field is a constant value of 32.0.</remarks>
        public const double GroupMinWidth = 32.0;

        /// <summary>
        /// Specifies the height in pixels of a horizontal scroll bar.
        /// </summary>
        /// <remarks>This field is a constant value of 17.0.</remarks>
        public const double HorizontalScrollBarHeight = 17.0;

        /// <summary>
        /// Specifies the height in pixels of a large <sref path="Ribbon/RibbonMenuProxyItem"/> control.
        /// </summary>
        /// <remarks>This field is a constant value of 44.0.</remarks>
        public const double MenuItemLargeHeight = 44.0;

        /// <summary>
        /// Specifies the width in pixels of a large <sref path="Ribbon/RibbonMenuProxyItem"/> control icon column.
        /// </summary>
        /// <remarks>This field is a constant value of 40.0.</remarks>
        public const double MenuItemLargeIconColumnWidth = 40.0;

        /// <summary>
        /// The <see cref="GridLength"/> value for <see cref="MenuItemLargeIconColumnWidth"/>.
        /// </summary>
        public static readonly GridLength MenuItemLargeIconColumnWidthGridLength = new GridLength(MenuItemLargeIconColumnWidth);

        /// <summary>
        /// Specifies the width in pixels of a large <sref path="Ribbon/RibbonMenuProxyItem"/> control popup column.
        /// </summary>
        /// <remarks>This field is a constant value of 25.0.</remarks>
        public const double MenuItemLargePopupColumnWidth = 25.0;

        /// <summary>
        /// The <see cref="GridLength"/> value for <see cref="MenuItemLargePopupColumnWidth"/>.
        /// </summary>
        public static readonly GridLength MenuItemLargePopupColumnWidthGridLength = new GridLength(MenuItemLargePopupColumnWidth);

        /// <summary>
        /// Specifies the height in pixels of a small <sref path="Ribbon/RibbonMenuProxyItem"/> control.
        /// </summary>
        /// <remarks>This field is a constant value of 26.0.</remarks>
        public const double MenuItemSmallHeight = 26.0;

        /// <summary>
        /// Specifies the width in pixels of a small <sref path="Ribbon/RibbonMenuProxyItem"/> control icon column.
        /// </summary>
        /// <remarks>This field is a constant value of 26.0.</remarks>
        public const double MenuItemSmallIconColumnWidth = 26.0;

        /// <summary>
        /// The <see cref="GridLength"/> value for <see cref="MenuItemSmallIconColumnWidth"/>.
        /// </summary>
        public static readonly GridLength MenuItemSmallIconColumnWidthGridLength = new GridLength(MenuItemSmallIconColumnWidth);

        /// <summary>
        /// Specifies the width in pixels of a small <sref path="Ribbon/RibbonMenuProxyItem"/> control popup column.
        /// </summary>
        /// <remarks>This field is a constant value of 23.0.</remarks>
        public const double MenuItemSmallPopupColumnWidth = 23.0;

        /// <summary>
        /// The <see cref="GridLength"/> value for <see cref="MenuItemSmallPopupColumnWidth"/>.
        /// </summary>
        public static readonly GridLength MenuItemSmallPopupColumnWidthGridLength = new GridLength(MenuItemSmallPopupColumnWidth);

        /// <summary>
        /// Specifies the height in pixels of the grip that resizes a popup gallery.
        /// </summary>
        /// <remarks>This field is a constant value of 11.0.</remarks>
        public const double PopupGalleryResizeGripHeight = 11.0;

        /// <summary>
        /// Specifies the width in pixels of a quick access toolbar system button.
        /// </summary>
        /// <remarks>This field is a constant value of 13.0.</remarks>
        public const double QuickAccessToolBarSystemButtonWidth = 13.0;

        /// <summary>
        /// Specifies the height in pixels of a large ribbon control.
        /// </summary>
        /// <remarks>This field is a constant value of 72.0.</remarks>
        public const double RibbonControlLargeHeight = 72.0;

        /// <summary>
        /// Specifies the height in pixels of a small ribbon control.
        /// </summary>
        /// <remarks>This field is a constant value of 22.0.</remarks>
        public const double RibbonControlSmallHeight = 22.0;

        /// <summary>
        /// Specifies the height in pixels of a ribbon gallery in a scroll mode.
        /// </summary>
        /// <remarks>This field is a constant value of 62.0.</remarks>
        public const double RibbonGalleryHeight = 62.0;

        /// <summary>
        /// Specifies the height in pixels of buttons that appear in the title bar area of a ribbon window.
        /// </summary>
        /// <remarks>This field is a constant value of 25.0.</remarks>
        public const double RibbonTitleBarButtonHeight = 25.0;

        /// <summary>
        /// Specifies the width in pixels of buttons that appear in the title bar area of a ribbon window.
        /// </summary>
        /// <remarks>This field is a constant value of 25.0.</remarks>
        public const double RibbonTitleBarButtonWidth = 25.0;

        /// <summary>
        /// Specifies the minimum width area for a title bar area in a window.
        /// </summary>
        /// <remarks>This field is a constant value of 50.0.</remarks>
        public const double RibbonWindowTitleBarTextMinWidth = 50.0;

        /// <summary>
        /// Specifies the width in pixels of the popup area of a split button.
        /// </summary>
        /// <remarks>This field is a constant value of 15.0.</remarks>
        public const double SplitButtonPopupPartWidth = 15.0;

        /// <summary>
        /// The <see cref="GridLength"/> value for <see cref="SplitButtonPopupPartWidth"/>.
        /// </summary>
        public static readonly GridLength SplitButtonPopupPartWidthGridLength = new GridLength(SplitButtonPopupPartWidth);

        /// <summary>
        /// Specifies the height in pixels of the status bar.
        /// </summary>
        /// <remarks>This field is a constant value of 23.0.</remarks>
        public const double StatusBarHeight = 23.0;

        /// <summary>
        /// Specifies the height in pixels of the foreground content inside of a <see cref="RibbonStatusBarButton"/>.
        /// </summary>
        /// <remarks>This field is a constant value of 18.0.</remarks>
        public const double StatusBarButtonBaseHeight = 18.0;

        /// <summary>
        /// The backing value for <see cref="RibbonMeasurements.BackstageTabWidth"/>.
        /// </summary>
        private static double backstageTabWidth = 140;

        /// <summary>
        /// The backing value for <see cref="RibbonMeasurements.TabMinHeight"/>.
        /// </summary>
        private static double tabMinHeight = 30;

        /// <summary>
        /// Specifies the width in pixels of a vertical scroll bar.
        /// </summary>
        /// <remarks>This field is a constant value of 17.0.</remarks>
        public const double VerticalScrollBarWidth = 17.0;

        /// <summary>
        /// Specifies the height in pixels in the caption (title bar) area of a window.
        /// </summary>
        /// <remarks>This field is a constant value of 24.0.</remarks>
        public const double WindowCaptionHeight = 24;

        /// <summary>
        /// Hack value for font converting errors on WPF.
        /// </summary>
        private const double FontConversionMultiplier = 0.75;


        /// <summary>
        /// Returns the width of a backstage tab.
        /// </summary>
        /// <remarks>This field defaults to a value of 140.0.</remarks>
        public static double BackstageTabWidth
        {
            get
            {
                // Static and settable, so a change here affects every ribbon in the process.
                return RibbonMeasurements.backstageTabWidth;
            }
            set
            {
                RibbonMeasurements.backstageTabWidth = value;
            }
        }

        /// <summary>
        /// Returns the height of the caption font.
        /// </summary>
        internal static double CaptionFontSize
        {
            get
            {
                // Read live from the system on each call, so it follows system font setting
                // changes.
                return SystemFonts.CaptionFontSize;
            }
        }

        /// <summary>
        /// Returns the height of the ribbon tab group background areas that are positioned below the tabs.
		/// </summary>
        public static double ContextualTabGroupLowerBackgroundHeight
        {
            get
            {
                // One pixel taller than the tab minimum height; with the default of 30 this gives
                // 31. It follows any value set on TabMinHeight.
                return RibbonMeasurements.TabMinHeight + 1;
            }
        }

        /// <summary>
        /// Returns the total width in pixels of the drawn window title bar buttons, which typically appear in the upper-right corner of a window.
        /// </summary>
        /// <param name="isGlassActive">Whether glass is active on the window.</param>
        /// <param name="resizeMode">Specifies the behavior of the Maximize and Minimize buttons on a window, as well as determines the presence of a System menu on the window.</param>
        internal static double GetTotalWindowTitleBarButtonWidth(bool isGlassActive, ResizeMode resizeMode)
        {
            // With glass, the width scales with the caption font: for a caption font size of 12,
            // (12 × 7.75 + 10) = 103, halved to 51.5 when the window cannot resize.
            if (isGlassActive)
                return ((RibbonMeasurements.CaptionFontSize * 7.75) + 10) * (resizeMode == ResizeMode.NoResize ? 0.5 : 1);
            else
                return (RibbonMeasurements.RibbonTitleBarButtonWidth * (resizeMode == ResizeMode.NoResize ? 1 : 3));
        }

        /// <summary>
        /// Returns the minimum required height of a tab.
        /// </summary>
        /// <remarks>This field defaults to a value of 30.0.</remarks>
        public static double TabMinHeight
        {
            get
            {
                // Static and settable; ContextualTabGroupLowerBackgroundHeight derives from this
                // value, so changing it changes both.
                return RibbonMeasurements.tabMinHeight;
            }
            set
            {
                RibbonMeasurements.tabMinHeight = value;
            }
        }

        /// <summary>
        /// Returns the font size used for text in user interface elements in a ribbon.
        /// </summary>
        /// <value>The font size, in pseudo pixels (1/96 inches).</value>
        public static double UIFontSize
        {
            get
            {
                // On Vista or later the size is shrunk by one unit measured in the converted
                // scale: for a menu font size of 12, (12 × 0.75 − 1) / 0.75 = 8 / 0.75 ≈ 10.67.
                if (EnvironmentHelper.IsWindowsMinimumRelease(WindowsRelease.WindowsVista))
                    return (((SystemFonts.MenuFontSize * FontConversionMultiplier) - 1) / FontConversionMultiplier);

                // Earlier Windows releases use the system menu font size unchanged.
                return (SystemFonts.MenuFontSize);
            }
        }
    }
}
