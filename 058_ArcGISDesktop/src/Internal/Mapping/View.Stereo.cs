using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public abstract partial class View
  {
    /// <summary>Sets the stereo cursor of the viewer: its shape (a cursor handle or a resource), size and colour (CIM XML).</summary>
    public void SetStereoCursor(IntPtr hCursor, string resourceURL, double size, string cimColorXml) => _viewer?.SetStereoCursor(hCursor, resourceURL, size, cimColorXml);

    /// <summary>Sets how fast the stereo cursor moves in Z: the default step or a custom one, and its acceleration and deceleration.</summary>
    public void SetStereoCursorZSensitivity(bool useDefault, double customZDelta, double accelFactor, double decelFactor) =>
      _viewer?.SetStereoCursorZSensitivity(useDefault, customZDelta, accelFactor, decelFactor);
  }
}
