using System;

namespace ArcGIS.Desktop.Internal.MotionImagery.FeedManager {
  /// <summary>
  /// Rules for the source of a live feed as the user types it.
  /// </summary>
  internal static class Feed {
    /// <summary>
    /// Trims the source and takes any user name and password out of it (the player asks for them
    /// when it connects). False when the source is no absolute URI. isAnonymousConnection is true
    /// when the source carried no user information.
    /// </summary>
    internal static bool TrySanitizeSource(ref string source, out bool isAnonymousConnection) {
      isAnonymousConnection = true;
      if (string.IsNullOrWhiteSpace(source) ||
          !Uri.TryCreate(source.Trim(), UriKind.Absolute, out var uri)) {
        return false;
      }
      if (!string.IsNullOrEmpty(uri.UserInfo)) {
        isAnonymousConnection = false;
        source = uri.GetComponents(UriComponents.AbsoluteUri & ~UriComponents.UserInfo, UriFormat.UriEscaped);
      }
      else {
        source = source.Trim();
      }
      return true;
    }
  }
}
