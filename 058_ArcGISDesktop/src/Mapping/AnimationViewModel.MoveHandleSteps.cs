using System;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The move handle stepped from keyframe to keyframe, and the kind of a keyframe's analysis.</summary>
  internal partial class AnimationViewModel
  {
    /// <summary>More than one keyframe holds a camera, so the move handle has another keyframe to step to.</summary>
    internal bool HasNextMovePoint() => _keyframes.Count(key => key.Keyframe?.Camera?.Camera != null) > 1;

    /// <summary>
    /// Shows the move handle on the next (or previous) keyframe that holds a camera, going round
    /// from the last to the first; with goToKeyframe the current time moves to that keyframe.
    /// </summary>
    internal void ShowNextMoveHandle(bool next, bool goToKeyframe)
    {
      int count = _keyframes.Count;
      int start = MoveHandleKeyIndex < 0 ? (next ? -1 : count) : MoveHandleKeyIndex;
      for (int step = 1; step <= count; step++)
      {
        int index = ((start + (next ? step : -step)) % count + count) % count;
        var keyframe = _keyframes[index].Keyframe;
        if (keyframe?.Camera?.Camera == null)
          continue;
        MoveHandleKeyIndex = index;
        ShowMoveHandle = true;
        if (goToKeyframe)
          CurrentTime = TimeSpan.FromSeconds(keyframe.TrackTime);
        return;
      }
    }

    /// <summary>The kind of an exploratory analysis (its CIM type); null for none.</summary>
    internal Type AnalysisType(CIMExploratoryAnalysisDefinition analysis) => analysis?.GetType();
  }
}
