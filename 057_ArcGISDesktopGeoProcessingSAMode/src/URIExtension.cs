using System;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The URI test that SAModelsUtil's model load calls (ArcGIS.Desktop.Core.URIExtension.IsFile, which no part holds): a
  /// workspace given by a file path opens as a file geodatabase, any other goes through the environment path check.
  /// </summary>
  internal static class URIExtension
  {
    /// <summary>Whether the URI is an absolute file URI (a local or network path).</summary>
    internal static bool IsFile(this Uri uri) => uri != null && uri.IsAbsoluteUri && uri.IsFile;
  }
}
