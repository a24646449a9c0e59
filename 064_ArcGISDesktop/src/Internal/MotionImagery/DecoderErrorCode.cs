namespace ArcGIS.Desktop.Internal.MotionImagery
{
  /// <summary>
  /// The decoder's error code that the engine hands to IStateReceiver.DisplayError. The engine
  /// defines its values; no file names one, so none is declared here.
  /// </summary>
  public enum DecoderErrorCode
  {
  }
}
