using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Framework.Metro
{
  /// <summary>
  /// The base of the application's windows and dialogs. A dialog shown through ShowDialogEx is
  /// owned by the application's active window, so it stays in front of it and centers on it.
  /// </summary>
  public class MetroWindow : Window
  {
    public MetroWindow()
    {
      ShowInTaskbar = false;
    }

    /// <summary>
    /// Shows the window as a dialog. When it has no owner the application's active window (else
    /// its main window) owns it. Returns the dialog's result.
    /// </summary>
    public static bool? ShowDialogEx(Window window)
    {
      if (window.Owner == null)
      {
        Application application = Application.Current;
        Window owner = application?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && w != window)
          ?? application?.MainWindow;
        if (owner != null && owner != window && owner.IsVisible)
        {
          window.Owner = owner;
          if (window.WindowStartupLocation == WindowStartupLocation.Manual)
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
      }
      return window.ShowDialog();
    }
  }
}
