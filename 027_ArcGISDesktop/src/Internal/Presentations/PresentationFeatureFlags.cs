using System;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>What a paste of pages brings with them; the page paste names no feature, so it has only None.</summary>
  [Flags]
  internal enum PresentationFeatureFlags
  {
    None = 0
  }
}
