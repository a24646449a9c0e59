/*
 * Holds one tracked target's ID, confidence level, source text and tracking status as bindable
 * properties. Every setter goes through the inherited SetProperty, so views bound to these
 * properties are told when a value changes.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.Internal.MotionImagery.ObjectTracking
{
  internal class VideoObjectTrackerTarget : PropertyChangedBase
  {
    private int _id;
    private int _confidenceLevel;
    /// <summary>
    /// Source starts as an empty string, not null, so it has a value before it is first set.
    /// </summary>
    private string _source = string.Empty;
    private VideoObjectTrackerStatus _status;

    public int ID
    {
      get { return _id; }
      set
      {
        SetProperty(ref _id, value, () => ID);
      }
    }

    public int ConfidenceLevel
    {
      get { return _confidenceLevel; }
      set
      {
        SetProperty(ref _confidenceLevel, value, () => ConfidenceLevel);
      }
    }

    public string Source
    {
      get { return _source; }
      set
      {
        SetProperty(ref _source, value, () => Source);
      }
    }

    public VideoObjectTrackerStatus Status
    {
      get { return _status; }
      set
      {
        SetProperty(ref _status, value, () => Status);
      }
    }
  }
}
