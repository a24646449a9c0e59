using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The base of the views that show a pane's content through a native viewer (a map view, a
  /// layout view). The view creates its viewer through the viewer service and hands the tools'
  /// requests (feedback, input modes, edit sketches, overlays) on to it.
  /// </summary>
  public abstract class View
  {
    private static int _lastViewerID;
    private IViewerFeedback _feedback;

    /// <summary>The native viewer; null until <see cref="Initialize"/> has created it.</summary>
    protected IViewer _viewer;

    /// <summary>The id the viewer was created with (0 before it is created).</summary>
    public int ViewerID { get; private set; }

    /// <summary>Whether the native viewer exists.</summary>
    public bool IsViewerCreated => _viewer != null;

    /// <summary>The name of what the view shows (the map's or the layout's name).</summary>
    public abstract string DatasetName { get; }

    /// <summary>The undo stack of what the view shows.</summary>
    protected abstract OperationManager OperationManager { get; }

    /// <summary>The color model and profiles the view draws with.</summary>
    public abstract ColorManagementSettings GetColorManagementSettings(bool forceNonMapContext = false);

    /// <summary>
    /// Creates the native viewer under a new id; given a parent view (the layout that holds an
    /// element), the viewer is made a child of the parent's viewer for that element.
    /// </summary>
    public virtual Task Initialize(View parentView = null, string elementName = null)
    {
      return QueuedTask.Run(() =>
      {
        ViewerID = Interlocked.Increment(ref _lastViewerID);
        _viewer = ServiceManager.Find<IViewerService>()?.CreateViewer(ViewerID, parentView?._viewer, elementName);
      });
    }

    /// <summary>Shuts the native viewer down.</summary>
    public virtual Task UninitializeView()
    {
      var viewer = _viewer;
      _viewer = null;
      Feedback = null;
      if (viewer == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() => ServiceManager.Find<IViewerService>()?.ShutdownViewer(viewer));
    }

    /// <summary>
    /// The tool feedback that takes the viewer's mouse and keys; setting it deactivates the one
    /// before and activates the new one.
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

    /// <summary>The viewer's window (created under <paramref name="hParent"/> when it has none yet).</summary>
    public IntPtr GetWindowHandle(IntPtr hParent) => _viewer?.GetWindowHandle(hParent) ?? IntPtr.Zero;

    /// <summary>Gives the viewer's window the keyboard focus.</summary>
    public void Focus()
    {
      var hwnd = GetWindowHandle(IntPtr.Zero);
      if (hwnd != IntPtr.Zero)
        SetFocus(hwnd);
    }

    /// <summary>Puts the viewer in the state where a click picks a color.</summary>
    public void StartEyedropperState() => _viewer?.StartEyedropperState();

    /// <summary>Ends the color picking state.</summary>
    public void EndEyedropperState() => _viewer?.EndEyedropperState();

    /// <summary>Starts an edit sketch in screen coordinates; returns its id (-1 without a viewer).</summary>
    public int StartEditSketchScreen(SketchGeometryType geometryType) => _viewer?.StartEditSketchScreen(geometryType) ?? -1;

    /// <summary>Removes the edit sketch.</summary>
    public void ClearEditSketch() => _viewer?.ClearEditSketch();

    /// <summary>Opens a change of an edit sketch property (ended by a final <see cref="SetEditSketchProperty"/>).</summary>
    public void BeginEditSketchProperty(SketchProperty property) => _viewer?.BeginEditSketchProperty(property);

    /// <summary>Sets an edit sketch property; <paramref name="final"/> ends the change.</summary>
    public void SetEditSketchProperty(SketchProperty property, object value, bool final) => _viewer?.SetEditSketchProperty(property, value, final);

    /// <summary>Modifies the edit sketch (the kind of change by its code).</summary>
    public void ModifyEditSketch(int type) => _viewer?.ModifyEditSketch(type);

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

    /// <summary>Converts a client point of the viewer's window to world coordinates.</summary>
    public void ClientToWorld(int x, int y, ref double worldX, ref double worldY) => _viewer?.ClientToWorld(x, y, ref worldX, ref worldY);

    /// <summary>Starts an edit sketch drawn with the symbol; returns its id (-1 without a viewer).</summary>
    public int StartEditSketch(SketchGeometryType geometryType, string symbolXml) => _viewer?.StartEditSketch(geometryType, symbolXml) ?? -1;

    /// <summary>Completes the edit sketch.</summary>
    public void FinishEditSketch() => _viewer?.FinishEditSketch();

    /// <summary>Completes the edit sketch of an element.</summary>
    public void FinishEditSketchElement() => _viewer?.FinishEditSketchElement();

    /// <summary>An edit sketch property (null without a viewer).</summary>
    public object GetEditSketchProperty(SketchProperty property) => _viewer?.GetEditSketchProperty(property);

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

    /// <summary>Removes an overlay graphic from the viewer.</summary>
    public Task RemoveOverlayGraphicAsync(int graphicID)
    {
      var viewer = _viewer;
      return viewer == null ? Task.CompletedTask : QueuedTask.Run(() => viewer.RemoveOverlayGraphic(graphicID));
    }

    [DllImport("user32.dll")]
    private static extern IntPtr SetFocus(IntPtr hWnd);
  }
}
