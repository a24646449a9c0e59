using System;
using System.Diagnostics;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>Opens the link of a grid cell (a property value or a hyperlink text) in its shell handler.</summary>
  internal static class HyperlinkHelper
  {
    /// <summary>
    /// Opens the link; its callers pass links they have found navigatable. A link that can't be
    /// opened does nothing beyond what the shell's error dialog shows.
    /// </summary>
    internal static void OnNavigate(Uri uri)
    {
      if (uri == null)
        return;
      try
      {
        Process.Start(new ProcessStartInfo(uri.IsFile ? uri.LocalPath : uri.AbsoluteUri) { ErrorDialog = true, UseShellExecute = true });
      }
      catch (Exception)
      {
      }
    }
  }
}
