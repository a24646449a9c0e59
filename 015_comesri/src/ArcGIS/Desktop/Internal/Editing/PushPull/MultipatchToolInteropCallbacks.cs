/*
 * Groups nullable delegate fields through which the tool calls back into its host: cursor and
 * capture changes, default and ground elevations, finished shapes as byte arrays, undo/redo sync,
 * state toggles, flashing and configuration lookups. Any field may be null.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Editing.PushPull;

internal class MultipatchToolInteropCallbacks
{
  internal Action? Deactivate;
  internal Action<int>? SetCursor;
  internal Func<double>? DefaultZValue;
  internal Func<double[]?, double>? MaxDistanceToGround;
  internal Func<byte[], Task>? ShapeFinished;
  internal Func<Task>? AllShapesFinished;
  internal Action<string>? ScheduleFlash;
  internal Action<int, int[]?>? SyncUndoRedo;
  internal Action<bool>? SetPushPullState;
  internal Action<bool>? SetSketchState;
  internal Action<bool, double, double, double, Action<double, double, double>>? SetShowVertices;
  internal Action? UpdateTransform;
  internal Action? SetCapture, ReleaseCapture;
  internal Action<bool>? HasPainted;
  internal Func<bool>? IsContextMenuShowing;
  internal Action<double>? SetDefaultGroundElevation;
  internal Func<Editor3DConfigKey, object?, bool, object?>? EditorConfig;
}
