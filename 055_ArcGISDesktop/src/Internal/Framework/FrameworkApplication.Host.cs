using System.Runtime.InteropServices;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>The model's access to the running application object's settings and to the native viewers.</summary>
  public static partial class FrameworkApplication
  {
    /// <summary>
    /// Takes the element out of its logical parent (a popup, decorator, content control, panel or
    /// items control), so that another parent can take it; an element without a parent stays as it is.
    /// </summary>
    public static void DisconnectChild(object child)
    {
      if (child is not System.Windows.FrameworkElement element)
        return;
      switch (element.Parent)
      {
        case System.Windows.Controls.Primitives.Popup popup: popup.Child = null; break;
        case System.Windows.Controls.Decorator decorator: decorator.Child = null; break;
        case System.Windows.Controls.ContentControl content: content.Content = null; break;
        case System.Windows.Controls.Panel panel: panel.Children.Remove(element); break;
        case System.Windows.Controls.ItemsControl items: items.Items.Remove(element); break;
      }
    }

    /// <summary>The running application object (null before it is made).</summary>
    internal static ArcGIS.Desktop.Framework.FrameworkApplication ProCurrent => ArcGIS.Desktop.Framework.FrameworkApplication.ProCurrent;

    /// <summary>The framework's registry settings (the application object's).</summary>

    internal static RegistrySettings RegSettings => ArcGIS.Desktop.Framework.FrameworkApplication.RegSettings;

    [DllImport("GraphicsDisplayInteraction.dll", EntryPoint = "WaitForViewersToClose")]
    private static extern int WaitForViewersToCloseNative(int timeoutMilliseconds);

    /// <summary>Waits for the map viewers to close; 258 (WAIT_TIMEOUT) when they did not in time.</summary>
    internal static int WaitForViewersToClose(int timeoutMilliseconds) => WaitForViewersToCloseNative(timeoutMilliseconds);

    [DllImport("DADFLib.dll", CharSet = CharSet.Unicode, EntryPoint = "SetCrashDumpComment")]
    private static extern void SetCrashDumpCommentNative(string key, string comment);

    /// <summary>Adds a note (key and text) to the crash report that the engine writes if the application fails.</summary>
    public static void SetCrashDumpComment(string key, string comment) => SetCrashDumpCommentNative(key, comment);
  }
}
