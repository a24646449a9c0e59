using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class Utilities
  {
    /// <summary>The window a dialog opened now is owned by: the application's active window, else its main window.</summary>
    public static Window FindActiveWindowForDialogOwner()
    {
      var application = Application.Current;
      if (application == null)
        return null;
      return application.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive) ?? application.MainWindow;
    }

    /// <summary>The "drawing paused" text laid over a view whose drawing is paused (a full screen window's overlay).</summary>
    public static UIElement CreatePauseDrawingText() => new TextBlock
    {
      Text = Properties.Resources.DrawingPaused,
      Foreground = Brushes.White,
      Background = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)),
      Padding = new Thickness(8, 4, 8, 4),
      HorizontalAlignment = HorizontalAlignment.Center,
      VerticalAlignment = VerticalAlignment.Top,
      IsHitTestVisible = false
    };
  }
}
