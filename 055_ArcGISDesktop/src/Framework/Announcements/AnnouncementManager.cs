using System.Threading.Tasks;

namespace ArcGIS.Desktop.Framework.Announcements
{
  /// <summary>
  /// Shows the announcements of the program's publisher once the application is ready. The
  /// program ships no source of announcements (and of updates), so there is none to show.
  /// </summary>
  internal sealed class AnnouncementManager
  {
    internal Task CheckForAnnouncementsAsync(ArcGIS.Desktop.Framework.FrameworkApplication.UpdateStatus updateStatus) => Task.CompletedTask;
  }
}
