using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Compares portal URLs the way the portal objects are matched: host, path and query without
  /// regard to case or to a trailing slash; scheme and port are ignored.
  /// </summary>
  internal class UriComparer : IEqualityComparer<string>
  {
    private const UriComponents Parts = UriComponents.Host | UriComponents.Path | UriComponents.Query;

    public bool Equals(string x, string y)
    {
      if (x == null || y == null)
        return x == y;
      return string.Equals(Key(x), Key(y), StringComparison.OrdinalIgnoreCase);
    }

    public int GetHashCode(string obj) => obj == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Key(obj));

    private static string Key(string url)
    {
      if (Uri.TryCreate(url.Trim(), UriKind.Absolute, out var uri))
        return uri.GetComponents(Parts, UriFormat.SafeUnescaped).TrimEnd('/');
      return url.Trim().TrimEnd('/');
    }
  }
}
