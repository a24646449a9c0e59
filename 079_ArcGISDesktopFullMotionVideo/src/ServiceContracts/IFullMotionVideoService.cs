/*
 * Declares COM interop for a native engine. IFullMotionVideoService is an IUnknown-based
 * interface. IFullMotionVideoSync and IVideoObjectTrackerSync are supplied by the caller, through
 * GetFrameList or the AsyncTrackerUpdateCB field, so the engine can call back. The structs cross
 * the boundary by value with default sequential layout, so field order, field types and the U1 or
 * BStr attributes must match what the native side reads. The methods fall into groups: map and
 * video overlay graphics, camera transform handles, video search, and the object tracker.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.FullMotionVideo.ServiceContracts
{
  #region interfaces

  /// <summary>
  /// The native FMV engine service.
  /// </summary>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("8cab65fb-2b55-4ea7-9ec9-b9e1941bf5e0")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IFullMotionVideoService
  {
    /// <summary>
    /// The three arrays travel as SAFEARRAYs (VT_I4 for GraphicType, VT_BSTR for strings), while
    /// the geometries go as a raw pointer; the returned long IDs are what the update and remove
    /// calls take as overlayIDs.
    /// </summary>
    long[] AddGraphicsToMapOverlay([In] int viewerID, [In] int projectID, [In] int mapID, [In] int videoID,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] GraphicType[] gTypes,
      [In] IntPtr hGeometries,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] colorXMLs,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] labels);

    void UpdateGraphicsOnMapOverlay([In] int viewerID, [In] int projectID, [In] int mapID, [In] int videoID,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] GraphicType[] gTypes,
      [In] IntPtr hGeometries,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] colorXMLs,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] labels,
      [In] long[] overlayIDs);

    /// <summary>
    /// Removal needs only the viewer and the overlay IDs, not the project, map or video.
    /// </summary>
    void RemoveGraphicsFromMapOverlay([In] int viewerID, [In] long[] overlayIDs);

    /// <summary>
    /// The int result and the ref featureID both come back from the native side; featureID is read
    /// before the call as well.
    /// </summary>
    int ConvertGraphicsToFeatures(FeatureClassParams @params, string[] mdFields, object[] mdValues, IntPtr hGeometries, ref int featureID);

    /// <summary>
    /// hTransform is a long handle of the kind CreateTransform returns, and hBuffer is a raw
    /// pointer passed unchanged.
    /// </summary>
    void UpdateGraphicsOnVideoOverlay([In] int projectID, [In] int mapID, [In] int videoID, [In] long hTransform,
      [In] VideoViewParams vvParams,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] GraphicType[] gTypes,
      [In] IntPtr hGeometries,
      [In] IntPtr hBuffer,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] colorXMLs,
      [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] labels);

    void UpdateFeatureGraphicsVideoOverlay([In] int projectID, [In] int mapID, [In] long hCameraTransform, [In] VideoViewParams vvParams, [In] IntPtr hBuffer);

    void UpdateSketchGraphicsVideoOverlay([In] long hCameraTransform, [In] string symbolXML, [In] VideoViewParams vvParams, [In] WKSPoint cursorPt, [In] IntPtr hGeometries, [In] IntPtr hBuffer);

    string[] GetIndicatorsXMLs(int projectID, int videoID);

    void PutIndicatorsXML(int projectID, int videoID, ProductType type, string indicatorsXML);

    void CameraTransformImage([In] string imagePath, [In] long cameraTransformHandle);

    /// <summary>
    /// CreateTransform yields a long handle of the kind UpdateTransform, ResetTransform and
    /// DestroyTransform take.
    /// </summary>
    long CreateTransform();

    void DestroyTransform(long hTransform);

    /// <summary>
    /// Besides applying the params, the call returns the undulation through an out parameter.
    /// </summary>
    void UpdateTransform(long hTransform, CameraTransformParams @params, out double undulation);

    void ResetTransform(long hTransform);

    void PrepareTerrain(long handle, string xml);

    /// <summary>
    /// The array is passed by ref, so the callee may replace it; read the results from the variable
    /// after the call, not from a saved reference to the old array.
    /// </summary>
    void Transform3D(long handle, esriTransformDirection direction, ref double[] longitudeLatitudeElevation);

    /// <summary>
    /// Both points are in/out, so the values passed in are also overwritten with the results.
    /// </summary>
    void FindHorizon(long handle, [In, Out] ref WKSPoint groundPoint, [In, Out] ref WKSPoint skyPoint);

    /// <summary>
    /// top is overwritten by the call, and the measured value is the double result.
    /// </summary>
    double VerticalMensuration(long handle, [In] WKSPointZ bottom, [In, Out] ref WKSPoint top);

    double[] GetFrameFootprint(long handle, int numVertices);

    /// <summary>
    /// A search starts here; results are pulled one at a time with NextVideoSearchResult until done
    /// is true, and CancelVideoSearch stops it early.
    /// </summary>
    void BeginVideoSearch([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] filenames, string featureClass, string extent, string beginTime, string endTime);

    void CancelVideoSearch();

    /// <summary>
    /// done is marshalled as a one-byte bool to match the native side.
    /// </summary>
    void NextVideoSearchResult(out string filename, out int begin, out int end, [MarshalAs(UnmanagedType.I1)] out bool done);

    int JumpToSeekTime(string filename, string datetime, string featureClass);

    /// <summary>
    /// The callback receives OnPreprocessingComplete and OnInitialDataFound, and isBufferedVideo is
    /// marshalled as a one-byte bool.
    /// </summary>
    void GetFrameList(string videoFilename, string videoSearchFeatureClass, IFullMotionVideoSync callback, [MarshalAs(UnmanagedType.I1)] bool isBufferedVideo);

    void VideoObjectTrackerInit(TrackerData[] objects);

    /// <summary>
    /// The handle is in/out so the native side can fill in its pointer fields, and the bool result
    /// reports whether creation succeeded.
    /// </summary>
    bool VideoObjectTrackerCreate([In, Out] ref VideoObjectTrackerHandle tracker);

    void VideoObjectTrackerDestroy([In] ref VideoObjectTrackerHandle tracker);

    void VideoObjectTrackerAddTrackers([In] ref VideoObjectTrackerFrameData frame, TrackerData[] trackers);

    /// <summary>
    /// The trackers array is passed by ref, so updated tracker data may come back in a replaced
    /// array.
    /// </summary>
    void VideoObjectTrackerUpdateFrame([In] ref VideoObjectTrackerFrameData frame, ref TrackerData[] trackers);

    void VideoObjectTrackerRemovesTrackers([In] ref VideoObjectTrackerHandle tracker, TrackerData[] trackers);
  }

  /// <summary>
  /// Callbacks raised while preprocessing a video.
  /// </summary>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("5124a3ee-6cd3-400a-8500-0dc31bf8b69e")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IFullMotionVideoSync
  {
    /// <summary>
    /// Receives two int arrays of frame values once preprocessing finishes.
    /// </summary>
    void OnPreprocessingComplete(int[] iFrames, int[] pFrames);

    void OnInitialDataFound(int time);
  }

  /// <summary>
  /// Callbacks raised by the video object tracker.
  /// </summary>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("340B900A-A702-452C-93CD-76C3076AADDB")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IVideoObjectTrackerSync
  {
    void OnObjectTrackingUpdate();

    /// <summary>
    /// Receives the tracked objects as an array of TrackerData.
    /// </summary>
    void OnTrackerUpdate(TrackerData[] targets);

    void OnTrackerLost(int targetId);
  }
  #endregion

  #region structs

  /// <summary>
  /// The source video's attributes.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal struct CameraTransformParams
  {
    /// <summary>
    /// Every field is marshalled in declaration order, so reordering or retyping any field changes
    /// what the native transform reads.
    /// </summary>
    public double ImageRows;
    public double ImageColumns;
    public double HorizontalFOV;
    public double VerticalFOV;
    public double RelativeAzimuth;
    public double RelativeDip;
    public double RelativeRoll;
    public double PlatformLongitude;
    public double PlatformLatitude;
    public double PlatformAltitude;
    public double PlatformRoll;
    public double PlatformPitch;
    public double PlatformHeading;
    public double AverageElevation;

    /// <summary>
    /// U1 makes each bool one byte instead of the default four-byte Win32 BOOL.
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool CorrectGeoidFrameCenter;

    [MarshalAs(UnmanagedType.U1)]
    public bool CorrectGeoidPlatformAltitude;
  }

  /// <summary>
  /// The values are explicit because they cross the boundary as VT_I4 integers, so each number must
  /// keep its meaning on the native side.
  /// </summary>
  internal enum GraphicType
  {
    None = 0,
    CameraPointTrail = 1,
    FrameOutline = 2,
    FieldOfView = 3,
    FrameCenter = 4,
    CameraPoint = 5,
    VMTI = 6,
    Video = 7,
    Sketch = 8,
    MeasureArea = 9,
    MeasureLength = 10,
  }

  /// <summary>
  /// Attributes used when exporting graphics to features.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal struct FeatureClassParams
  {
    /// <summary>
    /// Both strings are marshalled as BSTRs.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public string Name;
    [MarshalAs(UnmanagedType.BStr)]
    public string GDBPath;
    [MarshalAs(UnmanagedType.U1)]
    public bool AddToMap;
    public int FrameTime;
    public double PrecisionTimeStamp;
    public int MapID;
    public int VideoID;
    public int ProjectID;
    public GraphicType GraphicType;
  }

  /// <summary>
  /// Export type
  /// </summary>
  internal enum ProductType
  {
    /// <summary>
    /// The values are explicit and out of declaration order; only the numbers reach
    /// PutIndicatorsXML, so changing one changes what the native side receives.
    /// </summary>
    Chip = 8,
    Frame = 1,
    Frames = 3,
    Video = 7,
    Segment = 5,
    Segments = 6,
    Bookmark = 0,
    PowerPoint = 2,
    MetadataCSV = 4
  }

  /// <summary>
  /// A tracked object in a video frame.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComVisible(true)]
  public struct TrackerData
  {
    public int Uid;
    public int TopX;
    public int TopY;
    public int Width;
    public int Height;
    public int ConfidenceLevel;
    public int State;
  }

  /// <summary>
  /// A video frame passed to the object tracker.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComVisible(true)]
  public struct VideoObjectTrackerFrameData
  {
    /// <summary>
    /// Pointer fields are passed as raw IntPtr values.
    /// </summary>
    public IntPtr TrackingHandle;
    public long EpochTime;
    public long FrameTime;
    public long FrameNumber;
    public int FrameWidth;
    public int FrameHeight;
    public double FrameZoom;
    public IntPtr FrameBuffer;
  }

  /// <summary>
  /// The state of an object tracker.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComVisible(true)]
  public struct VideoObjectTrackerHandle
  {
    public IntPtr ObjectTrackerHandle;
    public IVideoObjectTrackerSync AsyncTrackerUpdateCB;
    [MarshalAs(UnmanagedType.U1)]
    public bool AsyncTrackerUpdateEnable;
    [MarshalAs(UnmanagedType.U1)]
    public bool AcquireTrackerOnFrameUpdate;
    [MarshalAs(UnmanagedType.U1)]
    public bool MotionFlowEnable;
    public IntPtr MotionHandle;
    public int FrameWidth;
    public int FrameHeight;
    public int PresetMode;
    /// <summary>
    /// Though private, this field still takes up a slot in the marshalled layout and must stay in
    /// place.
    /// </summary>
    private IntPtr TrackerListHandle;
  }

  /// <summary>
  /// The size and viewport of the video view.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal struct VideoViewParams
  {
    /// <summary>
    /// Plain ints passed by value to the video overlay calls.
    /// </summary>
    public int ViewWidth;
    public int ViewHeight;
    public int ViewportX;
    public int ViewportY;
    public int ViewportWidth;
    public int ViewportHeight;
  }
  #endregion
}
