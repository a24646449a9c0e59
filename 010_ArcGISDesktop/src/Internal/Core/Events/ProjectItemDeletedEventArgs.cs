/*
 * Holds the project item that was deleted, for event subscribers.
 */
namespace ArcGIS.Desktop.Internal.Core.Events
{
  public class ProjectItemDeletedEventArgs
  {
    public ArcGIS.Desktop.Core.Item Item  {get; set;}
  }
}
