using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using PresentationTransitionType = ArcGIS.Core.Internal.CIM.PresentationTransitionType;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using Screen = System.Windows.Forms.Screen;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// The presentations' helpers for the view and its windows: the monitors a presentation is shown on (the presenting
  /// screen and the presenter's), the display's DPI, the parent window, the theme and the current tool, the aspect ratio
  /// presets, a natural sort of names and the default resolution of a video export.
  /// </summary>
  internal static partial class PresentationUtils
  {
    private const string ExploreToolID = "esri_mapping_exploreTool";

    /// <summary>The current tool is the map explore tool (the views navigate rather than edit the page).</summary>
    internal static bool IsMapExploreTool => FrameworkApplication.CurrentTool == ExploreToolID;

    /// <summary>The application shows the dark theme.</summary>
    internal static bool IsDarkModeActive() => FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark;

    /// <summary>The window that holds the element; null where it is in none.</summary>
    internal static Window GetParentWindow(DependencyObject element) => element == null ? null : Window.GetWindow(element);

    #region Aspect ratios

    /// <summary>The aspect ratios a presentation offers (wide screen first).</summary>
    internal static IEnumerable<AspectRatio> AspectRatioPresets { get; } = new List<AspectRatio>
    {
      new AspectRatio(16, 9),
      new AspectRatio(16, 10),
      new AspectRatio(4, 3),
      new AspectRatio(3, 2),
      new AspectRatio(1, 1)
    };

    /// <summary>
    /// The size of a video export at full screen of the aspect ratio: 1080 pixels on the short side, the long side as the
    /// ratio gives it; both even, as video encoders take them.
    /// </summary>
    internal static Point GetDefaultExportResolution(double aspectRatio)
    {
      const double shortSide = 1080;
      if (double.IsNaN(aspectRatio) || aspectRatio <= 0)
        aspectRatio = 16.0 / 9.0;
      return aspectRatio >= 1
        ? new Point(MakeEven(shortSide * aspectRatio), shortSide)
        : new Point(shortSide, MakeEven(shortSide / aspectRatio));
    }

    private static double MakeEven(double value) => Math.Round(value / 2.0) * 2.0;

    #endregion

    #region Sorting

    /// <summary>Sorts the items by their names with the numbers in them compared as numbers ("Map2" before "Map11").</summary>
    internal static List<T> NaturalSort<T>(List<T> items, Func<T, string> nameOf)
    {
      if (items == null)
        return null;
      return items.OrderBy(item => NaturalKey(nameOf(item)), StringComparer.CurrentCultureIgnoreCase).ToList();
    }

    // The numbers of a name padded with zeros to one width, so that the names compare as text.
    private static string NaturalKey(string name) =>
      Regex.Replace(name ?? string.Empty, @"\d+", match => match.Value.PadLeft(20, '0'));

    #endregion

    #region Screens and DPI

    [DllImport("user32.dll")]
    private static extern uint GetDpiForWindow(IntPtr hwnd);

    /// <summary>The display's dots per inch (96 where no display can be asked).</summary>
    internal static double GetDPI()
    {
      try
      {
        using var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
        return graphics.DpiX;
      }
      catch (Exception)
      {
        return 96.0;
      }
    }

    /// <summary>The display's scale over 96 dots per inch.</summary>
    internal static double GetDPIScaling() => GetDPI() / 96.0;

    /// <summary>The scale over 96 dots per inch of the monitor the window is on (the display's where the window gives none).</summary>
    internal static double GetDpiScaleForWindow(IntPtr hwnd)
    {
      try
      {
        uint dpi = hwnd == IntPtr.Zero ? 0 : GetDpiForWindow(hwnd);
        if (dpi > 0)
          return dpi / 96.0;
      }
      catch (Exception)
      {
      }
      return GetDPIScaling();
    }

    /// <summary>A point on the screen in device pixels as device independent units.</summary>
    internal static Point PointFromScreen(Point devicePoint)
    {
      double scale = GetDPIScaling();
      return scale > 0 ? new Point(devicePoint.X / scale, devicePoint.Y / scale) : devicePoint;
    }

    /// <summary>The monitor of the screen, with the display's scale.</summary>
    internal static Monitor CreateMonitor(Screen screen) => screen == null ? null : new Monitor(screen, GetDPIScaling());

    /// <summary>The monitors of all screens, the primary one first.</summary>
    internal static List<Monitor> FindAllScreens() =>
      Screen.AllScreens.OrderByDescending(screen => screen.Primary).Select(CreateMonitor).ToList();

    /// <summary>The screen a presentation is shown on by default: another screen than the primary one where there is one.</summary>
    internal static Monitor FindDefaultPresentingScreen()
    {
      var screens = FindAllScreens();
      return screens.FirstOrDefault(monitor => !monitor.IsPrimary) ?? screens.FirstOrDefault();
    }

    /// <summary>The screen the presenter's window goes on: another screen than the presenting one where there is one, else that one.</summary>
    internal static Monitor FindDefaultPresenterScreen(Monitor presentingScreen)
    {
      var screens = FindAllScreens();
      return screens.FirstOrDefault(monitor => monitor.DeviceName != presentingScreen?.DeviceName && monitor.IsPrimary)
        ?? screens.FirstOrDefault(monitor => monitor.DeviceName != presentingScreen?.DeviceName)
        ?? presentingScreen;
    }

    #endregion
    #region Icons

    // The application's image of the key, where its resources hold one.
    private static ImageSource FindImage(string key) => Application.Current?.TryFindResource(key) as ImageSource;

    /// <summary>The icon of a page of the kind at the size (16 or 32).</summary>
    internal static ImageSource GetPageIcon(PresentationPageType pageType, int size) => pageType switch
    {
      PresentationPageType.Map => FindImage($"Map{size}"),
      PresentationPageType.Image => FindImage($"Picture{size}"),
      PresentationPageType.Video => FindImage($"Video{size}"),
      _ => FindImage($"PresentationPage{size}")
    };

    /// <summary>The icon of a map page of the viewing mode (a map or a scene) at the size.</summary>
    internal static ImageSource GetMapPageIcon(MapViewingMode viewingMode, int size) =>
      viewingMode == MapViewingMode.Map ? FindImage($"Map{size}") : FindImage($"Scene{size}");

    /// <summary>The image of a page transition: its kind, and a swipe's direction.</summary>
    internal static ImageSource GetTransitionImage(TransitionTypeParams transition)
    {
      var type = transition?.TransitionType ?? PresentationTransitionType.None;
      return type == PresentationTransitionType.Swipe
        ? FindImage($"PresentationTransitionSwipe{transition.SwipeDirection}16")
        : FindImage($"PresentationTransition{type}16");
    }

    #endregion

    #region Cameras and extents

    /// <summary>Two cameras of a 2D view show the same: both missing, or the same place (within the spatial reference's tolerance), scale and heading.</summary>
    internal static bool IsEqual2DCamera(CIMViewCamera camera1, CIMViewCamera camera2, SpatialReference sr)
    {
      if (camera1 == null || camera2 == null)
        return camera1 == camera2;
      double tolerance = Tolerance(sr);
      return Math.Abs(camera1.X - camera2.X) <= tolerance && Math.Abs(camera1.Y - camera2.Y) <= tolerance &&
             IsRelativelyEqual(camera1.Scale, camera2.Scale) && Math.Abs(camera1.Heading - camera2.Heading) <= AngleTolerance;
    }

    /// <summary>Two cameras of a 3D view show the same: both missing, or the same place, height and direction (heading, pitch, roll).</summary>
    internal static bool IsEqual3DCamera(CIMViewCamera camera1, CIMViewCamera camera2, SpatialReference sr)
    {
      if (camera1 == null || camera2 == null)
        return camera1 == camera2;
      double tolerance = Tolerance(sr);
      return Math.Abs(camera1.X - camera2.X) <= tolerance && Math.Abs(camera1.Y - camera2.Y) <= tolerance &&
             Math.Abs(camera1.Z - camera2.Z) <= Math.Max(tolerance, sr?.ZTolerance ?? 0) &&
             Math.Abs(camera1.Heading - camera2.Heading) <= AngleTolerance && Math.Abs(camera1.Pitch - camera2.Pitch) <= AngleTolerance &&
             Math.Abs(camera1.Roll - camera2.Roll) <= AngleTolerance;
    }

    private const double AngleTolerance = 1e-6;

    private static double Tolerance(SpatialReference sr) => sr != null && sr.XYTolerance > 0 ? sr.XYTolerance : 1e-9;

    private static bool IsRelativelyEqual(double a, double b) => Math.Abs(a - b) <= 1e-9 * Math.Max(1.0, Math.Max(Math.Abs(a), Math.Abs(b)));

    /// <summary>
    /// The page's area in the view's local coordinates at the aspect ratio: the local extent's centre, as high as the
    /// extent (as wide, where the ratio would make the area wider than the extent).
    /// </summary>
    internal static Rect CalculateZoomExtent(PageCoordinateSystem coordinateSystem, double aspectRatio)
    {
      if (coordinateSystem == null)
        return Rect.Empty;
      WKSEnvelope extent = coordinateSystem.LocalExtent;
      double extentWidth = extent.XMax - extent.XMin, extentHeight = extent.YMax - extent.YMin;
      if (double.IsNaN(aspectRatio) || aspectRatio <= 0)
        aspectRatio = extentHeight > 0 ? extentWidth / extentHeight : 1.0;
      double height = extentHeight, width = height * aspectRatio;
      if (width > extentWidth)
      {
        width = extentWidth;
        height = width / aspectRatio;
      }
      double centerX = (extent.XMin + extent.XMax) / 2.0, centerY = (extent.YMin + extent.YMax) / 2.0;
      return new Rect(centerX - width / 2.0, centerY - height / 2.0, width, height);
    }

    #endregion

    /// <summary>The element states of the presentation view's pane, as a layout pane sets them for its selection.</summary>
    internal static void SetElementState(ViewerPaneViewModel pane) => ElementUtil.SetElementState(pane);
  }
}
