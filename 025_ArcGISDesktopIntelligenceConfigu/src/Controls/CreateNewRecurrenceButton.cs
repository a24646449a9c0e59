/*
 * Broadcasts a ScheduleEvent asking subscribers to start a new recurrence.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Configuration.Events;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
  /// <summary>
  /// Add new Recurrence
  /// </summary>
  internal class CreateNewRecurrenceButton : Button
  {
    protected override void OnClick()
    {
      // The first and third arguments are null, so subscribers get only the event type.
      ScheduleEvent.Publish(new ScheduleEventArgs(null, ScheduleEventType.CreateNewRecurrence, null));
    }
  }
}
