/*
 * Names legend item layouts as bit flags, so Default with Nested gives 5, and names symbolizer
 * categories.
 */
using System;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  [Flags]
  public enum LegendItemType
  {
    Unknown = 0,
    Default = 1,
    HorizontalBar = 2,
    Nested = 4,
    Vertical = 8,
  }

  public enum SymbolizerCategory
  {
    Unknown = 0,
    Patch = 1,
    Graduated = 2,
    ColorRamp = 3,
    Bivariate = 4,
    Chart = 5,
    Custom = 6,
  }
}
