using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
  [Flags]
  public enum UserInputMode
  {
    /// <summary>
    /// Default = 31 combines all five flags: 1 | 2 | 4 | 8 | 16.
    /// </summary>
    CursorsEnabled = 1,
    TouchEnabled = 2,
    KeyboardEnabled = 4,
    MouseEnabled = 8,
    Connex3DDeviceEnabled = 16,
    Default = 31,
    /// <summary>
    /// A layout's page takes the input (no number is given for it: the next flag after the five kinds).
    /// </summary>
    LayoutTool = 32,
    /// <summary>
    /// The modes that the tools of other parts set (none numbered in their files): one flag each after LayoutTool; None is the empty set.
    /// </summary>
    None = 0,
    Tool = 64,
    EditSketch = 128,
    SelectionReturnAll = 256,
    Selection = 512,
    Click = 1024,
    DoubleClick = 2048,
    MouseMove = 4096,
    MouseUp = 8192,
    MouseDown = 16384,
    KeyDown = 32768,
    AllowZooming = 65536,
    AllowPanning = 131072,
    AllowSnapping = 262144,
    ClickSelect = 524288,
    AllGraphicsOnTop = 1048576,
    MapActionsDisabled = 2097152,
    VideoGraphicsEdit = 4194304,
    ForbidScalingOutOfDefaultGridAndMultiSelect = 8388608,
    CanSketch = 16777216,
    CanSelectFeatures = 33554432,
    CanUseViewerFeedback = 67108864,
    CanChangeCurrentTool = 134217728,
    MapViewMapFOVMouseSelectPoint = 268435456
  }

  [Flags]
  public enum ViewLocking
  {
    /// <summary>
    /// LockNone = 0 is the empty flag set, and locks combine, for example pan and zoom give 3.
    /// </summary>
    LockNone = 0,
    LockPan = 1,
    LockZoom = 2,
    LockRotation = 4,
    LockAspect = 8,
    /// <summary>Every lock (pan, zoom, rotation and aspect).</summary>
    All = LockPan | LockZoom | LockRotation | LockAspect
    ,
    // The map frame's locks of another version (flags no file numbers): while zooming or panning, while a tool is
    // used, the selection, scrolling, the position, the geographic scale.
    WhileZoomingPanning = 16,
    WhileUsingTool = 32,
    Selection = 64,
    Scrolling = 128,
    Position = 256,
    LockScaleGeo = 512,
    /// <summary>The view's scrolling locked (the name the presentation pane sets it by: its pages scroll through its own controls).</summary>
    ScrollControls = Scrolling
    /// <summary>The view's scrolling locked (the name the timeline views set it by).</summary>
    , Scroll = Scrolling
  }

  /// <summary>
  /// Modifiers holds Win32KeyModifiers bits as a byte, for example CONTROL | SHIFT = 6.
  /// </summary>
  public struct Win32Key
  {
    public int VirtualKey;
    public byte Modifiers;
  }

  /// <summary>
  /// The byte base type matches the Modifiers field of Win32Key.
  /// </summary>
  [Flags]
  internal enum Win32KeyModifiers : byte
  {
    NONE = 0,
    ALT = 1,
    CONTROL = 2,
    SHIFT = 4
  }
}
