using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal static partial class ColorHelper
  {
    /// <summary>An opaque RGB color with each channel drawn from the random source.</summary>
    public static CIMColor RandomRGB(Random random) =>
      CIMColor.CreateRGBColor(random.Next(256), random.Next(256), random.Next(256));
  }
}
