using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>Reads the web addresses that pop-ups hold, which may carry encoded fields such as "{FIELD}".</summary>
  internal static class PopupUri
  {
    /// <summary>
    /// Splits an address into its scheme and host ("https://{HOST}") and the rest ("/path?query"); null for an empty address.
    /// </summary>
    public static Tuple<string, string> SplitUriString(string url)
    {
      if (string.IsNullOrEmpty(url))
        return null;
      int schemeEnd = url.IndexOf("://", StringComparison.Ordinal);
      int start = schemeEnd >= 0 ? schemeEnd + 3 : url.IndexOf(':') + 1;
      int end = url.IndexOfAny(new[] { '/', '?', '#' }, start);
      return end < 0 ? Tuple.Create(url, string.Empty) : Tuple.Create(url.Substring(0, end), url.Substring(end));
    }

    /// <summary>
    /// The absolute address of the text, or null when it is none. When the text holds encoded fields that are to stay,
    /// their braces are escaped, and a text that starts with one (its address is a field's value) takes the encoded field
    /// scheme that pop-ups accept.
    /// </summary>
    public static Uri SafeCreate(string url, bool keepEncodedFields)
    {
      if (string.IsNullOrWhiteSpace(url))
        return null;
      url = url.Trim();
      if (keepEncodedFields)
      {
        url = url.StartsWith("{", StringComparison.Ordinal)
          ? PopupUtilities.EncodedFieldScheme + ":" + Uri.EscapeDataString(url)
          : url.Replace("{", "%7B").Replace("}", "%7D");
      }
      return Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri : null;
    }
  }
}
