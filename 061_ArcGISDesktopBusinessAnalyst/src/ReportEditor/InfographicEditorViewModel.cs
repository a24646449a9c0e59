using System;
using System.IO;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportEditor
{
  /// <summary>
  /// The infographic editor: a local web app that a pane shows.
  /// </summary>
  internal class InfographicEditorViewModel
  {
    /// <summary>
    /// The editor's web app, beside this assembly.
    /// </summary>
    public static string WebAppPath => Path.Combine(Path.GetDirectoryName(typeof(InfographicEditorViewModel).Assembly.Location) ?? string.Empty, "InfographicEditor", "index.html");

    /// <summary>
    /// The editor's pane (its view with the browser that serves WebAppPath) is not in this tree yet.
    /// </summary>
    public static void CreateInfographicEditorPane(bool isNew)
    {
      throw new NotSupportedException("No infographic editor pane");
    }
  }
}
