/*
 * Numbered stereo view hints; Unknown (0) is the default, and enabled/disabled states come in
 * pairs.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum StereoViewHint
  {
    Unknown = 0,
    CursorPosition = 1,
    Separation = 2,
    FeatureLayersEnabled = 3,
    FeatureLayersDisabled = 4,
    FixedCursorEnabled = 5,
    FixedCursorDisabled = 6,
    ModelChangeStarted = 7,
    ModelChangeFinished = 8
  }
}
