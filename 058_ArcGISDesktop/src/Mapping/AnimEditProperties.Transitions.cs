/*
 * Finds the transition that one animated parameter of a keyframe moves by, reading it from the
 * part of the CIM keyframe that holds that parameter: camera, range, time, layers, surfaces,
 * exploratory analyses or weather. Many parameters share a single stored transition, so the answer
 * for one stands for its whole group, such as every layer and voxel parameter of a layer. The id
 * argument only matters for layer, voxel, surface and analysis parameters, where it picks the
 * entry; camera, range, time and weather ignore it. A null keyframe, a null part or no matching
 * entry gives None.
 */
using ArcGIS.Core.CIM;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  internal partial class AnimEditProperties
  {
    /// <summary>
    /// The animated parameters of a keyframe as the track editor lists them, group by group
    /// (camera, range, time, layer, voxel, surface, analysis, weather): a shift-click selects the
    /// parameters between two rows by these numbers.
    /// </summary>
    internal enum KeyframeParamType
    {
      /// <summary>
      /// Members count from 0 in this order (CameraX 0, CameraLookAtZ 11, RangeExclusion 13,
      /// LayerVisibility 23), and a range selection runs between two such numbers, so inserting or
      /// reordering a member moves every later number and changes which rows a shift-click takes.
      /// </summary>
      CameraX,
      CameraY,
      CameraRoll,
      CameraPitch,
      CameraHeading,
      CameraFOV,
      CameraZ,
      CameraScale,
      CameraElevation,
      CameraLookAtX,
      CameraLookAtY,
      CameraLookAtZ,
      CameraTransitionScale,
      RangeExclusion,
      RangeRelation,
      RangeExcludeMin,
      RangeExcludeMax,
      RangeMin,
      RangeMax,
      RangeLayers,
      TimeMin,
      TimeMax,
      TimeRelation,
      LayerVisibility,
      LayerTransparency,
      LayerSwipeDirection,
      LayerSwipePercent,
      LayerVerticalExaggeration,
      LayerZOffset,
      /// <summary>
      /// Voxel members take the same case as the layer members, so they report the transition of
      /// the layer whose URI is passed as id.
      /// </summary>
      VoxelVariable,
      VoxelFilterEnabled,
      VoxelFilterMax,
      VoxelFilterMin,
      VoxelSurfaces,
      VoxelSurfaceVis,
      VoxelSurfaceValue,
      VoxelSurfaceColor,
      VoxelSectionVis,
      VoxelSectionPos,
      VoxelSectionHeading,
      VoxelSectionTilt,
      VoxelSliceVis,
      VoxelSlicePos,
      VoxelSliceHeading,
      VoxelSliceTilt,
      VoxelLockSectVis,
      SurfaceVisibility,
      SurfaceSourceVisibility,
      SurfaceSwipeDirection,
      SurfaceSwipePercent,
      SurfaceVerticalExaggeration,
      AnalysisX,
      AnalysisY,
      AnalysisZ,
      AnalysisTargetX,
      AnalysisTargetY,
      AnalysisTargetZ,
      AnalysisHeading,
      AnalysisPitch,
      AnalysisHorizontalAngle,
      AnalysisVerticalAngle,
      AnalysisMaxDistance,
      AnalysisMinDistance,
      AnalysisHeight,
      AnalysisWidth,
      AnalysisDepth,
      AnalysisRadius,
      AnalysisCullDirection,
      /// <summary>
      /// Weather members report Linear or None only by whether the keyframe holds weather, whatever
      /// the weather type or its values.
      /// </summary>
      WeatherType,
      WeatherIsActive,
      WeatherCloudBaseElevation,
      WeatherCloudCover,
      WeatherFogColor,
      WeatherFogStrength,
      WeatherPrecipitation,
      WeatherSnowCover,
      WeatherWindDirection,
      WeatherWindSpeed
    }

    /// <summary>
    /// How one animated parameter of a keyframe moves toward the next keyframe, read where
    /// SetTransition writes it (id names the layer, surface or analysis). None when the keyframe
    /// does not hold the parameter.
    /// </summary>
    internal static AnimationTransition GetTransition(KeyframeParamType paramType, AnimationKeyframe key, string id = null)
    {
      // Both a null wrapper and a wrapper without a CIM keyframe stop here, so the cases below can
      // read keyframe's members without a null check on it.
      var keyframe = key?.Keyframe;
      if (keyframe == null)
        return AnimationTransition.None;
      // The camera may be null; every camera case reads it through a null-conditional and falls
      // back to None.
      var camera = keyframe.Camera;
      switch (paramType)
      {
        case KeyframeParamType.CameraX:
          return camera?.XTransition ?? AnimationTransition.None;
        case KeyframeParamType.CameraY:
          return camera?.YTransition ?? AnimationTransition.None;
        case KeyframeParamType.CameraRoll:
          return camera?.RollTransition ?? AnimationTransition.None;
        case KeyframeParamType.CameraPitch:
          return camera?.PitchTransition ?? AnimationTransition.None;
        case KeyframeParamType.CameraHeading:
          return camera?.HeadingTransition ?? AnimationTransition.None;
        case KeyframeParamType.CameraFOV:
          return camera?.FieldOfViewTransition ?? AnimationTransition.None;
        // Z, scale and elevation read the one ZTransition, so the three always report the same
        // transition.
        case KeyframeParamType.CameraZ:
        case KeyframeParamType.CameraScale:
        case KeyframeParamType.CameraElevation:
          return camera?.ZTransition ?? AnimationTransition.None;
        case KeyframeParamType.CameraLookAtX:
        case KeyframeParamType.CameraLookAtY:
        case KeyframeParamType.CameraLookAtZ:
          // The look-at point moves with the camera's position.
          return camera?.LookAt != null ? camera.XTransition : AnimationTransition.None;
        // RangeMin and RangeMax read separate transitions of the range, so the two can differ
        // within one keyframe, while RangeLayers reads the range's LayerRangeTransition.
        case KeyframeParamType.RangeMin:
          return keyframe.Range?.MinTransition ?? AnimationTransition.None;
        case KeyframeParamType.RangeMax:
          return keyframe.Range?.MaxTransition ?? AnimationTransition.None;
        case KeyframeParamType.RangeLayers:
          return keyframe.Range?.LayerRangeTransition ?? AnimationTransition.None;
        // The time's start and end keep separate transitions, read here as TimeMin and TimeMax.
        case KeyframeParamType.TimeMin:
          return keyframe.Time?.StartTimeTransition ?? AnimationTransition.None;
        case KeyframeParamType.TimeMax:
          return keyframe.Time?.EndTimeTransition ?? AnimationTransition.None;
        // Every layer and voxel parameter reports the matched layer's TransparencyTransition,
        // whichever property the row shows.
        case KeyframeParamType.LayerVisibility:
        case KeyframeParamType.LayerTransparency:
        case KeyframeParamType.LayerSwipeDirection:
        case KeyframeParamType.LayerSwipePercent:
        case KeyframeParamType.LayerVerticalExaggeration:
        case KeyframeParamType.LayerZOffset:
        case KeyframeParamType.VoxelVariable:
        case KeyframeParamType.VoxelFilterEnabled:
        case KeyframeParamType.VoxelFilterMax:
        case KeyframeParamType.VoxelFilterMin:
        case KeyframeParamType.VoxelSurfaces:
        case KeyframeParamType.VoxelSurfaceVis:
        case KeyframeParamType.VoxelSurfaceValue:
        case KeyframeParamType.VoxelSurfaceColor:
        case KeyframeParamType.VoxelSectionVis:
        case KeyframeParamType.VoxelSectionPos:
        case KeyframeParamType.VoxelSectionHeading:
        case KeyframeParamType.VoxelSectionTilt:
        case KeyframeParamType.VoxelSliceVis:
        case KeyframeParamType.VoxelSlicePos:
        case KeyframeParamType.VoxelSliceHeading:
        case KeyframeParamType.VoxelSliceTilt:
        case KeyframeParamType.VoxelLockSectVis:
          // The first layer whose LayerURI equals id wins; with a null id only a layer with a null
          // LayerURI can match.
          return keyframe.Layers?.FirstOrDefault(layer => layer.LayerURI == id)?.TransparencyTransition ?? AnimationTransition.None;
        case KeyframeParamType.SurfaceVisibility:
        case KeyframeParamType.SurfaceSourceVisibility:
        case KeyframeParamType.SurfaceSwipeDirection:
        case KeyframeParamType.SurfaceSwipePercent:
        case KeyframeParamType.SurfaceVerticalExaggeration:
          // Surfaces are matched by SurfaceID against id, the first match winning.
          return keyframe.Surfaces?.FirstOrDefault(surface => surface.SurfaceID == id)?.Transition ?? AnimationTransition.None;
        case KeyframeParamType.AnalysisX:
        case KeyframeParamType.AnalysisY:
        case KeyframeParamType.AnalysisZ:
        case KeyframeParamType.AnalysisTargetX:
        case KeyframeParamType.AnalysisTargetY:
        case KeyframeParamType.AnalysisTargetZ:
        case KeyframeParamType.AnalysisHeading:
        case KeyframeParamType.AnalysisPitch:
        case KeyframeParamType.AnalysisHorizontalAngle:
        case KeyframeParamType.AnalysisVerticalAngle:
        case KeyframeParamType.AnalysisMaxDistance:
        case KeyframeParamType.AnalysisMinDistance:
        case KeyframeParamType.AnalysisHeight:
        case KeyframeParamType.AnalysisWidth:
        case KeyframeParamType.AnalysisDepth:
        case KeyframeParamType.AnalysisRadius:
        case KeyframeParamType.AnalysisCullDirection:
          // The analysis's ID is compared in its string form, so id must be given in that same
          // form; an entry with no Analysis gives a null string, which matches only a null id.
          return keyframe.ExploratoryAnalysis?.FirstOrDefault(analysis => analysis.Analysis?.ID.ToString() == id)?.Transition ?? AnimationTransition.None;
        case KeyframeParamType.WeatherType:
        case KeyframeParamType.WeatherIsActive:
        case KeyframeParamType.WeatherCloudBaseElevation:
        case KeyframeParamType.WeatherCloudCover:
        case KeyframeParamType.WeatherFogColor:
        case KeyframeParamType.WeatherFogStrength:
        case KeyframeParamType.WeatherPrecipitation:
        case KeyframeParamType.WeatherSnowCover:
        case KeyframeParamType.WeatherWindDirection:
        case KeyframeParamType.WeatherWindSpeed:
          // Weather has no transition of its own: it is animated whenever the keyframe holds it.
          return keyframe.Weather != null ? AnimationTransition.Linear : AnimationTransition.None;
      }
      // Members with no case (CameraTransitionScale, RangeExclusion, RangeRelation,
      // RangeExcludeMin, RangeExcludeMax, TimeRelation) end here and report None.
      return AnimationTransition.None;
    }
  }
}
