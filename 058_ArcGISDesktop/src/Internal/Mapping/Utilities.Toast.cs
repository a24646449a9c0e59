using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class Utilities
  {
    /// <summary>Shows the message as a notification of the application, its title naming the source (an animation's name, say).</summary>
    internal static void NotifyWithToast(string source, string title, string message, string details)
    {
      FrameworkApplication.AddNotification(new Notification
      {
        Title = string.IsNullOrEmpty(source) ? title : $"{title} ({source})",
        Message = string.IsNullOrEmpty(details) || details == message ? message : $"{message}\n{details}",
      });
    }
  }
}
