using System;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal static partial class PresentationUtils
  {
    /// <summary>The video export plug-in's data rate factor as a video format's quality: the factor rounded, within 1 to 100.</summary>
    internal static int VideoDataRateFactorToQuality(double dataRateFactor) =>
      (int)Math.Round(Math.Clamp(dataRateFactor, 1, 100));
  }
}
