/*
 * Application and session events: the values run from 0 to 6, then Session_Closing jumps to 9 and
 * the members after it follow as 10 to 14.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Georeference
{
  internal enum ArcGISEvent
  {
    Map_Closing,
    Map_Closed,
    Map_Removed,
    Layer_Removed,
    Layer_Removeing,
    Project_Closing,
    Selection_Changed,
    Session_Closing = 9,
    SketchCompleted,
    SketchCancelled,
    SketchUpdated,
    ActiveMapViewChanged,
    Layer_Changed,
  }
}
