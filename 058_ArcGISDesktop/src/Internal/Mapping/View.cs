using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The base of the views that show a pane's content through a native viewer (a map view, a
  /// layout view). The view takes its id from the viewer service when it is made, creates its
  /// viewer under that id, advises the viewer of itself (the engine calls the view back through
  /// <see cref="ServiceContracts.IViewerSync"/>), and hands the tools' requests (feedback, input
  /// modes, edit sketches, snapping, overlays) on to it.
  /// </summary>
  public abstract partial class View : INotifyPropertyChanged, ServiceContracts.IViewerSync
  {
    /// <summary>The engine's viewer service the view's viewer comes from.</summary>
    protected IViewerService _viewerService;

    /// <summary>The id of the view's viewer (-1 for a view embedded in another, which has none of its own).</summary>
    protected int _viewerID = -1;

    /// <summary>The id of the project that holds what the view shows.</summary>
    protected int _projectID = -1;

    /// <summary>The native viewer; null until <see cref="Initialize"/> has created it.</summary>
    protected IViewer _viewer;

    /// <summary>The pane that shows the view.</summary>
    protected object _viewerPane;

    /// <summary>Whether the native viewer exists.</summary>
    protected bool _isViewerCreated;

    /// <summary>Whether the viewer has been made ready to show what the view shows.</summary>
    protected bool _isViewerInitialized;

    /// <summary>Whether the viewer has loaded what the view shows.</summary>
    protected bool _isDatasetLoaded;

    /// <summary>Whether what the view shows was made new (not opened) in this session.</summary>
    protected bool _isNewlyCreated;

    /// <summary>Whether the viewer has drawn for the first time.</summary>
    protected bool _initialDrawComplete;

    /// <summary>The view's first draw is done (the simulation export waits for it).</summary>
    public bool InitialDrawCompleted => _initialDrawComplete;

    /// <summary>Whether a map frame of the view is activated (the view works in the frame's map).</summary>
    protected bool _mapFrameActivated;

    /// <summary>The view's table of contents, made on first use.</summary>
    protected ArcGIS.Desktop.Core.Contents _contents;

    /// <summary>The zoom levels the view offers as text.</summary>
    protected ObservableCollection<string> _zoomStrings = new ObservableCollection<string>();

    private IViewerFeedback _feedback;
    private IViewerNavigation _navigation;
    private string _zoomReadout = string.Empty;
    private bool _isDrawing;
    private bool _isClosing;
    private bool _pauseDrawing;
    private CIMVisualEffect _visualEffect;
    private CIMCameraEffect _cameraEffect;
    private CIMPostprocessingEffect[] _postprocessingEffects;
    private ColorVisionDeficiencyType _colorVisionDeficiencyMode;
    private readonly ObservableCollection<UIElement> _overlayElements = new ObservableCollection<UIElement>();
    private readonly HashSet<UIElement> _embeddedOverlayElements = new HashSet<UIElement>();

    protected View()
    {
      _viewerService = FindViewerService();
    }

    /// <summary>The viewer service the view's viewer is made by.</summary>
    protected virtual IViewerService FindViewerService() => ServiceManager.Find<IViewerService>();

    #region Identity and state

    /// <summary>The id the viewer is (or will be) created with.</summary>
    public int ViewerID => _viewerID;

    /// <summary>The id of the project that holds what the view shows.</summary>
    public int ProjectID => _projectID;

    /// <summary>The name of what the view shows (the map's or the layout's name).</summary>
    public abstract string DatasetName { get; }

    /// <summary>The undo stack of what the view shows.</summary>
    protected abstract OperationManager OperationManager { get; }

    /// <summary>The undo stack of what the view shows, for the pane that shows it.</summary>
    internal OperationManager GetOperationManager() => OperationManager;

    /// <summary>The pane that shows the view (set by the pane when it takes the view).</summary>
    public object ViewerPane
    {
      get => _viewerPane;
      set
      {
        if (ReferenceEquals(_viewerPane, value))
          return;
        _viewerPane = value;
        NotifyPropertyChanged();
      }
    }

    /// <summary>Whether the native viewer exists.</summary>
    public bool IsViewerCreated => _isViewerCreated;

    /// <summary>Whether the native viewer exists (the name the motion imagery part reads).</summary>
    public bool IsNativeViewerCreated => _isViewerCreated;

    /// <summary>Whether the viewer shows what the view shows.</summary>
    public bool IsInitialized => _isViewerInitialized;

    /// <summary>Whether the viewer is drawing.</summary>
    public bool IsDrawing
    {
      get => _isDrawing;
      protected set
      {
        if (_isDrawing == value)
          return;
        _isDrawing = value;
        NotifyPropertyChanged();
      }
    }

    /// <summary>Whether the view's viewer is busy (drawing or working).</summary>
    public bool Busy => _viewer?.IsBusy ?? false;

    /// <summary>Whether the view can be worked with: its viewer shows what the view shows and is not busy.</summary>
    public virtual bool IsReady => _isViewerInitialized && !(_viewer?.IsBusy ?? false);

    /// <summary>Whether the pane that shows the view is closing.</summary>
    public bool IsClosing
    {
      get => _isClosing;
      set => _isClosing = value;
    }

    /// <summary>Whether the view can play simulations (map views of a scene).</summary>
    public virtual bool SupportsSimulation => false;

    /// <summary>Raised when the viewer shows what the view shows.</summary>
    public event EventHandler ViewerInitialized;

    /// <summary>Raised when the viewer has finished a drawing.</summary>
    public event EventHandler ViewerDrawingCompleted;

    /// <summary>Tells the view's listeners that the viewer shows what the view shows.</summary>
    protected void RaiseViewerInitialized() => ViewerInitialized?.Invoke(this, EventArgs.Empty);

    #endregion

    #region Viewer lifecycle

    /// <summary>
    /// Creates the native viewer under the view's id and advises it of the view; given a parent
    /// view (the layout that holds an element), the viewer is made a child of the parent's viewer
    /// for that element.
    /// </summary>
    public virtual Task Initialize(View parentView = null, string elementName = null)
    {
      if (_isViewerCreated || _viewerService == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        _viewer = _viewerService.CreateViewer(_viewerID, parentView?._viewer, elementName);
        if (_viewer == null)
          return;
        (_viewer as IDesktopServiceRegisterSync)?.Advise(this);
        _isViewerCreated = true;
        OnViewerCreated();
      });
    }

    /// <summary>Called on the worker thread once the native viewer exists.</summary>
    protected virtual void OnViewerCreated()
    {
      if (_pauseDrawing)
        _viewer.PauseDrawing(true, false, double.NaN, double.NaN);
    }

    /// <summary>Makes the viewer show what the view shows (called by the pane once its content exists).</summary>
    public virtual void InitializeView()
    {
      if (!_isViewerCreated)
        return;
      _isViewerInitialized = true;
      NotifyPropertyChanged(nameof(IsInitialized));
      RaiseViewerInitialized();
    }

    /// <summary>Shuts the native viewer down and removes the view's overlays.</summary>
    public virtual Task UninitializeView()
    {
      var viewer = _viewer;
      _viewer = null;
      _isViewerCreated = false;
      _isViewerInitialized = false;
      Feedback = null;
      _navigation?.Uninitialize();
      Utilities.StartOnUIThread(() =>
      {
        _overlayElements.Clear();
        _embeddedOverlayElements.Clear();
      }, System.Windows.Threading.DispatcherPriority.Normal, true);
      if (viewer == null || _viewerService == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        (viewer as IDesktopServiceRegisterSync)?.Unadvise();
        _viewerService.ShutdownViewer(viewer);
      });
    }

    /// <summary>Called when what the view shows changed its properties (the view takes them into its viewer).</summary>
    protected virtual void DatasetPropertyChanged() { }

    #endregion

    #region Input

    /// <summary>How the view navigates (mouse and keys that the viewer does not take).</summary>
    public IViewerNavigation Navigation
    {
      get => _navigation;
      set => _navigation = value;
    }

    /// <summary>
    /// The tool feedback that takes the viewer's mouse and keys; setting it deactivates the one
    /// before and activates the new one, and tells the navigation.
    /// </summary>
    public IViewerFeedback Feedback
    {
      get => _feedback;
      set
      {
        if (ReferenceEquals(_feedback, value))
          return;
        _feedback?.Deactivate();
        _feedback = value;
        _feedback?.Activate();
        _navigation?.OnFeedbackChanged(_feedback != null);
      }
    }

    /// <summary>Sets the cursor the active feedback shows over the viewer.</summary>
    public void SetCursor(Cursor cursor)
    {
      if (_feedback != null)
        _feedback.Cursor = cursor;
    }

    /// <summary>Which kinds of input (cursors, touch, keyboard, mouse, 3D devices) the viewer takes.</summary>
    public UserInputMode UserInputMode
    {
      get => _viewer?.GetCurrentUserInputMode() ?? UserInputMode.Default;
      set => _viewer?.SetCurrentUserInputMode(value);
    }

    /// <summary>Lets the viewer take every kind of input again.</summary>
    public void ResetUserInputMode() => UserInputMode = UserInputMode.Default;

    /// <summary>Sets the viewer's default mouse actions (pan, zoom, rotate) again.</summary>
    public virtual void SetDefaultMouseActions()
    {
      if (!_isViewerCreated)
        return;
      _viewer.SetMouseLayout(InputMouseLayout.LeftButton, InputMouseAction.Pan);
      _viewer.SetMouseLayout(InputMouseLayout.MiddleButton, InputMouseAction.Pan);
      _viewer.SetMouseLayout(InputMouseLayout.RightButton, InputMouseAction.ZoomContinuous);
    }

    /// <summary>The viewer's window (created under <paramref name="hParent"/> when it has none yet).</summary>
    public IntPtr GetWindowHandle(IntPtr hParent) => _viewer?.GetWindowHandle(hParent) ?? IntPtr.Zero;

    /// <summary>Gives the viewer's window the keyboard focus.</summary>
    public void Focus()
    {
      var hwnd = GetWindowHandle(IntPtr.Zero);
      if (hwnd != IntPtr.Zero)
        SetFocus(hwnd);
    }

    /// <summary>The client rectangle of the viewer's window (the part a screenshot takes).</summary>
    public virtual Win32.RECT GetScreenShotClientRect()
    {
      var rect = new Win32.RECT();
      var hwnd = GetWindowHandle(IntPtr.Zero);
      if (hwnd != IntPtr.Zero)
        GetClientRect(hwnd, ref rect);
      return rect;
    }

    /// <summary>The size of the viewer's window in pixels.</summary>
    public Size GetViewSize()
    {
      var rect = GetScreenShotClientRect();
      return new Size(Math.Max(0, rect.Right - rect.Left), Math.Max(0, rect.Bottom - rect.Top));
    }

    /// <summary>Puts the viewer in the state where a click picks a color.</summary>
    public void StartEyedropperState() => _viewer?.StartEyedropperState();

    /// <summary>Ends the color picking state.</summary>
    public void EndEyedropperState() => _viewer?.EndEyedropperState();

    #endregion

    #region Edit sketches

    /// <summary>Starts an edit sketch in screen coordinates; returns its id (-1 without a viewer).</summary>
    public int StartEditSketchScreen(SketchGeometryType geometryType) => _viewer?.StartEditSketchScreen(RecordEditSketchType(geometryType)) ?? -1;

    /// <summary>Removes the edit sketch.</summary>
    public void ClearEditSketch() => _viewer?.ClearEditSketch();

    /// <summary>Cancels the sketch being edited (as the Esc key does when esc is true).</summary>
    public void CancelEditSketch(bool esc = false) => _viewer?.CancelEditSketch(esc);

    /// <summary>Opens a change of an edit sketch property (ended by a final <see cref="SetEditSketchProperty"/>).</summary>
    public void BeginEditSketchProperty(SketchProperty property) => _viewer?.BeginEditSketchProperty(property);

    /// <summary>Ends a change of an edit sketch property.</summary>
    public void EndEditSketchProperty(SketchProperty property) => _viewer?.EndEditSketchProperty(property);

    /// <summary>Sets an edit sketch property; <paramref name="final"/> ends the change.</summary>
    public void SetEditSketchProperty(SketchProperty property, object value, bool final) => _viewer?.SetEditSketchProperty(property, value, final);

    /// <summary>The number of sides of the regular polygons the edit sketch draws; a sketch under way takes it at once.</summary>
    public void SetRegularPolygonSides(int sides)
    {
      BeginEditSketchProperty(SketchProperty.esriSketchPropertyRegularPolySegments);
      SetEditSketchProperty(SketchProperty.esriSketchPropertyRegularPolySegments, sides, true);
    }

    /// <summary>Modifies the edit sketch (the kind of change by its code); false when the view has no viewer.</summary>
    public bool ModifyEditSketch(int type)
    {
      if (_viewer == null)
        return false;
      _viewer.ModifyEditSketch(type);
      return true;
    }

    /// <summary>Converts a client point of the viewer's window to world coordinates.</summary>
    public void ClientToWorld(int x, int y, ref double worldX, ref double worldY) => _viewer?.ClientToWorld(x, y, ref worldX, ref worldY);

    /// <summary>Starts an edit sketch drawn with the symbol; returns its id (-1 without a viewer).</summary>
    public int StartEditSketch(SketchGeometryType geometryType, string symbolXml) => _viewer?.StartEditSketch(RecordEditSketchType(geometryType), symbolXml) ?? -1;

    /// <summary>Starts an edit sketch of a graphic drawn with the symbol; returns its id (-1 without a viewer).</summary>
    public int StartGraphicsEditSketch(SketchGeometryType geometryType, string symbolXml) => _viewer?.StartGraphicsEditSketch(RecordEditSketchType(geometryType), symbolXml) ?? -1;

    /// <summary>Completes the edit sketch.</summary>
    public void FinishEditSketch() => _viewer?.FinishEditSketch();

    /// <summary>Whether the part being sketched can be completed.</summary>
    public bool CanFinishEditSketchPart() => _viewer?.CanFinishEditSketchPart() ?? false;

    /// <summary>Completes the edit sketch of an element.</summary>
    public void FinishEditSketchElement() => _viewer?.FinishEditSketchElement();

    /// <summary>An edit sketch property (null without a viewer).</summary>
    public object GetEditSketchProperty(SketchProperty property) => _viewer?.GetEditSketchProperty(property);

    /// <summary>The id of the edit sketch (-1 without a viewer).</summary>
    public int GetEditSketchId() => _viewer?.GetEditSketchId() ?? -1;

    /// <summary>The geometry of the edit sketch as XML (null without a viewer).</summary>
    public string GetEditSketchGeometryXML() => _viewer?.GetEditSketchGeometryXML();

    /// <summary>The geometry of the edit sketch as <typeparamref name="T"/> (null without a viewer or a sketch of that kind).</summary>
    public T GetEditSketchGeometry<T>() where T : ArcGIS.Core.Geometry.Geometry
    {
      var handle = _viewer?.GetEditSketchGeometry() ?? IntPtr.Zero;
      return handle == IntPtr.Zero ? null : ArcGIS.Core.Internal.Interop.CreateGeometryWrapperOnHandle(handle) as T;
    }

    /// <summary>Adds a vertex to the edit sketch.</summary>
    public void AddEditSketchVertex(WKSPointZ vertex) => _viewer?.AddEditSketchVertex(vertex);

    /// <summary>Which part of the edit sketch is under the pointer.</summary>
    public GeometryHitPartType HitTestSketch() => _viewer?.HitTestSketch() ?? default;

    /// <summary>Types text into the text edit sketch.</summary>
    public void InsertEditSketchCharacters(string text) => _viewer?.InsertEditSketchCharacters(text);

    /// <summary>The tagged text of the text edit sketch.</summary>
    public string QueryEditSketchTaggedText() => _viewer?.QueryEditSketchTaggedText();

    /// <summary>Replaces the tagged text of the text edit sketch.</summary>
    public void ReplaceEditSketchTaggedText(string text) => _viewer?.ReplaceEditSketchTaggedText(text);

    /// <summary>The selected text of the text edit sketch, with its start and end.</summary>
    public string QueryEditSketchTextSelection(ref int start, ref int end) => _viewer?.QueryEditSketchTextSelection(ref start, ref end);

    /// <summary>Selects a range of the text edit sketch.</summary>
    public void SetEditSketchTextSelection(int start, int end) => _viewer?.SetEditSketchTextSelection(start, end);

    /// <summary>The misspelled word at the point of the text edit sketch, with its start and end.</summary>
    public string QueryEditSketchSpellingError(double x, double y, ref int start, ref int end) => _viewer?.QueryEditSketchSpellingError(x, y, ref start, ref end);

    /// <summary>Replaces a misspelled word of the text edit sketch.</summary>
    public void ReplaceEditSketchSpellingError(int start, int end, string oldWord, string newWord) => _viewer?.ReplaceEditSketchSpellingError(start, end, oldWord, newWord);

    /// <summary>Checks the spelling of the text edit sketch again.</summary>
    public void RefreshEditSketchSpellingErrors() => _viewer?.RefreshEditSketchSpellingErrors();

    #endregion

    #region Snapping

    /// <summary>Whether the viewer snaps the pointer to geometry.</summary>
    public bool SnapEnabled
    {
      get => _viewer?.GetSnapEnabled() ?? false;
      set => _viewer?.SetSnapEnabled(value);
    }

    /// <summary>What the viewer snaps to (the engine's snap type flags).</summary>
    public uint SnapType
    {
      get => _viewer?.GetSnapType() ?? 0;
      set => _viewer?.SetSnapType(value);
    }

    /// <summary>The unit of the snapping tolerance (pixels or map units).</summary>
    public SnapXYToleranceUnit SnapXYToleranceUnit { get; set; }

    /// <summary>The snapping tolerance, in <see cref="SnapXYToleranceUnit"/>.</summary>
    public double SnapXYTolerance
    {
      get => _viewer?.GetSnapXYTolerance(ToViewerUnit(SnapXYToleranceUnit)) ?? 0;
      set => _viewer?.SetSnapXYTolerance(ToViewerUnit(SnapXYToleranceUnit), value);
    }

    /// <summary>The vertical snapping tolerance.</summary>
    public double SnapZTolerance
    {
      get => _viewer?.GetSnapZTolerance() ?? 0;
      set => _viewer?.SetSnapZTolerance(value);
    }

    /// <summary>Whether the vertical snapping tolerance applies.</summary>
    public bool SnapZToleranceEnabled
    {
      get => _viewer?.GetSnapZToleranceEnabled() ?? false;
      set => _viewer?.SetSnapZToleranceEnabled(value);
    }

    /// <summary>Whether the viewer snaps to the sketch being drawn.</summary>
    public bool SnapToSketchEnabled
    {
      get => _viewer?.GetSnapToSketchEnabled() ?? false;
      set => _viewer?.SetSnapToSketchEnabled(value);
    }

    /// <summary>Whether snapping takes the z of what it snaps to.</summary>
    public bool IsZSnappingEnabled
    {
      get => _viewer?.GetZSnappingEnabled() ?? false;
      set => _viewer?.SetZSnappingEnabled(value);
    }

    /// <summary>What the viewer asks of the snapping (the engine's request type).</summary>
    public SnapRequestType SnapRequestType
    {
      get => (SnapRequestType)(_viewer?.GetSnapRequestType() ?? 0);
      set => _viewer?.SetSnapRequestType((uint)value);
    }

    /// <summary>Which parts the snap tip shows (the engine's flags).</summary>
    public uint SnapTipDisplayParts
    {
      get => _viewer?.GetSnapTipDisplayParts() ?? 0;
      set => _viewer?.SetSnapTipDisplayParts(value);
    }

    /// <summary>The color of the geometry that the pointer snaps to.</summary>
    public CIMColor SnapGeometricFeedbackColor
    {
      get
      {
        double r = 0, g = 0, b = 0, a = 0;
        _viewer?.GetSnappingGeometricFeedbackColor(ref r, ref g, ref b, ref a);
        return CIMColor.CreateRGBColor(r, g, b, a);
      }
      set
      {
        if (value == null)
          return;
        var rgb = ToRGB(value);
        _viewer?.SetSnappingGeometricFeedbackColor(rgb.R, rgb.G, rgb.B, rgb.Alpha);
      }
    }

    /// <summary>The color of the snap point shown at the pointer.</summary>
    public CIMColor SnapVisualFeedbackColor
    {
      get
      {
        double r = 0, g = 0, b = 0, a = 0;
        _viewer?.GetSnappingVisualFeedbackColor(ref r, ref g, ref b, ref a);
        return CIMColor.CreateRGBColor(r, g, b, a);
      }
      set
      {
        if (value == null)
          return;
        var rgb = ToRGB(value);
        _viewer?.SetSnappingVisualFeedbackColor(rgb.R, rgb.G, rgb.B, rgb.Alpha);
      }
    }

    /// <summary>Whether the viewer reports each snap (for the snap chip).</summary>
    public bool IsSnapResultEventEnabled
    {
      get => _viewer?.GetSnapResultEventEnabled() ?? false;
      set => _viewer?.SetSnapResultEventEnabled(value);
    }

    /// <summary>Takes the application's snapping settings into the viewer.</summary>
    public virtual void InitSnapping() { }

    private static esriSnapXYToleranceUnit ToViewerUnit(SnapXYToleranceUnit unit) =>
      unit == SnapXYToleranceUnit.Pixel ? esriSnapXYToleranceUnit.esriSnapXYToleranceUnitPixel : esriSnapXYToleranceUnit.esriSnapXYToleranceUnitMap;

    private static CIMRGBColor ToRGB(CIMColor color)
    {
      if (color is CIMRGBColor rgb)
        return rgb;
      var values = color.Values ?? new double[0];
      return new CIMRGBColor
      {
        R = values.Length > 0 ? (float)values[0] : 0,
        G = values.Length > 1 ? (float)values[1] : 0,
        B = values.Length > 2 ? (float)values[2] : 0,
        Alpha = color.Alpha,
      };
    }

    #endregion

    #region Drawing and effects

    /// <summary>Whether the viewer's drawing is paused.</summary>
    public bool PauseDrawing
    {
      get => _pauseDrawing;
      set => SetPauseDrawing(value);
    }

    /// <summary>Pauses or resumes the viewer's drawing.</summary>
    public virtual void SetPauseDrawing(bool pause) => SetPauseDrawing(pause, double.NaN, double.NaN);

    /// <summary>Pauses or resumes the viewer's drawing; a paused viewer is anchored at the point (<paramref name="x"/>, <paramref name="y"/>) of the page that holds it (a map frame's view).</summary>
    public void SetPauseDrawing(bool pause, double x, double y)
    {
      _pauseDrawing = pause;
      var viewer = _viewer;
      if (viewer != null)
        QueuedTask.Run(() => viewer.PauseDrawing(pause, false, x, y));
      NotifyPropertyChanged(nameof(PauseDrawing));
    }

    /// <summary>A picture of the view of the given size (null before the viewer exists).</summary>
    public System.Windows.Media.Imaging.BitmapSource CaptureThumbnail(int width, int height, bool keepAspect = true)
    {
      if (!_isViewerCreated || width <= 0 || height <= 0)
        return null;
      IntPtr buffer = _viewer.CaptureThumbnail(width, height, out ulong size);
      if (buffer == IntPtr.Zero || size == 0)
        return null;
      try
      {
        int stride = width * 4;
        if ((ulong)(stride * height) > size)
          return null;
        var bitmap = System.Windows.Media.Imaging.BitmapSource.Create(width, height, 96, 96, System.Windows.Media.PixelFormats.Bgra32, null, buffer, stride * height, stride);
        bitmap.Freeze();
        return bitmap;
      }
      finally
      {
        System.Runtime.InteropServices.Marshal.FreeCoTaskMem(buffer);
      }
    }

    /// <summary>Stops the drawing in progress.</summary>
    public void CancelDrawing() => _viewer?.CancelDrawing();

    /// <summary>The visual effect the viewer draws with.</summary>
    public virtual CIMVisualEffect VisualEffect
    {
      get => _visualEffect;
      set
      {
        _visualEffect = value;
        _viewer?.SetVisualEffect(value == null ? null : XmlUtil.ToXml(value), false);
        NotifyPropertyChanged();
      }
    }

    /// <summary>The camera effect the viewer draws with.</summary>
    public virtual CIMCameraEffect CameraEffect
    {
      get => _cameraEffect;
      set
      {
        _cameraEffect = value;
        _viewer?.SetCameraEffect(value == null ? null : XmlUtil.ToXml(value), false);
        NotifyPropertyChanged();
      }
    }

    /// <summary>The effects applied after drawing.</summary>
    public virtual CIMPostprocessingEffect[] PostprocessingEffects
    {
      get => _postprocessingEffects;
      set
      {
        _postprocessingEffects = value;
        _viewer?.SetPostprocessingEffects(value == null ? null : XmlUtil.SerializeCartoXObject(value), false);
        NotifyPropertyChanged();
      }
    }

    /// <summary>The color vision deficiency the viewer simulates.</summary>
    public virtual ColorVisionDeficiencyType ColorVisionDeficiencyMode
    {
      get => _colorVisionDeficiencyMode;
      set
      {
        _colorVisionDeficiencyMode = value;
        _viewer?.SetColorVisionDeficiencyMode(value, false);
        NotifyPropertyChanged();
      }
    }

    /// <summary>Applies a color vision deficiency mode (the last active view also keeps it as its map's default).</summary>
    public virtual void ApplyColorVisionDeficiencyMode(ColorVisionDeficiencyType colorVisionDeficiencyMode, bool isLastActiveView)
    {
      _colorVisionDeficiencyMode = colorVisionDeficiencyMode;
      _viewer?.SetColorVisionDeficiencyMode(colorVisionDeficiencyMode, isLastActiveView);
      NotifyPropertyChanged(nameof(ColorVisionDeficiencyMode));
    }

    /// <summary>The effects the view starts with (those the view has).</summary>
    protected virtual Task<(CIMVisualEffect, CIMCameraEffect, CIMPostprocessingEffect[], ColorVisionDeficiencyType)> GetDefaultEffects()
    {
      return Task.FromResult((VisualEffect, CameraEffect, PostprocessingEffects, ColorVisionDeficiencyMode));
    }

    /// <summary>The color model and profiles the view draws with.</summary>
    public abstract ColorManagementSettings GetColorManagementSettings(bool forceNonMapContext = false);

    /// <summary>A distance in points as world units at the view's scale.</summary>
    public virtual double PointToWorld(double value)
    {
      double world = 0;
      _viewer?.ClientToWorldSize(value, ref world);
      return world;
    }

    #endregion

    #region Extent

    /// <summary>The extent the view shows, as an envelope in the viewer's units (null before the viewer exists); set, the view shows the envelope.</summary>
    public ArcGIS.Core.Internal.CIM.Geometry Extent
    {
      get
      {
        if (!_isViewerCreated)
          return null;
        double xMin = 0, yMin = 0, xMax = 0, yMax = 0;
        _viewer.GetExtent(ref xMin, ref yMin, ref xMax, ref yMax);
        return new EnvelopeN { XMin = xMin, YMin = yMin, XMax = xMax, YMax = yMax };
      }
      set => ZoomTo(value as EnvelopeN);
    }

    /// <summary>Makes the view show the envelope.</summary>
    public void ZoomTo(EnvelopeN envelope)
    {
      if (envelope == null || !_isViewerCreated)
        return;
      _viewer.Extent(envelope.XMin, envelope.YMin, envelope.XMax, envelope.YMax);
    }

    /// <summary>Tells the listeners that the extent the view shows changed.</summary>
    public void FireViewerExtentChanged() => ViewerExtentChanged.Publish(new ViewEventArgs(this));

    #endregion

    #region Zoom readout

    /// <summary>The view's zoom as the status bar shows it (a scale, a height or a percentage).</summary>
    public string ZoomReadout
    {
      get => _zoomReadout;
      set
      {
        if (_zoomReadout == value)
          return;
        _zoomReadout = value;
        NotifyPropertyChanged();
      }
    }

    /// <summary>The zoom levels the view offers as text.</summary>
    public ObservableCollection<string> ZoomStrings => _zoomStrings;

    /// <summary>Makes the zoom levels the view offers.</summary>
    public virtual void LoadZoomStrings() { }

    /// <summary>Zooms to a level given as text; false when the text is no level.</summary>
    public virtual bool ApplyZoomString(string zoomString) => false;

    /// <summary>The view's selection as the status bar shows it.</summary>
    public virtual string SelectionReadout => string.Empty;

    #endregion

    #region Contents

    /// <summary>The view's table of contents.</summary>
    public ArcGIS.Desktop.Core.Contents Contents => _contents ??= CreateContents();

    /// <summary>Makes the view's table of contents.</summary>
    protected virtual ArcGIS.Desktop.Core.Contents CreateContents() => null;

    #endregion

    #region Overlays

    /// <summary>The WPF elements shown over the viewer (the pane's content shows them).</summary>
    public ObservableCollection<UIElement> OverlayElements => _overlayElements;

    /// <summary>
    /// Shows a WPF element over the viewer. An embedded element belongs to a control of the view
    /// (a banner, a magnifier) and stays until it is removed.
    /// </summary>
    public void AddOverlayControl(UIElement element, bool show = true, bool embedded = false)
    {
      if (element == null)
        return;
      Utilities.StartOnUIThread(() =>
      {
        if (!_overlayElements.Contains(element))
          _overlayElements.Add(element);
        if (embedded)
          _embeddedOverlayElements.Add(element);
        element.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
      }, System.Windows.Threading.DispatcherPriority.Normal, true);
    }

    /// <summary>Removes an element shown over the viewer; false when the view did not show it.</summary>
    public bool RemoveOverlayControl(UIElement element)
    {
      if (element == null)
        return false;
      _embeddedOverlayElements.Remove(element);
      return _overlayElements.Remove(element);
    }

    /// <summary>The elements shown over the viewer; with <paramref name="embeddedOnly"/> only those of the view's controls.</summary>
    public IEnumerable<UIElement> GetOverlayElements(bool embeddedOnly)
    {
      return embeddedOnly ? _overlayElements.Where(_embeddedOverlayElements.Contains).ToList() : _overlayElements.ToList();
    }

    /// <summary>Adds a graphic (its CIM XML) over the viewer; the ID that RemoveOverlayGraphicAsync and UpdateOverlayGraphic take, -1 without a viewer.</summary>
    public Task<int> AddOverlayGraphicAsync(string cimGraphicXml, bool snappable)
    {
      var viewer = _viewer;
      return viewer == null ? Task.FromResult(-1) : QueuedTask.Run(() => viewer.AddOverlayGraphic(cimGraphicXml, snappable));
    }

    /// <summary>Removes an overlay graphic from the viewer.</summary>
    public Task RemoveOverlayGraphicAsync(int graphicID)
    {
      var viewer = _viewer;
      return viewer == null ? Task.CompletedTask : QueuedTask.Run(() => viewer.RemoveOverlayGraphic(graphicID));
    }

    /// <summary>Replaces an overlay graphic in the viewer.</summary>
    public void UpdateOverlayGraphic(ref int graphicID, string cimGraphicXml)
    {
      _viewer?.UpdateOverlayGraphic(ref graphicID, cimGraphicXml, false);
    }

    #endregion

    #region Drag and drop

    /// <summary>Whether what is dragged over the view can be dropped on it.</summary>
    public virtual void OnDragOver(DropInfo dropInfo) { }

    /// <summary>Takes what was dropped on the view.</summary>
    public virtual void OnDrop(DropInfo dropInfo) { }

    #endregion

    #region Automation

    /// <summary>The viewer's camera as test automation reads it.</summary>
    public virtual CameraInfo AutomationCamera => default;

    /// <summary>The number of selections the viewer completed, for test automation.</summary>
    public virtual int AutomationSelect => _automationSelect;

    /// <summary>The number of drawings the viewer completed, for test automation.</summary>
    public virtual int AutomationDraw => _automationDraw;

    private int _automationSelect;
    private int _automationDraw;

    #endregion

    #region Drawing alerts

    /// <summary>The notification shown for a drawing alert of the viewer.</summary>
    public virtual CustomNotificationItem FormatDrawingAlert(string title, string message, string messageDetails, DateTime timestamp, string layerURI)
    {
      return new CustomNotificationItem(layerURI ?? title, title, message, null, NotificationType.Warning, null, null, null, messageDetails);
    }

    /// <summary>The notification shown for a drawing alert as the engine hands it (its message, details and the item it is about).</summary>
    public virtual CustomNotificationItem FormatDrawingAlert(INativePropertySet alert)
    {
      var message = ((string)alert.GetValue("MESSAGE"))?.Trim();
      return FormatDrawingAlert(message, message, (string)alert.GetValue("DETAILEDMESSAGE"), DateTime.Now, (string)alert.GetValue("ITEMURI"));
    }

    #endregion

    #region Elements

    /// <summary>The container of the elements the view shows (a layout, a graphics layer); null for none.</summary>
    public virtual IElementContainer ElementContainer => null;

    /// <summary>The element container's internal side (its selected element names, its element collection, ...).</summary>
    public IElementContainerInternal ElementContainerInternal => ElementContainer as IElementContainerInternal;

    /// <summary>How many elements of the view's container are selected.</summary>
    public int ElementSelectionCount => ElementContainerInternal?.SelectedElementNames?.Length ?? 0;

    /// <summary>The name of the element whose text is being edited in place in the view; null or empty when none is.</summary>
    public string InlineEditElementName { get; protected set; }

    /// <summary>Follows the selection of the container's elements: each change is published as an element selection change of this view.</summary>
    public virtual void ConnectElementSelection(object container)
    {
      if (container is GraphicsLayer graphicsLayer)
        graphicsLayer.SelectionChanged += OnElementSelectionChanged;
    }

    /// <summary>Stops following the selection of the container's elements.</summary>
    public virtual void DisconnectElementSelection(object container)
    {
      if (container is GraphicsLayer graphicsLayer)
        graphicsLayer.SelectionChanged -= OnElementSelectionChanged;
    }

    /// <summary>Publishes that the selected elements of the container (the sender) changed in this view.</summary>
    protected void OnElementSelectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      var args = new Events.ElementSelectionChangedEventArgs(this, sender as IElementContainer);
      Events.InternalElementSelectionChangedEvent.Publish(args);
      Events.ElementSelectionChangedEvent.Publish(args);
    }

    #endregion

    #region Input configuration

    /// <summary>
    /// Fills the mouse and key configuration the view's input starts from: the default actions of
    /// <see cref="SetDefaultMouseActions"/>, the left button left to an active tool feedback, and no
    /// mouse navigation at all when navigation is turned off.
    /// </summary>
    public virtual void InitializeInputConfiguration(InputConfiguration inputConfiguration, bool isFeedbackActive, bool disableNavigation)
    {
      var mouse = inputConfiguration.MouseConfiguration;
      mouse.CurrentUserInputMode = UserInputMode.Default;
      if (disableNavigation)
      {
        mouse.LeftButtonAction = InputMouseAction.DoNothing;
        mouse.MiddleButtonAction = InputMouseAction.DoNothing;
        mouse.RightButtonAction = InputMouseAction.DoNothing;
        mouse.WheelAction = InputMouseAction.DoNothing;
        return;
      }
      mouse.LeftButtonAction = isFeedbackActive ? InputMouseAction.DoNothing : InputMouseAction.Pan;
      mouse.MiddleButtonAction = InputMouseAction.Pan;
      mouse.RightButtonAction = InputMouseAction.ZoomContinuous;
      mouse.WheelAction = InputMouseAction.ZoomContinuous;
    }

    #endregion

    #region IViewerSync (the engine calls the view back)

    /// <summary>The viewer drew for the first time.</summary>
    public virtual void OnInitialDraw()
    {
      _initialDrawComplete = true;
      RaiseInitialDraw();
    }

    public virtual void OnDrawingStarted()
    {
      IsDrawing = true;
      RaiseViewerDrawingStarted();
    }

    public virtual void OnDrawingComplete(bool geoFeatures)
    {
      _automationDraw++;
      IsDrawing = false;
      ViewerDrawingCompleted?.Invoke(this, EventArgs.Empty);
    }

    public virtual void OnCameraChanged(CameraInfo camera) { }

    public virtual void OnCameraChanging() => CameraChanging.Publish(new ViewEventArgs(this));

    public virtual void OnCameraChangeIgnored() { }

    public virtual void OnCameraInterrupted() { }

    public virtual void OnSelectionStarted() { }

    public virtual void OnSelectionComplete(int selectionCount, long[] selection, string selectionIdentifier)
    {
      _automationSelect++;
    }

    public virtual void OnAuxiliarySelectionComplete(long[] selection, string selectionIdentifier) { }

    public virtual void OnStandaloneTableSelectionChanged(string tablePath, int[] selection, string selectionIdentifier) { }

    public virtual void OnSketchComplete(int sketchId, SketchGeometryType geoType, string geometry, INativePropertySet properties) =>
      ViewSketchCompleteEvent.Publish(new ViewSketchCompleteEventArgs(this, sketchId, geoType, geometry, properties, InlineEditElementName));

    public virtual void OnSketchCancelled(int sketchId) => ViewSketchCancelledEvent.Publish(new ViewSketchCancelledEventArgs(this, sketchId));

    public virtual void OnSketchIndirectlyCancelled(int sketchId) { }

    public virtual void OnEditSketchOperationStackChanged(SketchOperationType operationType, SketchOperationStackChangeType changeType) =>
      ViewSketchUpdatedEvent.Publish(new ViewSketchUpdatedEventArgs(this, operationType, changeType));

    public virtual void OnAnimationChanged(string keyframeXML) { }

    public virtual void OnExploratoryAnalysisUpdated(int id, ExploratoryAnalysisType type) { }

    public virtual void OnExploratoryAnalysisSelected(int selected, int selectedTarget, ExploratoryAnalysisType selectedAll) { }

    public virtual void OnCutAndFillCalculationComplete(CutAndFillCalculationResults results) { }

    public virtual bool OnElevationAlongPathResults(double[] positionElevations, double[] percents) => false;

    public virtual void OnStereoCursorChanged(WKSPointZ position) { }

    public virtual void OnMajorOperationCompleted(MajorOperationsCode code, bool succeeded) => MajorOperationCompleted?.Invoke(this, code, succeeded);

    public virtual void OnStereoViewChanged(StereoViewHint hint) { }

    public virtual void OnElementIdentifyComplete() { }

    public virtual void OnSnapResultChanged(int viewerID, ISnapState[] snapData, WKSPoint ptClient) { }

    public virtual void OnDrawingAlert(INativePropertySet pPropSet) { }

    public virtual void OnClearDrawingAlerts() { }

    #endregion

    #region INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion

    [DllImport("user32.dll")]
    private static extern IntPtr SetFocus(IntPtr hWnd);

    [DllImport("user32.dll")]
    private static extern bool GetClientRect(IntPtr hWnd, ref Win32.RECT rect);
  }
}
