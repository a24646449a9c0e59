using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.MotionImagery.ObjectTracking
{
  /// <summary>
  /// One tracked object as the native tracker and VideoObjectTracker exchange it: its id, its box in
  /// frame pixels (top left corner, width, height), how sure the tracker is (0 to 100) and its state.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  internal struct TrackerObject
  {
    public int Uid;
    public int TopX;
    public int TopY;
    public int Width;
    public int Height;
    public int ConfidenceLevel;
    public VideoObjectTrackerStatus State;
  }

  /// <summary>
  /// The tool the user acts with on the video while tracking.
  /// </summary>
  internal enum VideoObjectTrackerToolType
  {
    None,
    Add,
    Move,
    Remove,
    Select
  }

  /// <summary>
  /// Native deep learning tracker of a video player: objects are added, moved, selected and removed
  /// by their TrackerObject (count gives how many of the array count).
  /// </summary>
  [ComImport]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  [Guid("CF2C6D8C-F817-4E6E-9C38-D47F927C7A4C")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IVideoObjectTracker
  {
    void AddTrackerObjects(TrackerObject[] trackerObjects, int count);

    void MoveTrackerObject(TrackerObject trackerObject);

    void SelectTrackerObject(TrackerObject trackerObject);

    void RemoveTrackerObjects(TrackerObject[] trackerObjects, int count);
  }

  /// <summary>
  /// Called by the native tracker with the objects of each tracked frame.
  /// </summary>
  internal interface IObjectTrackerReceiver
  {
    void UpdateTrackerObjects(TrackerObject[] trackerObjectArray, int sz);
  }

  /// <summary>
  /// The video player's deep learning tracking (the model's settings in DeepLearningModelInfo),
  /// asked of the native player beside IVideoPlayer.
  /// </summary>
  [ComImport]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  [Guid("27B6D297-703E-4DCF-B709-F9B49ED7C66A")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IVideoObjectTracking
  {
    /// <summary>Null when the model can't be initialized; errorMessage then says why.</summary>
    IVideoObjectTracker EnableObjectTracking(DeepLearningModelInfo info, IObjectTrackerReceiver receiver, out string errorMessage);
  }

  internal static class VideoPlayerObjectTrackingExtensions
  {
    /// <summary>
    /// Starts deep learning tracking on the player; null (with the reason) when the player offers
    /// none.
    /// </summary>
    internal static IVideoObjectTracker EnableObjectTracking(this IVideoPlayer player, DeepLearningModelInfo info, IObjectTrackerReceiver receiver, out string errorMessage)
    {
      if (player is IVideoObjectTracking tracking)
        return tracking.EnableObjectTracking(info, receiver, out errorMessage);
      errorMessage = "The player does not support object tracking.";
      return null;
    }
  }
}
