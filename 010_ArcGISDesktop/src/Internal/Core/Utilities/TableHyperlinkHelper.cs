using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core.Utilities
{
  /// <summary>
  /// Whether a hyperlink of a table, popup or layout may be opened, by the security options: a link's
  /// scheme must be among the allowed schemes; a file's extension among the allowed file types (when
  /// asked), a folder only where folders are allowed. Without the options nothing is allowed.
  /// </summary>
  public static class TableHyperlinkHelper
  {
    private static IInternalHyperlinkAccess Access =>
      (FrameworkApplication.FindModule("esri_editing_EditingModule") as IInternalEditingModule)?.HyperlinkAccess;

    /// <summary>The allowed schemes, lower case ("https").</summary>
    public static ICollection<string> SupportedSchemes =>
      ToSet(Access is { AreUriSchemesSupported: true } a ? a.UriSchemesList : null, s => s.TrimEnd(':'));

    /// <summary>The allowed file extensions, lower case with their dot (".pdf").</summary>
    public static ICollection<string> SupportedExtentions =>
      ToSet(Access is { AreUriFilesSupported: true } a ? a.UriFilesList : null, s => "." + s.TrimStart('*').TrimStart('.'));

    public static bool IsSafeUri(Uri uri, bool checkSafeFile)
    {
      if (uri == null || !uri.IsAbsoluteUri)
        return false;
      if (!uri.IsFile)
        return SupportedSchemes.Contains(uri.Scheme.ToLowerInvariant());
      if (Directory.Exists(uri.LocalPath))
        return Access?.AreUriFoldersSupported == true;
      return !checkSafeFile || SupportedExtentions.Contains(Path.GetExtension(uri.LocalPath).ToLowerInvariant());
    }

    private static HashSet<string> ToSet(string list, Func<string, string> normalize) =>
      new HashSet<string>((list ?? "").Split(new[] { ';', ',', ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries)
        .Select(s => normalize(s.Trim().ToLowerInvariant())));
  }
}
