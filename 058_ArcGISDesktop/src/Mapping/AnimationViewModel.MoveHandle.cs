using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  internal static class AnimationEnums
  {
    /// <summary>What of the move handle the view's context menu was opened on.</summary>
    internal enum MenuHitType { None, ControlPoint }
  }

  /// <summary>
  /// The move handle that the view shows on the keyframes' camera path, and what its context menu
  /// acts on: the view's hit test sets the keyframe (and control point) the menu was opened on and
  /// the map point clicked.
  /// </summary>
  internal partial class AnimationViewModel
  {
    private bool _showMoveHandle;

    /// <summary>The view shows the move handle.</summary>
    public bool ShowMoveHandle
    {
      get => _showMoveHandle;
      set => SetProperty(ref _showMoveHandle, value);
    }

    /// <summary>The active track has a keyframe.</summary>
    internal bool HasKeyframes => _keyframes.Count > 0;

    /// <summary>The hit test of the menu's click is done (the values below describe that click).</summary>
    internal bool MoveHandleMenuHitTestFinished { get; set; }

    /// <summary>The menu was opened on a keyframe (MoveHandleKeyIndex).</summary>
    internal bool MoveHandleMenuHitKey { get; set; }

    internal AnimationEnums.MenuHitType MoveHandleMenuHitType { get; set; }

    /// <summary>The index of the keyframe that the move handle stands on.</summary>
    internal int MoveHandleKeyIndex { get; set; } = -1;

    /// <summary>The index of the control point that the menu was opened on.</summary>
    internal int MoveHandleControlPointIndex { get; set; } = -1;

    /// <summary>The map point that the menu was opened on.</summary>
    internal MapPoint MoveHandleClickPoint { get; set; }

    private CIMViewKeyframe MoveHandleKeyframe(int offset = 0)
    {
      int index = MoveHandleKeyIndex + offset;
      return MoveHandleKeyIndex >= 0 && index >= 0 && index < _keyframes.Count ? _keyframes[index].Keyframe : null;
    }

    internal bool MoveHandleMenuHitKeyHasKeyBefore => MoveHandleKeyframe(-1) != null;

    internal bool MoveHandleMenuHitKeyHasKeyAfter => MoveHandleKeyframe(1) != null;

    internal int MoveHandleKeyControlPointCount() => MoveHandleKeyframe()?.Camera?.AdjustedCameraPath?.PointCount ?? 0;

    internal bool MoveHandleKeyHasControlPoints() => MoveHandleKeyControlPointCount() > 0;

    internal void MoveHandleRemoveControlPoint()
    {
      var camera = MoveHandleKeyframe()?.Camera;
      int index = MoveHandleControlPointIndex;
      if (camera?.AdjustedCameraPath == null || index < 0 || index >= camera.AdjustedCameraPath.PointCount)
        return;
      var path = camera.AdjustedCameraPath;
      camera.AdjustedCameraPath = MultipointBuilderEx.CreateMultipoint(path.Points.Where((point, i) => i != index), path.SpatialReference);
    }

    internal void MoveHandleSetLookAtFromClick()
    {
      var camera = MoveHandleKeyframe()?.Camera;
      if (camera != null && MoveHandleClickPoint != null)
        camera.LookAt = MoveHandleClickPoint;
    }

    internal bool CanMoveHandleLookAtNextKeyframe() => MoveHandleKeyframe()?.Camera != null && MoveHandleKeyframe(1)?.Camera?.Camera != null;

    /// <summary>The keyframe looks at the camera position of the keyframe after it.</summary>
    internal void MoveHandleLookAtNextKeyframe()
    {
      if (!CanMoveHandleLookAtNextKeyframe())
        return;
      var next = MoveHandleKeyframe(1).Camera.Camera;
      MoveHandleKeyframe().Camera.LookAt = MapPointBuilderEx.CreateMapPoint(next.X, next.Y, next.Z);
    }

    internal bool CanMoveHandleRemoveLookAtPoint() => ShowMoveHandle && MoveHandleMenuHitKey && MoveHandleKeyframe()?.Camera?.LookAt != null;

    internal void MoveHandleRemoveLookAtPoint()
    {
      if (CanMoveHandleRemoveLookAtPoint())
        MoveHandleKeyframe().Camera.LookAt = null;
    }

    internal void MoveHandleInsertKeyframeBefore() => InsertMoveHandleKeyframe(MoveHandleKeyIndex);

    internal void MoveHandleInsertKeyframeAfter() => InsertMoveHandleKeyframe(MoveHandleKeyIndex + 1);

    /// <summary>
    /// Inserts at index a keyframe halfway between the keyframes on either side of it: a copy of the
    /// one before, at the middle track time, its camera halfway between theirs.
    /// </summary>
    private void InsertMoveHandleKeyframe(int index)
    {
      if (index < 1 || index >= _keyframes.Count)
        return;
      var before = _keyframes[index - 1].Keyframe;
      var after = _keyframes[index].Keyframe;
      var keyframe = before.Clone();
      keyframe.TrackTime = (before.TrackTime + after.TrackTime) / 2;
      var camera = keyframe.Camera?.Camera;
      var camera2 = after.Camera?.Camera;
      if (camera != null && camera2 != null)
      {
        camera.X = (camera.X + camera2.X) / 2;
        camera.Y = (camera.Y + camera2.Y) / 2;
        camera.Z = (camera.Z + camera2.Z) / 2;
        camera.Scale = (camera.Scale + camera2.Scale) / 2;
        keyframe.Camera.AdjustedCameraPath = null;
      }
      _keyframes.Insert(index, WrapKeyframe(keyframe));
      ResetHasAnalyses();
    }

    internal void MoveHandleDeleteKeyframe()
    {
      if (MoveHandleKeyframe() == null)
        return;
      _keyframes.RemoveAt(MoveHandleKeyIndex);
      MoveHandleMenuHitKey = false;
      MoveHandleKeyIndex = -1;
      ResetHasAnalyses();
    }
  }
}
