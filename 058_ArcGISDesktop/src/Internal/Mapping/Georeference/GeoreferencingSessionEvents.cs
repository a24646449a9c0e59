/*
 * Georeferencing session events: sketch updated, sketch finished, session closing and session
 * reset.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Georeference
{
  public enum GeoreferencingSessionEvents
  {
    SessionSketchUpdatedEvent,
    SessionSketchFinishedEvent,
    SessionClosingEvent,
    SessionResetEvent
  }
}
