using System.Windows.Input;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A notification of the link charts whose message may hold links: the command that a link runs
  /// with the link's data, and the category that keeps one notification of each kind shown.
  /// </summary>
  internal class LinkNotification : Notification
  {
    public LinkNotificationMessageCategory MessageCategory { get; set; }

    public ICommand LinkCommand { get; set; }
  }

  /// <summary>
  /// What a link chart notification tells of: the requirements of the chronological layout that the
  /// link chart's data does not meet.
  /// </summary>
  internal enum LinkNotificationMessageCategory
  {
    ChronologicalLayoutRequirementsTimeNotConfigured,
    ChronologicalLayoutRequirementsTimeHasWrongDataType,
    ChronologicalLayoutRequirementsRelationshipEntityEventsMismatch,
  }
}
