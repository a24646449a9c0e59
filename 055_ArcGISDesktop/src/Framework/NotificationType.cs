namespace ArcGIS.Desktop.Framework
{
  /// <summary>The kind of a notification, which sets its icon.</summary>
  public enum NotificationType
  {
    Default,
    Information,
    Warning,
    Error,
    Success,
    /// <summary>The same as Default.</summary>
    Normal = Default,
    /// <summary>The same as Information.</summary>
    Info = Information,
  }
}
