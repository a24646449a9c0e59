using System;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  /// <summary>
  /// The vector field processing templates of scientific data: a vector field is made of two
  /// variables, either U and V components or magnitude and direction.
  /// </summary>
  internal static class VFConsts
  {
    internal const string VectorField = "Vector Field";
    internal const string VectorFieldUV = "Vector Field U-V";
    internal const string VectorFieldMagDir = "Vector Field Magnitude-Direction";

    internal static bool IsVF(string processingTemplate) =>
      processingTemplate != null && processingTemplate.StartsWith(VectorField, StringComparison.OrdinalIgnoreCase);

    internal static bool IsVfUV(string processingTemplate) =>
      IsVF(processingTemplate) && string.Equals(processingTemplate, VectorFieldUV, StringComparison.OrdinalIgnoreCase);
  }
}
