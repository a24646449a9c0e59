using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>A warning the application shows as a notification: its title and message.</summary>
  internal sealed class WarningToastMessage : Notification
  {
    internal WarningToastMessage(string title, string message)
      : base(NotificationLevel.Application, NotificationType.Warning)
    {
      Title = title;
      Message = message;
    }
  }
}
