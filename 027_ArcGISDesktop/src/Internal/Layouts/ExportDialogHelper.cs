using System;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>The progress dialog of an export run in the foreground (the "Main" run mode).</summary>
  internal static class ExportDialogHelper
  {
    /// <summary>
    /// Runs the export on the calling (main) thread while a progress dialog shows the message; its cancel button
    /// calls <paramref name="cancel"/>. The dialog has no title line: the title is not shown.
    /// </summary>
    public static void ShowExportDialog(string title, string message, string cancelMessage, Action doExport, Action cancel)
    {
      if (doExport == null)
        return;
      using var dialog = new ProgressDialog(message, cancel == null ? string.Empty : cancelMessage, 0, false);
      var progressorSource = new CancelableProgressorSource(dialog);
      using var registration = progressorSource.CancellationTokenSource.Token.Register(() => cancel?.Invoke());
      dialog.Show();
      try
      {
        doExport();
      }
      finally
      {
        dialog.Hide();
      }
    }
  }
}
