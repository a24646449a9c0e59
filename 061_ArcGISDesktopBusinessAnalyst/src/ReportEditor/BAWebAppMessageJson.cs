using System.Collections.Generic;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportEditor
{
  /// <summary>
  /// A message of the editor's web app to the part: its content by name.
  /// </summary>
  internal class BAWebAppMessageJson
  {
    public Dictionary<string, object> content { get; set; }
  }
}
