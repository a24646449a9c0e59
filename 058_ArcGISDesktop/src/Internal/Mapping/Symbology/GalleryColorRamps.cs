using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The color ramp galleries a ramp is picked from by its place: the stock ramps.</summary>
  internal enum ColorRampGalleryEnum
  {
    Stock = 4620,
  }

  /// <summary>The names of the color ramp galleries.</summary>
  internal static class ColorRampGalleryStyles
  {
    /// <summary>The gallery of the system styles' ramps, all styles together.</summary>
    internal const string DirectorySeperatedName = "";
  }

  /// <summary>
  /// The color ramp at a place of a gallery: the ramp of that place among the system styles' color ramps (in the
  /// order the style search gives them), taken as the one part of a multipart ramp; no part when the place is out
  /// of range. Made on the worker thread.
  /// </summary>
  internal class GalleryColorRamps : CIMMultipartColorRamp
  {
    public GalleryColorRamps(string galleryName, int index)
    {
      var ramps = StyleHelper.SearchItems(null, StyleItemType.ColorRamp, "", null);
      var ramp = index >= 0 && index < ramps.Count ? ramps[index].GetObject() as CIMColorRamp : null;
      ColorRamps = ramp == null ? Array.Empty<CIMColorRamp>() : new[] { ramp };
      Weights = ramp == null ? Array.Empty<double>() : new[] { 1.0 };
    }
  }

  /// <summary>Names read into the members of the symbology enumerations.</summary>
  internal static class EnumTable
  {
    /// <summary>
    /// The place among the system styles' color ramps of the first whose name holds the given name (case ignored), the
    /// first ramp when none does.
    /// </summary>
    internal static int ParseColorRamp(string name)
    {
      var ramps = StyleHelper.SearchItems(null, StyleItemType.ColorRamp, "", null);
      int index = string.IsNullOrEmpty(name) ? -1 : ramps.FindIndex(ramp => ramp.Name?.Contains(name, StringComparison.OrdinalIgnoreCase) == true);
      return Math.Max(index, 0);
    }
  }
}
