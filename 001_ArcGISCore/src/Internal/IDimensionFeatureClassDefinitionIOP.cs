/*
 * Reads a dimension feature class definition through its native handle. It returns the reference
 * scale as a double and the scale unit and dimension styles as strings.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("BB93E97E-E132-430C-95C4-7F59412610AC")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDimensionFeatureClassDefinitionIOP
  {
    /// <summary>
    /// DimensionFeatureClassDefinition.
    /// </summary>
    double DimensionFeatureClassDefinition_GetReferenceScale(IntPtr dimensionFeatureClassDefinitionHandle);

    string DimensionFeatureClassDefinition_GetReferenceScaleUnit(IntPtr dimensionFeatureClassDefinitionHandle);

    /// <summary>
    /// The dimension styles arrive as one string rather than as an array or handles.
    /// </summary>
    string DimensionFeatureClassDefinition_GetDimensionStyles(IntPtr dimensionFeatureClassDefinitionHandle);
  }
}
