using System.Globalization;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Framework.Ribbon;

namespace ArcGIS.Desktop.Framework
{
  public partial class FrameworkWindow
  {
    /// <summary>The window's handling of its ribbon tabs.</summary>
    public TabManager TabManager { get; } = new TabManager();

    /// <summary>
    /// True when the window is narrower than its title and the title bar's controls need: the
    /// controls then hide their captions.
    /// </summary>
    public bool IsTitleCramped
    {
      get
      {
        if (!(TitleBarControls is UIElement controls))
          return false;
        controls.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        var title = new FormattedText(Title ?? string.Empty, CultureInfo.CurrentUICulture, FlowDirection,
          new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);
        return title.WidthIncludingTrailingWhitespace + controls.DesiredSize.Width > ActualWidth;
      }
    }
  }
}
