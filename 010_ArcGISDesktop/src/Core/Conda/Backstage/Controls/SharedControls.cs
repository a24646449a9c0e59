using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;

namespace ArcGIS.Desktop.Core.Conda.Backstage.Controls
{
  /// <summary>
  /// What the package manager's tabs share: their links open in the browser.
  /// </summary>
  internal static class SharedControls
  {
    internal static void Hyperlink_Click(object sender, RoutedEventArgs e)
    {
      if (sender is Hyperlink link && link.NavigateUri != null)
        Process.Start(new ProcessStartInfo(link.NavigateUri.AbsoluteUri) { UseShellExecute = true });
    }
  }
}
