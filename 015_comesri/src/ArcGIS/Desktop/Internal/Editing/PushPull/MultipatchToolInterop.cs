using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using com.esri.math;
using com.esri.tool;

namespace ArcGIS.Desktop.Internal.Editing.PushPull;

/// <summary>
/// Host side of the push/pull tool for one feature of one map view: it owns the tool support, runs
/// queued editor actions on its own push/pull thread, keeps the values the dock pane shows
/// (pull distance, sketch distance and angle) and hands every change on to the host's callbacks.
/// </summary>
internal sealed class MultipatchToolInterop : IDisposable
{
  internal readonly MultipatchToolInteropCallbacks _cb;
  internal readonly ToolSupport _toolSupport;
  internal readonly int _mapViewID, _layerID;
  internal readonly long _oid;
  internal string _color, _edgeColor;

  internal bool _gridSnapping;
  internal Vector3D _gridOrigin = new Vector3D();
  internal double _gridSpacing = 1, _gridAngleRad;

  internal Editor3DState _editor3D;
  internal ShapeBufferWrapper _multipatch;
  internal MoveTool _moveTool;
  internal bool _updatingShowVertices, _isPaint;
  internal long _shapeHandle;
  internal int _last_hover = -1;

  internal double _pullDistance = double.NaN, _currentDistance = double.NaN;
  internal float _currentAngle;

  /// <summary>
  /// Set while the edited shapes are written back as multipatches; SetShape then hands each model
  /// to the host.
  /// </summary>
  internal bool Finishing;

  internal readonly Thread _pushPullThread;
  private readonly BlockingCollection<Action> _actions = new();

  internal MultipatchToolInterop(int mapViewID, int layerID, long oid, string color, string edgeColor,
    MultipatchToolInteropCallbacks cb)
  {
    (_mapViewID, _layerID, _oid, _color, _edgeColor) = (mapViewID, layerID, oid, color, edgeColor);
    _cb = cb ?? new MultipatchToolInteropCallbacks();
    _toolSupport = new ToolSupport(this);
    _pushPullThread = new Thread(Run) { IsBackground = true, Name = "PushPull" };
    _pushPullThread.Start();
  }

  /// <summary>
  /// Starts the native side of the view and, on the push/pull thread, the editor with a camera
  /// view that reads the map view through the tool support.
  /// </summary>
  internal Task StartAsync(InitialState state)
  {
    _toolSupport.Startup(state);
    return AddActionAsync(() => _editor3D = new Editor3DState(_toolSupport, new Viewport(_toolSupport)));
  }

  /// <summary>
  /// The map view's camera as the editor sees it: queries and cursor changes go through the tool
  /// support, work for the tool runs on the push/pull thread.
  /// </summary>
  private sealed class Viewport : ViewportSupportCamera
  {
    private readonly ToolSupport _support;

    internal Viewport(ToolSupport support) => _support = support;

    public override void RunOnToolThread(Action value) => _support.RunOnToolThreadSync(value);

    public override void SetCursor(int v) => _support.SetCursor(v);

    public override void GetCamera(int[] vp, float[] cam, double[] viewRect) => _support.GetCamera(vp, cam, viewRect);
  }

  private void Run()
  {
    foreach (var action in _actions.GetConsumingEnumerable())
    {
      try
      {
        action();
      }
      catch (Exception e)
      {
        EditUtil.MessageError(e.Message);
      }
    }
  }

  /// <summary>
  /// Queues the action on the push/pull thread; the task ends when the action has run (or failed).
  /// </summary>
  internal Task AddActionAsync(Action action)
  {
    var done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
    _actions.Add(() =>
    {
      try
      {
        action();
        done.SetResult();
      }
      catch (Exception e)
      {
        done.SetException(e);
      }
    });
    return done.Task;
  }

  internal double DefaultElevation => _cb.DefaultZValue?.Invoke() ?? 0;

  internal void SetCursor(int cursor) => _cb.SetCursor?.Invoke(cursor);

  internal void SetPushPullState(bool active) => _cb.SetPushPullState?.Invoke(active);

  internal void SetSketchState(bool active) => _cb.SetSketchState?.Invoke(active);

  internal void SetShowVertices(bool show, double x, double y, double z, Action<double, double, double> onLocation) =>
    _cb.SetShowVertices?.Invoke(show, x, y, z, onLocation);

  /// <summary>
  /// A location typed while moving: the move tool goes by the step from the previous location
  /// (x0, y0, z0) to the new one, both in map coordinates.
  /// </summary>
  internal void SetLocation(double x, double y, double z, double x0, double y0, double z0)
  {
    var tool = _moveTool;
    if (tool == null)
      return;
    var coords = new[] { x, y, z, x0, y0, z0 };
    _toolSupport.TransformCoords(coords, true);
    AddActionAsync(() => tool.ForcePosition(true, (float)(coords[0] - coords[3]),
      (float)(coords[1] - coords[4]), (float)(coords[2] - coords[5])));
  }

  /// <summary>
  /// Shows the shape in the view; while finishing, its model is also written and handed to the
  /// host.
  /// </summary>
  internal void SetShape(long shapeHandle, int[] indexes, float[] edges, float[] positions, float[][] trianglesJagged,
    bool hasTextures, int[] textures, bool closedPolygon, int[] selectedFaceIndices, int[] selectedEdgeIndices,
    int[] selectedVertexIndices, Func<byte[]> getModel, bool updateForSnapping)
  {
    _toolSupport.SetShapeImpl(shapeHandle, indexes, edges, positions, trianglesJagged, hasTextures, textures,
      closedPolygon, selectedFaceIndices, selectedEdgeIndices, selectedVertexIndices, updateForSnapping);
    if (Finishing && _cb.ShapeFinished != null)
      EditUtil.BlindCatch(_cb.ShapeFinished(getModel()));
  }

  /// <summary>
  /// Every shape of a split has been handed over.
  /// </summary>
  internal void SplitDone()
  {
    if (_cb.AllShapesFinished != null)
      EditUtil.BlindCatch(_cb.AllShapesFinished());
  }

  internal T GetConfig<T>(Editor3DConfigKey key, T defaultValue, bool reset) =>
    _cb.EditorConfig?.Invoke(key, defaultValue, reset) is T value ? value : defaultValue;

  public void Dispose()
  {
    _actions.CompleteAdding();
    _toolSupport.Cleanup();
  }
}
