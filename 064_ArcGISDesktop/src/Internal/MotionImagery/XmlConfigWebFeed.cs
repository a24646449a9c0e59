using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
  /// <summary>
  /// Imported COM interface deriving from IUnknown only, so member order sets the vtable slots;
  /// reordering or inserting members misroutes native calls.
  /// </summary>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [Guid("D7037970-F736-40BA-9BC2-4116E5635F93")]
  internal interface IVideoSearchService
  {
    /// <summary>
    /// I1 marshals the flag as one byte instead of the four-byte Win32 BOOL. Getter and setter must
    /// both keep it to match the native property.
    /// </summary>
    bool SearchByExtent { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

    DesktopService.WKSPoint ExtentUpperLeft { get; set; }

    DesktopService.WKSPoint ExtentLowerRight { get; set; }

    bool SearchByDate { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

    long StartDate { get; set; }

    long EndDate { get; set; }

    /// <summary>
    /// The feature argument is a raw native pointer passed through unchanged. Search returns void,
    /// so outcomes reach the caller through receiver.
    /// </summary>
    void Search(string[] filenames, string videoSearchGDB, IntPtr feature, IVideoSearchResultReceiver receiver);

    void Cancel();
  }

  public enum ImageExportFormat
  {
    NITF,
    JPEG,
    PNG,
    TIFF
  }

  public enum NorthArrowMode
  {
    Off,
    Ground,
    Azimuth,
  }

  public enum VMTIVideoDisplayAttribute
  {
    None,
    Centroid,
    BoundingBox
  }

  /// <summary>
  /// Exposed to COM, so the order of the three 64-bit fields fixes the layout.
  /// </summary>
  [ComVisible(true)]
  public struct TimeInfo
  {
    public long ElapsedTime;
    public long StartTime;
    public long EndTime;
  }

  public enum PlaybackState
  {
    /// <summary>
    /// Values run 0, 1, 2 for PLAYING, PAUSED and STOPPED.
    /// </summary>
    PLAYING = 0,
    PAUSED = PLAYING + 1,
    STOPPED = PAUSED + 1
  }

  /// <summary>
  /// Defines filter values that control which program information is provided to the client.
  /// </summary>
  public enum ProgramInfoFilter
  {
    ALL,
    TOC
  };

  /// <summary>
  /// Defines the type of pulse being reported to the client or player.
  /// </summary>
  public enum PulseType
  {
    Data,
    Time,
    None
  };

  /// <summary>
  /// Defines the method to use to seek to a new frame/time.
  /// </summary>
  public enum SeekType
  {
    /// <summary>Seek to a new time by navigating source video frames.</summary>
    Time,

    /// <summary>Seek to a new time with precision by generating a MISBs PTS key.</summary>
    PreciseTime,

    /// <summary>Seek to a new time by simply seeking to its corresponding frame.</summary>
    Frame
  }

  /// <summary>
  /// Determines how to orient the sensor window on the map.
  /// </summary>
  public enum SensorOrientationMode
  {
    /// <summary>Do not orient the sensor. Use default native orientation.</summary>
    None,

    /// <summary>Orient the sensor using the heading and pitch of the platform.</summary>
    HeadingAndPitch,

    /// <summary>Orient the sensor using the target that is located at the center of the frame.</summary>
    FrameCenter,

    /// <summary>Orient the sensor as it is pointing forwards.</summary>
    SensorPointsForward,

    /// <summary>Orient the sensor as it is pointing backwards.</summary>
    SensorPointsBackwards
  }

  public enum StreamState
  {
    NONE,
    LOADING,
    LOADED,
    UNLOADED,
    ERRORED,
    ENDED,
    ABORTED,
    RECONNECTING,
    RECONNECTED
  };

  public enum SyncVideosOn
  {
    MediaTime,
    MetadataTime,
    ElapsedTime,
  }

  public enum MotionImageryEnvelope
  {
    /// <summary>
    /// Each member is a distinct bit, so envelopes combine with OR.
    /// </summary>
    Frame = (1 << 0),
    Platform = (1 << 1),
    Scene = (1 << 2),
    /// <summary>
    /// All is 3 (Frame 1 | Platform 2); Scene (4) is not part of it.
    /// </summary>
    All = Frame | Platform,
  }

  public enum MotionImageryProductType
  {
    /// <summary>
    /// Explicit numbers keep each product type's value fixed even if members are reordered.
    /// </summary>
    Bookmark = 0,
    Frame = 1,
    PowerPoint = 2,
    MetadataCSV = 3,
    Frames = 4,
    Segment = 5,
    Segments = 6,
    Recording = 7,
  }

  public enum TextExportFormat
  {
    JSON,
    CSV
  }

  public enum UnitType
  {
    None,
    DateTime,
    Seconds,
    Microseconds,
    Meters,
    Kilometers,
    Degrees
  }

  public enum UpdateMapPropertiesHint
  {
    /// <summary>
    /// Hints are powers of two so several can be OR-ed into one value. For example, 2 | 4 = 6 means
    /// spatial reference and elevation surfaces both changed.
    /// </summary>
    None = 0,
    MapViewerInitialized = 1,
    MapSpatialReferenceChanged = 2,
    MapElevationSurfacesChanged = 4,
    VideoNameChanged = 8,
    VideoColorChanged = 16,
    VideoGraphicVisibilityChanged = 32
  }

  public enum ZReference
  {
    HAE,
    MSL,
    HAT,
    None
  }

  /// <summary>
  /// Exposed to COM: field order fixes the layout, and IsPrecisionTimeStampValid takes one byte.
  /// </summary>
  [ComVisible(true)]
  public struct PrincipalStreamInfo
  {
    public int Index;

    public int Validity;

    public ulong PrecisionTimeStamp;

    [MarshalAs(UnmanagedType.I1)]
    public bool IsPrecisionTimeStampValid;
  }

  public enum PixelFormat
  {
    /// <summary>
    /// NONE is -1, so BGR24 starts at 0 and YUV420 ends at 6.
    /// </summary>
    NONE = -1,
    BGR24 = -1 + 1,
    RGB24 = BGR24 + 1,
    ARGB = RGB24 + 1,
    RGBA = ARGB + 1,
    ABGR = RGBA + 1,
    BGRA = ABGR + 1,
    YUV420 = BGRA + 1
  };

  /// <summary>
  /// Field order is the marshalled layout. Strings travel as BSTRs, floats as 4-byte R4 and flags
  /// as one-byte bools.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct ObjectTrackerParams
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string Name;

    [MarshalAs(UnmanagedType.BStr)]
    public string Path;

    public int MinimumObjectSize;

    [MarshalAs(UnmanagedType.I1)]
    public bool IsDetectLostTracksEnabled;

    public int DetectLostTracksInterval;

    [MarshalAs(UnmanagedType.I1)]
    public bool IsRecoverLostTracksEnabled;

    [MarshalAs(UnmanagedType.R4)]
    public float RecoverLostTracksConfidenceThreshold;

    [MarshalAs(UnmanagedType.R4)]
    public float RecoverLostTracksOverlapThreshold;

    public int RecoverLostTracksMaximumSearchInterval;

    public int RecoverLostTracksStatusQueueSize;

    [MarshalAs(UnmanagedType.BStr)]
    public string AutomaticDetectionModelPath;

    public int AutomaticDetectionInterval;

    [MarshalAs(UnmanagedType.R4)]
    public float AutomaticDetectionConfidenceThreshold;

    [MarshalAs(UnmanagedType.BStr)]
    public string ModelParameters;
  }
}
