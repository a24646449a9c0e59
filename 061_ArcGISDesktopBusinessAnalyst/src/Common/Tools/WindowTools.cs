using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Tools
{
  /// <summary>
  /// Owner lookups for the part's dialogs.
  /// </summary>
  internal static class WindowTools
  {
    /// <summary>
    /// The application's active window, or its main window when none is active.
    /// </summary>
    public static Window GetActiveWindow()
    {
      var app = Application.Current;
      return app?.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive) ?? app?.MainWindow;
    }

    /// <summary>
    /// Owns the dialog by the active window, so it opens over the program and closes with it.
    /// </summary>
    public static void SetOwnerByDefault(Window window)
    {
      var owner = GetActiveWindow();
      if (owner != null && owner != window)
      {
        window.Owner = owner;
      }
    }
  }
}
