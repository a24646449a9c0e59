using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>What the bookmark import calls: a new animation, moving the overlays along with the keyframes, and hold keyframes.</summary>
  internal partial class AnimationVMCommands : PropertyChangedBase
  {
    /// <summary>Makes a new animation (track) of the map and makes it the active one.</summary>
    internal void CreateAnimation()
    {
      string name = AnimationRes.AnimationDefaultName;
      int n = 1;
      while (_vm.TrackNames.Contains(name))
        name = $"{AnimationRes.AnimationDefaultName} {++n}";
      _vm.UpdateActiveTrack(new CIMViewTrack { Name = name, FrameRate = _vm.FrameRate });
    }

    /// <summary>
    /// Moves the overlays' keyframes after insertTime by shift, as the keyframes after an insert
    /// move; those at insertTime move too only with atInsertTime (else an overlay starting there
    /// is lengthened).
    /// </summary>
    internal void ExtendOverlays(double insertTime, double shift, bool atInsertTime)
    {
      foreach (var overlay in _vm.EditPaneProps.ScreenOverlayGraphics)
      {
        foreach (var keyframe in overlay.Keyframes ?? Enumerable.Empty<CIMAnimationScreenGraphicKeyframe>())
        {
          if (keyframe.TrackTime > insertTime || (atInsertTime && keyframe.TrackTime == insertTime))
            keyframe.TrackTime = Math.Round(keyframe.TrackTime + shift, 3);
        }
      }
    }

    /// <summary>
    /// Inserts a copy of the keyframe before index as a hold: it comes the append transition time
    /// after that keyframe, and the keyframes and overlays after it move by that time.
    /// </summary>
    internal void InsertHoldKeyframe(int index, CIMViewKeyframe keyframe)
    {
      if (index < 1 || index > _vm.Keyframes.Count)
        return;
      double hold = Math.Round(Math.Abs(_vm.AppendTransitionTime.TotalSeconds), 3);
      double before = _vm.Keyframes[index - 1].Keyframe.TrackTime;
      keyframe.TrackTime = Math.Round(before + hold, 3);
      if (index < _vm.Keyframes.Count)
      {
        ExtendOverlays(before, hold, false);
        for (int i = index; i < _vm.Keyframes.Count; i++)
          _vm.Keyframes[i].Keyframe.TrackTime = Math.Round(_vm.Keyframes[i].Keyframe.TrackTime + hold, 3);
      }
      _vm.Keyframes.Insert(index, _vm.WrapKeyframe(keyframe));
    }
  }
}
