/*
 * Gives every object named members for the processing page's values, so code can write
 * Properties.IsVF instead of casting to dynamic at each use. Each getter and setter casts the
 * receiver to dynamic and reads or writes the member of the same name, so the name is resolved
 * only at run time. A misspelled name, or a receiver that doesn't hold that member, therefore
 * fails when the line runs, not when it compiles. Each result is itself dynamic, so the caller's
 * expression stays dynamic until it is assigned or cast.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery.RasterType
{
  /// <summary>
  /// The processing page keeps the raster type properties, the wizard's shared info and its own
  /// Properties in members typed object, though each is an ObservableDynamicObject read and
  /// written by member name; these members read and write them by name as the page does.
  /// </summary>
  internal static class ProcessingPropertiesPageDynamicMembers
  {
    /// <summary>
    /// The receiver is plain object, so these members show up on any object wherever this namespace
    /// is imported, and not just on the page's bags.
    /// </summary>
    extension(object bag)
    {
      // Reading Properties.ProcessingTemplate into a string converts it at run time. Writing it is
      // the change that makes OnPropertiesChanged recompute IsVF and reload the variables.
      internal dynamic ProcessingTemplate { get => ((dynamic)bag).ProcessingTemplate; set => ((dynamic)bag).ProcessingTemplate = value; }
      internal dynamic ApplyDefaultStretchToEachItem { get => ((dynamic)bag).ApplyDefaultStretchToEachItem; set => ((dynamic)bag).ApplyDefaultStretchToEachItem = value; }
      internal dynamic BuildOverviews { get => ((dynamic)bag).BuildOverviews; set => ((dynamic)bag).BuildOverviews = value; }
      internal dynamic BuildFootprints { get => ((dynamic)bag).BuildFootprints; set => ((dynamic)bag).BuildFootprints = value; }
      internal dynamic DefineNoData { get => ((dynamic)bag).DefineNoData; set => ((dynamic)bag).DefineNoData = value; }
      internal dynamic NoDataValue { get => ((dynamic)bag).NoDataValue; set => ((dynamic)bag).NoDataValue = value; }
      // These two hold the variable names of a vector field's pair: U or magnitude, and V or
      // direction. They are picked from the VFVariables list.
      internal dynamic VFMagUVarName { get => ((dynamic)bag).VFMagUVarName; set => ((dynamic)bag).VFMagUVarName = value; }
      internal dynamic VFDirVVarName { get => ((dynamic)bag).VFDirVVarName; set => ((dynamic)bag).VFDirVVarName = value; }
      internal dynamic SupportsOrthorectification { get => ((dynamic)bag).SupportsOrthorectification; set => ((dynamic)bag).SupportsOrthorectification = value; }
      internal dynamic OrthoElevSourceType { get => ((dynamic)bag).OrthoElevSourceType; set => ((dynamic)bag).OrthoElevSourceType = value; }
      internal dynamic OrthoConstZ { get => ((dynamic)bag).OrthoConstZ; set => ((dynamic)bag).OrthoConstZ = value; }
      internal dynamic OrthoElevSource { get => ((dynamic)bag).OrthoElevSource; set => ((dynamic)bag).OrthoElevSource = value; }
      internal dynamic OrthoZFactor { get => ((dynamic)bag).OrthoZFactor; set => ((dynamic)bag).OrthoZFactor = value; }
      internal dynamic OrthoZOffset { get => ((dynamic)bag).OrthoZOffset; set => ((dynamic)bag).OrthoZOffset = value; }
      internal dynamic OrthoGeoid { get => ((dynamic)bag).OrthoGeoid; set => ((dynamic)bag).OrthoGeoid = value; }
      internal dynamic SupportsPansharpening { get => ((dynamic)bag).SupportsPansharpening; set => ((dynamic)bag).SupportsPansharpening = value; }
      // PansharpeningTypeToString reads this member as an int index into its names list, and an
      // index out of range gives the first name.
      internal dynamic PansharpenType { get => ((dynamic)bag).PansharpenType; set => ((dynamic)bag).PansharpenType = value; }
      // SharpeningFilterTypeToString casts this member to int in the same way, so it must hold a
      // number.
      internal dynamic PSSharpenFilterType { get => ((dynamic)bag).PSSharpenFilterType; set => ((dynamic)bag).PSSharpenFilterType = value; }
      internal dynamic PSBandWeights { get => ((dynamic)bag).PSBandWeights; set => ((dynamic)bag).PSBandWeights = value; }
      internal dynamic BuildFPMinDataValue { get => ((dynamic)bag).BuildFPMinDataValue; set => ((dynamic)bag).BuildFPMinDataValue = value; }
      internal dynamic BuildFPMaxDataValue { get => ((dynamic)bag).BuildFPMaxDataValue; set => ((dynamic)bag).BuildFPMaxDataValue = value; }
      internal dynamic BuildFPApproxNumVertices { get => ((dynamic)bag).BuildFPApproxNumVertices; set => ((dynamic)bag).BuildFPApproxNumVertices = value; }
      internal dynamic BuildFPShrinkDistance { get => ((dynamic)bag).BuildFPShrinkDistance; set => ((dynamic)bag).BuildFPShrinkDistance = value; }
      // OnPropertiesChanged copies these four flags (IsSAT, IsSCI, IsNITF and
      // IsCreatingDynImgColl) from the shared info, each time the shared info reports a change
      // under the same name.
      internal dynamic IsSAT { get => ((dynamic)bag).IsSAT; set => ((dynamic)bag).IsSAT = value; }
      internal dynamic IsSCI { get => ((dynamic)bag).IsSCI; set => ((dynamic)bag).IsSCI = value; }
      internal dynamic IsNITF { get => ((dynamic)bag).IsNITF; set => ((dynamic)bag).IsNITF = value; }
      internal dynamic IsCreatingDynImgColl { get => ((dynamic)bag).IsCreatingDynImgColl; set => ((dynamic)bag).IsCreatingDynImgColl = value; }
      // This is set from VFConsts.IsVF of the template. PopulateVFVariablesAsync casts it to bool,
      // so it must hold a bool and not null.
      internal dynamic IsVF { get => ((dynamic)bag).IsVF; set => ((dynamic)bag).IsVF = value; }
      internal dynamic CanSetProcessingTemplate { get => ((dynamic)bag).CanSetProcessingTemplate; set => ((dynamic)bag).CanSetProcessingTemplate = value; }
    }
  }
}
